/*
 * Renders an email or telephone text field for a schema component. When the localized title is
 * longer than MAX_LABEL_LENGTH, it is shown as a caption above the field instead. The typed text
 * lives in textValue, while Component.Value stores null for empty input. Every change is validated
 * and then forwarded through ValueChanged. On init, an enabled control with no value takes its
 * localized default through the same change path; otherwise an existing value is shown as text.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;


namespace Velranex.RecursiveInput.Views.Controls
{
    public class SpecificInput : SchemaInputComponentBase<SpecificInputComponent>
    {
        [Inject]
        private ILocalizationService localization { get; set; }

        /// <summary>
        /// Holds the field text and is never null, unlike Component.Value, which uses null for
        /// empty.
        /// </summary>
        private string textValue = string.Empty;

        private string Label => localization.GetStringOrDefault(Component.Title, string.Empty);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!EvaluatedAsVisible)
            {
                return;
            }

            // For example, a 30-character title becomes a caption and the field gets no label. A
            // 24-character title stays the field label.
            if (Label.Length > MAX_LABEL_LENGTH)
            {
                builder.OpenComponent<MudText>(0);
                builder.AddAttribute(1, "Class", "mt-3");
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(3, Label)));
                builder.CloseComponent();
            }

            // Any other InputType renders no field, only the caption if the title is long.
            if (Component.InputType == SpecificInputComponent.ValueInputType.Email)
            {
                BuildTextField(builder, 4, InputType.Email);
            }
            else if (Component.InputType == SpecificInputComponent.ValueInputType.Phone)
            {
                // Email uses sequences 4 to 18 and phone uses 19 to 33, so the diff treats the two
                // branches as different components.
                BuildTextField(builder, 19, InputType.Telephone);
            }
        }

        private void BuildTextField(RenderTreeBuilder builder, int sequence, InputType inputType)
        {
            bool shortLabel = Label.Length <= MAX_LABEL_LENGTH;

            builder.OpenComponent<MudTextField<string>>(sequence);
            builder.AddAttribute(sequence + 1, "Class", shortLabel ? "my-3" : string.Empty);
            builder.AddAttribute(sequence + 2, "Immediate", true);
            builder.AddAttribute(sequence + 3, "Margin", Margin.Dense);
            builder.AddAttribute(sequence + 4, "Variant", Variant.Outlined);
            builder.AddAttribute(sequence + 5, "InputType", inputType);
            builder.AddAttribute(sequence + 6, "ReadOnly", Disabled);
            builder.AddAttribute(sequence + 7, "Error", ValidationError);
            builder.AddAttribute(sequence + 8, "ErrorText", ErrorText);
            // Empty text is mapped to null before the shared Validate, matching how ChangeValue
            // stores empty input.
            builder.AddAttribute(sequence + 9, "Validation", new Func<string, IEnumerable<string>>(v => Validate(string.IsNullOrEmpty(v) ? null : v)));
            builder.AddAttribute(sequence + 10, "Value", textValue);
            builder.AddAttribute(sequence + 11, "ValueChanged", EventCallback.Factory.Create<string>(this, ChangeValue));
            builder.AddAttribute(sequence + 12, "HelperText", localization.GetStringOrDefault(Component.Description, string.Empty));
            builder.AddAttribute(sequence + 13, "Label", shortLabel ? Label : string.Empty);
            builder.AddAttribute(sequence + 14, "Placeholder", localization.GetStringOrDefault(Component.PlaceHolder, string.Empty));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Routing the default through ChangeValue validates it and reports it to ValueChanged,
            // as if it had been typed.
            if (!Disabled && Component.Value == null && Component.DefaultValue != null)
            {
                await ChangeValue(localization.GetString(Component.DefaultValue));
            } 
            else if (Component.Value != null)
            {
                // A null result from Convert.ToString falls back to empty text.
                textValue = Convert.ToString(Component.Value) ?? string.Empty;
            }

            await base.OnInitializedAsync();
        }

        private async Task ChangeValue(string input)
        {
            textValue = input;
            // Storing an empty string as null keeps "no answer" uniform for the validation logic.
            Component.Value = string.IsNullOrEmpty(textValue) ? null : textValue;
            await ValidateControl();
            await ValueChanged.InvokeAsync(Component.Value);
        }
    }
}
