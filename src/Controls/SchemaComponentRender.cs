/*
 * Renders one schema component by choosing a Blazor control from the runtime type of Model and
 * wiring that control's events back to itself. The renderer cascades itself to its descendants,
 * which register in childControls. That registry lets validity be recomputed across all input
 * controls and lets state changes be broadcast after multi-container deletions. On initialization
 * it builds instance data from the schema and publishes it as a JavaScript global under a
 * per-instance name. EvaluateComponentLogic later runs logic expressions against that global,
 * optionally rebuilding it first, while value and validity changes go upward through ValueChanged
 * and IsValidChanged.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.RecursiveInput.Implementation.Helpers;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.Helpers;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Views.Controls.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Newtonsoft.Json;

namespace Velranex.RecursiveInput.Views.Controls
{
    public class SchemaComponentRender : ComponentBase
    {
        [Inject]
        private IJavaScriptService javascriptService { get; set; } = null!;

        [Parameter]
        public EventCallback<ButtonInputComponent.ButtonFunction> ButtonPressed { get; set; }

        [Parameter]
        public EventCallback ValueChanged { get; set; }

        [Parameter]
        public EventCallback<bool> IsValidChanged { get; set; }

        [Parameter]
        public SchemaComponentBase Model { get; set; } = null!;

        [CascadingParameter(Name = "Disabled")]
        public bool Disabled { get; set; } = false;

        [CascadingParameter(Name = "ReadOnly")]
        public bool ReadOnly { get; set; } = false;

        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each renderer on a page publishes
        /// its own global instead of overwriting a shared one.
        /// </summary>
        private string formInstanceDataJsVariableName = $"formData_{Guid.NewGuid().ToString("N")}";

        private object? InstanceData { get; set; } = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Cascades this renderer so descendants can reach RegisterChildControl and
            // EvaluateComponentLogic. IsFixed fits because the value stays this same instance for
            // the component's whole lifetime.
            builder.OpenComponent<CascadingValue<SchemaComponentRender>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderModel);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the control that matches the type of the schema component.
        /// </summary>
        private void RenderModel(RenderTreeBuilder builder)
        {
            // Type tests run in order and the first match wins, so an object that matches several
            // tests gets the earliest control. A Model that matches none renders nothing inside
            // the cascade.
            if (Model is MultiContainerComponent multiContainer)
            {
                builder.OpenComponent<MultiContainer>(4);
                // Additions reuse the plain value-changed path. Deletions go through
                // MultiContainerElementsDeleted so the remaining controls are refreshed and
                // validity is recomputed.
                builder.AddAttribute(5, "ContainerElementsAdded", EventCallback.Factory.Create(this, InputValueChanged));
                builder.AddAttribute(6, "ContainerElementsDeleted", EventCallback.Factory.Create(this, MultiContainerElementsDeleted));
                builder.AddAttribute(7, "Component", multiContainer);
                builder.CloseComponent();
            }
            else if (Model is ContainerComponent container)
            {
                builder.OpenComponent<Container>(8);
                builder.AddAttribute(9, "IsInTabOrRootContainer", true);
                builder.AddAttribute(10, "Component", container);
                builder.CloseComponent();
            }
            else if (Model is TextInputComponent textInput)
            {
                RenderInputControl<TextInput>(builder, 11, textInput);
            }
            else if (Model is TableComponent table)
            {
                RenderDisplayControl<TableView>(builder, 15, table);
            }
            else if (Model is SwitchInputComponent switchInput)
            {
                RenderInputControl<SwitchInput>(builder, 17, switchInput);
            }
            else if (Model is SpecificInputComponent specificInput)
            {
                RenderInputControl<SpecificInput>(builder, 21, specificInput);
            }
            else if (Model is SliderInputComponent sliderInput)
            {
                RenderInputControl<SliderInput>(builder, 25, sliderInput);
            }
            else if (Model is NumberInputComponent numberInput)
            {
                RenderInputControl<NumberInput>(builder, 29, numberInput);
            }
            else if (Model is RemoteSelectableComponent remoteSelectable)
            {
                RenderInputControl<RemoteSelect>(builder, 33, remoteSelectable);
            }
            else if (Model is LocalSelectableComponent localSelectable)
            {
                RenderInputControl<LocalSelect>(builder, 37, localSelectable);
            }
            else if (Model is LabelComponent label)
            {
                RenderDisplayControl<LabelView>(builder, 41, label);
            }
            else if (Model is ImageComponent image)
            {
                RenderDisplayControl<ImageView>(builder, 43, image);
            }
            else if (Model is FileUploadComponent fileUpload)
            {
                RenderInputControl<FileInput>(builder, 54, fileUpload);
            }
            else if (Model is DateTimeInputComponent dateTimeInput)
            {
                RenderInputControl<DateTimeInput>(builder, 47, dateTimeInput);
            }
            else if (Model is ButtonInputComponent button)
            {
                builder.OpenComponent<ActionButton>(51);
                builder.AddAttribute(52, "ButtonPressed", EventCallback.Factory.Create<ButtonInputComponent.ButtonFunction>(this, ButtonPressed));
                builder.AddAttribute(53, "Component", button);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Takes four consecutive sequence numbers from sequence: for example, 11 uses 11 for the
        /// control and 12, 13 and 14 for its attributes. Each base number passed by RenderModel
        /// must therefore leave room for its range, and RenderDisplayControl needs two.
        /// </summary>
        private void RenderInputControl<TControl>(RenderTreeBuilder builder, int sequence, object component) where TControl : IComponent
        {
            builder.OpenComponent<TControl>(sequence);
            builder.AddAttribute(sequence + 1, "ValueChanged", EventCallback.Factory.Create<object>(this, InputValueChanged));
            builder.AddAttribute(sequence + 2, "IsValidChanged", EventCallback.Factory.Create<bool>(this, OnIsValidChanged));
            builder.AddAttribute(sequence + 3, "Component", component);
            builder.CloseComponent();
        }

        private static void RenderDisplayControl<TControl>(RenderTreeBuilder builder, int sequence, object component) where TControl : IComponent
        {
            builder.OpenComponent<TControl>(sequence);
            builder.AddAttribute(sequence + 1, "Component", component);
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Runs once before the first render, so the JavaScript global exists before the child
            // controls built by RenderModel are created.
            UpdateJsFormInstanceData();
        }

        /// <summary>
        /// Updates the form model instance data object.
        /// </summary>
        private void UpdateJsFormInstanceData()
        {
            // Rebuilds from the current state of Model and hands the result to
            // DefineGlobalVariable under the same name each time.
            InstanceData = SchemaJsonObjectConverter.CreateInstanceDataFromSchema(Model);
            javascriptService.DefineGlobalVariable(formInstanceDataJsVariableName, InstanceData);
        }

        internal async Task OnIsValidChanged(bool isValid)
        {
            // The argument is ignored and validity is recomputed from every registered
            // IInputControl, so one control turning valid cannot hide another that is still
            // invalid. With no input controls registered, All yields true.
            bool newIsValid = childControls.Where(c => c is IInputControl).Cast<IInputControl>().All(c => c.IsValid);
            await IsValidChanged.InvokeAsync(newIsValid);
        }

        internal async Task InputValueChanged(object newValue)
        {
            // Only a bare notification is forwarded; listeners receive no value.
            await ValueChanged.InvokeAsync();
        }

        internal void MultiContainerElementsDeleted()
        {
            childControls.ForEach(c => c.ControlStateChanged());
            // Recomputed here too, as no control may be left to report the removed ones' absence.
            _ = OnIsValidChanged(true);
        }

        /// <summary>
        /// List.Add keeps duplicates and Remove drops only the first equal entry, so each
        /// registration needs exactly one matching unregistration.
        /// </summary>
        private readonly List<Controls.Interfaces.IControl> childControls = new();
        internal void RegisterChildControl(Controls.Interfaces.IControl control)
        {
            childControls.Add(control);
        }

        internal void UnRegisterChildControl(Controls.Interfaces.IControl control)
        {
            childControls.Remove(control);
        }

        internal bool EvaluateComponentLogic(ComponentLogic logic, SchemaComponentBase schema, object? value = null, InputComponentBase? inputComponent = null, bool updateInstanceData = false)
        {
            // Refreshing first lets the expression see values entered since the last rebuild;
            // otherwise it reads the earlier snapshot.
            if (updateInstanceData)
            {
                UpdateJsFormInstanceData();
            }
            try
            {
                // The raw value is passed as is, the input component and schema as JSON text (a
                // null inputComponent becomes "null"), and the form data by its global name.
                return javascriptService.EvaluateExpression(logic.Logic,
                    value,
                    JsonConvert.SerializeObject(inputComponent),
                    JsonConvert.SerializeObject(schema),
                    formInstanceDataJsVariableName
                );
            }
            catch (Exception e)
            {
                // Logs the schema's variable name for context, then rethrows so callers still see
                // the failure.
                Console.WriteLine($"Exception while evaluating component " +
                    $"(variable name: {schema?.VariableName}) expression: {e.ToString()}");
                throw e;
            }
        }
    }
}
