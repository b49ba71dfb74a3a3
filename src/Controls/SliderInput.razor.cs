/*
 * Renders a numeric slider for a SliderInputComponent schema entry, showing title, current value,
 * slider, description and an optional error line. Vertical orientation stacks these as list items
 * with a vertical slider; any other orientation places them one after another with a horizontal
 * slider. The field doubleValue is the single number the slider and value text bind to. Every
 * slider move goes through ChangeValue, which updates doubleValue and Component.Value, validates,
 * then raises ValueChanged. Initialization either applies the schema default through the same path
 * or converts an existing value into doubleValue.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Globalization;

namespace Velranex.RecursiveInput.Views.Controls;

public class SliderInput : SchemaInputComponentBase<SliderInputComponent>
{
    [Inject]
    ILocalizationService localization { get; set; } = null!;

    /// <summary>
    /// Both classes keep overflow-auto; the error class adds a solid error-coloured border, chosen
    /// when ValidationError is set.
    /// </summary>
    string cssDefaultClass = "overflow-auto";
    string cssErrorClass = "overflow-auto border-solid border-1 mud-border-error";
    double doubleValue = default;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A hidden input renders nothing at all, not even the surrounding paper.
        if (!EvaluatedAsVisible)
            return;

        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Class", ValidationError ? cssErrorClass : cssDefaultClass);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            // Only Vertical selects the list layout; every other orientation falls back to the
            // horizontal one.
            if (Component.Orientation == IOrientableInput.OrientationType.Vertical)
                BuildVerticalLayout(paper);
            else
                BuildHorizontalLayout(paper);
        }));
        builder.CloseComponent();
    }

    void BuildVerticalLayout(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudList<object>>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(list =>
        {
            list.OpenComponent<MudListItem<object>>(6);
            list.AddAttribute(7, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(8);
                item.AddAttribute(9, "Class", "d-block");
                item.AddAttribute(10, "Typo", Typo.caption);
                item.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, localization.GetStringOrDefault(Component.Title, string.Empty))));
                item.CloseComponent();
            }));
            list.CloseComponent();

            list.OpenComponent<MudListItem<object>>(14);
            list.AddAttribute(15, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(16);
                item.AddAttribute(17, "Class", "d-block");
                item.AddAttribute(18, "Typo", Typo.h6);
                // Shows the raw double, so it follows each ChangeValue call.
                item.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddContent(20, doubleValue)));
                item.CloseComponent();
            }));
            list.CloseComponent();

            list.OpenComponent<MudListItem<object>>(22);
            list.AddAttribute(23, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudSlider<double>>(24);
                item.AddAttribute(25, "Class", "mb-10");
                // With Immediate set, ValueChanged fires while the thumb is dragged, so
                // ChangeValue and validation run on each step, not only on release.
                item.AddAttribute(26, "Immediate", true);
                item.AddAttribute(27, "Disabled", Disabled);
                item.AddAttribute(28, "Value", doubleValue);
                item.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<double>(this, ChangeValue));
                item.AddAttribute(30, "Variant", Variant.Outlined);
                item.AddAttribute(31, "Step", Component.Step);
                item.AddAttribute(32, "ValueLabel", true);
                item.AddAttribute(33, "Vertical", true);
                // Missing bounds fall back to 0 and 100. For example, MinValue null with MaxValue
                // 10 gives a 0 to 10 range; both null gives 0 to 100.
                item.AddAttribute(34, "Min", Component.MinValue.GetValueOrDefault());
                item.AddAttribute(35, "Max", Component.MaxValue.GetValueOrDefault(100d));
                item.CloseComponent();
            }));
            list.CloseComponent();

            list.OpenComponent<MudListItem<object>>(37);
            list.AddAttribute(38, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(39);
                item.AddAttribute(40, "Class", "d-block");
                item.AddAttribute(41, "Typo", Typo.caption);
                item.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, localization.GetStringOrDefault(Component.Description, string.Empty))));
                item.CloseComponent();
            }));
            list.CloseComponent();

            // The error row is added only while validation reports an error, below the
            // description.
            if (ValidationError)
            {
                list.OpenComponent<MudListItem<object>>(44);
                list.AddAttribute(45, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(46);
                    item.AddAttribute(47, "Class", "d-block");
                    item.AddAttribute(48, "Typo", Typo.caption);
                    item.AddAttribute(49, "Color", Color.Error);
                    item.AddAttribute(50, "ChildContent", (RenderFragment)(text => text.AddContent(51, ErrorText)));
                    item.CloseComponent();
                }));
                list.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Same parts as the vertical layout, emitted flat into the paper without list items.
    /// </summary>
    void BuildHorizontalLayout(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(52);
        builder.AddAttribute(53, "Class", "d-block");
        builder.AddAttribute(54, "ChildContent", (RenderFragment)(text => text.AddContent(55, localization.GetStringOrDefault(Component.Title, string.Empty))));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(56);
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(text => text.AddContent(58, doubleValue)));
        builder.CloseComponent();

        builder.OpenComponent<MudSlider<double>>(59);
        builder.AddAttribute(60, "Class", "px-2 overflow-hidden");
        builder.AddAttribute(61, "Immediate", true);
        builder.AddAttribute(62, "Disabled", Disabled);
        builder.AddAttribute(63, "Value", doubleValue);
        builder.AddAttribute(64, "ValueChanged", EventCallback.Factory.Create<double>(this, ChangeValue));
        builder.AddAttribute(65, "Variant", Variant.Outlined);
        builder.AddAttribute(66, "Step", Component.Step);
        builder.AddAttribute(67, "ValueLabel", true);
        builder.AddAttribute(68, "Vertical", false);
        builder.AddAttribute(69, "Min", Component.MinValue.GetValueOrDefault());
        builder.AddAttribute(70, "Max", Component.MaxValue.GetValueOrDefault(100d));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(71);
        builder.AddAttribute(72, "Class", "d-block");
        builder.AddAttribute(73, "Typo", Typo.caption);
        builder.AddAttribute(74, "ChildContent", (RenderFragment)(text => text.AddContent(75, localization.GetStringOrDefault(Component.Description, string.Empty))));
        builder.CloseComponent();

        if (ValidationError)
        {
            builder.OpenComponent<MudText>(76);
            builder.AddAttribute(77, "Class", "d-block");
            builder.AddAttribute(78, "Typo", Typo.caption);
            builder.AddAttribute(79, "Color", Color.Error);
            builder.AddAttribute(80, "ChildContent", (RenderFragment)(text => text.AddContent(81, ErrorText)));
            builder.CloseComponent();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // A default is applied only when the input is enabled, has no value yet and defines one.
        // It goes through ChangeValue, so it is stored in Component.Value, validated and announced
        // through ValueChanged. A disabled input with no value keeps doubleValue at 0 and
        // Component.Value null.
        if (!Disabled && Component.Value is null && Component.DefaultValue.HasValue)
            await ChangeValue(Component.DefaultValue!.Value);
        else if (Component.Value is not null)
            doubleValue = Convert.ToDouble(Component.Value, CultureInfo.InvariantCulture);
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Storing input in both doubleValue and Component.Value before ValidateControl and
    /// ValueChanged means both run after the new value is stored. The ValueChanged argument is
    /// Component.Value, not the local double.
    /// </summary>
    async Task ChangeValue(double input)
    {
        doubleValue = input;
        Component.Value = input;
        await ValidateControl();
        await ValueChanged.InvokeAsync(Component.Value);
    }
}
