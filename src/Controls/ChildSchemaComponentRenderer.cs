/*
 * Chooses which input or display component to render for one schema node by testing the runtime
 * type of Model, and forwards that node to it as its Component parameter. Editable inputs and the
 * multi-container get their value, validity, deletion or button events as callbacks into the
 * cascaded ParentRenderer. Any change below therefore flows up to that parent renderer rather than
 * being handled here. Containers, tables, labels and images get no callbacks.
 */
using System;
using Velranex.Core.Interfaces.Services;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Views.Controls;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Velranex.RecursiveInput.Views.Controls;

public class ChildSchemaComponentRenderer : ComponentBase
{
    /// <summary>
    /// The node to render. A value that matches none of the type checks below produces an empty
    /// render tree.
    /// </summary>
    [Parameter]
    public SchemaComponentBase Model { get; set; }

    /// <summary>
    /// Only the Container branch uses this flag; every other component ignores it.
    /// </summary>
    [Parameter]
    public bool IsInTabOrRootContainer { get; set; }

    [CascadingParameter(Name = "Disabled")]
    public bool Disabled { get; set; }

    [CascadingParameter(Name = "ReadOnly")]
    public bool ReadOnly { get; set; }

    /// <summary>
    /// Every branch that wires callbacks reads members of this object while building the tree. It
    /// must be cascaded whenever Model is a multi-container, text, switch, specific, slider,
    /// remote-select, number, local-select, file-upload, date-time or button component. Container,
    /// table, label and image models never touch it.
    /// </summary>
    [CascadingParameter]
    public SchemaComponentRender ParentRenderer { get; set; }

    [Inject]
    IJavaScriptService javascriptService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The checks run top to bottom and the first match wins. A model that matches several of
        // these types is rendered by the earliest branch, so inserting a new case above an
        // existing one can change which component a model gets.
        if (Model is MultiContainerComponent mc)
        {
            // Each branch uses its own range of sequence numbers. Blazor's diff can then tell the
            // different child component kinds apart when Model changes type between renders.
            __builder.OpenComponent<MultiContainer>(0);
            // Passing this as the receiver makes Blazor re-render this component after the
            // parent's handler finishes.
            __builder.AddAttribute(1, "ContainerElementsDeleted", EventCallback.Factory.Create(this, ParentRenderer.MultiContainerElementsDeleted));
            // Added elements are reported to the parent through the same handler as an ordinary
            // input value change.
            __builder.AddAttribute(2, "ContainerElementsAdded", EventCallback.Factory.Create(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(3, "Component", mc);
            __builder.CloseComponent();
        }
        else if (Model is ContainerComponent cc)
        {
            __builder.OpenComponent<Container>(4);
            // Unlike the input branches, a container gets no change or validity callbacks from
            // this component.
            __builder.AddAttribute(5, "IsInTabOrRootContainer", IsInTabOrRootContainer);
            __builder.AddAttribute(6, "Component", cc);
            __builder.CloseComponent();
        }
        else if (Model is TextInputComponent tic)
        {
            __builder.OpenComponent<TextInput>(7);
            // The typed factory overload makes the callback carry the new value as object,
            // matching ParentRenderer.InputValueChanged's argument. Every value-input branch below
            // reuses this same pair of handlers.
            __builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            // Validity is reported separately from the value, as a bool, so the parent can track
            // whether each input currently holds a valid entry.
            __builder.AddAttribute(9, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(10, "Component", tic);
            __builder.CloseComponent();
        }
        else if (Model is TableComponent tc)
        {
            // Tables, labels and images are display-only here: they receive just their model and
            // send nothing back to the parent.
            __builder.OpenComponent<TableView>(11);
            __builder.AddAttribute(12, "Component", tc);
            __builder.CloseComponent();
        }
        else if (Model is SwitchInputComponent sic)
        {
            __builder.OpenComponent<SwitchInput>(13);
            __builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(15, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(16, "Component", sic);
            __builder.CloseComponent();
        }
        else if (Model is SpecificInputComponent spc)
        {
            __builder.OpenComponent<SpecificInput>(17);
            __builder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(19, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(20, "Component", spc);
            __builder.CloseComponent();
        }
        else if (Model is SliderInputComponent slic)
        {
            __builder.OpenComponent<SliderInput>(21);
            __builder.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(23, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(24, "Component", slic);
            __builder.CloseComponent();
        }
        else if (Model is RemoteSelectableComponent rsc)
        {
            __builder.OpenComponent<RemoteSelect>(25);
            __builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(27, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(28, "Component", rsc);
            __builder.CloseComponent();
        }
        else if (Model is NumberInputComponent nic)
        {
            __builder.OpenComponent<NumberInput>(29);
            __builder.AddAttribute(30, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(31, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(32, "Component", nic);
            __builder.CloseComponent();
        }
        else if (Model is LocalSelectableComponent lsc)
        {
            __builder.OpenComponent<LocalSelect>(33);
            __builder.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(35, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(36, "Component", lsc);
            __builder.CloseComponent();
        }
        else if (Model is LabelComponent lc)
        {
            __builder.OpenComponent<LabelView>(37);
            __builder.AddAttribute(38, "Component", lc);
            __builder.CloseComponent();
        }
        else if (Model is ImageComponent ic)
        {
            __builder.OpenComponent<ImageView>(39);
            __builder.AddAttribute(40, "Component", ic);
            __builder.CloseComponent();
        }
        else if (Model is FileUploadComponent fup)
        {
            // Sequence numbers need only be unique and fixed within this method, so this range can
            // sit out of numeric order relative to the branches around it.
            __builder.OpenComponent<FileInput>(50);
            __builder.AddAttribute(51, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(52, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(53, "Component", fup);
            __builder.CloseComponent();
        }
        else if (Model is DateTimeInputComponent dtic)
        {
            __builder.OpenComponent<DateTimeInput>(43);
            __builder.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<object>(this, ParentRenderer.InputValueChanged));
            __builder.AddAttribute(45, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ParentRenderer.OnIsValidChanged));
            __builder.AddAttribute(46, "Component", dtic);
            __builder.CloseComponent();
        }
        else if (Model is ButtonInputComponent bic)
        {
            __builder.OpenComponent<ActionButton>(47);
            // The button passes a ButtonInputComponent.ButtonFunction value through this callback,
            // and ParentRenderer.ButtonPressed decides what it triggers. The button gets no value
            // or validity callbacks.
            __builder.AddAttribute(48, "ButtonPressed", EventCallback.Factory.Create<ButtonInputComponent.ButtonFunction>(this, ParentRenderer.ButtonPressed));
            __builder.AddAttribute(49, "Component", bic);
            __builder.CloseComponent();
        }
    }
}
