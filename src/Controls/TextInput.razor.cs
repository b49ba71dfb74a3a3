/*
 * Renders a text field for a schema text component, with its height taken from LineCount. When the
 * localized title is longer than MAX_LABEL_LENGTH, it is shown as a separate text above the field.
 * The typed text lives in textValue and Component.Value stores null for empty input. Every change
 * is validated and then raised through ValueChanged. On init, an enabled control with no value
 * takes its localized default through the same change path; otherwise the existing value is shown
 * as text.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;


namespace Velranex.RecursiveInput.Views.Controls
{
    public class TextInput : SchemaInputComponentBase<TextInputComponent>
    {
        [Inject]
        private ILocalizationService localization { get; set; }

        /// <summary>
        /// Null until init or the first change sets it.
        /// </summary>
        private string textValue;

        private string Label => localization.GetStringOrDefault(Component.Title, string.Empty);

        private string Placeholder => localization.GetStringOrDefault(Component.PlaceHolder, string.Empty);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!EvaluatedAsVisible)
            {
                return;
            }

            // For example, a 25-character title moves into the caption and leaves the field label
            // empty.
            bool shortLabel = Label.Length <= MAX_LABEL_LENGTH;

            if (!shortLabel)
            {
                builder.OpenComponent<MudText>(0);
                builder.AddAttribute(1, "Class", "mt-3");
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(3, Label)));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudTextField<string>>(4);
            // A field with an inline label gets vertical margin here. With a long title, the
            // caption above carries the top margin instead.
            builder.AddAttribute(5, "Class", shortLabel ? "my-3" : string.Empty);
            builder.AddAttribute(6, "Margin", Margin.Dense);
            builder.AddAttribute(7, "Variant", Variant.Outlined);
            builder.AddAttribute(8, "ReadOnly", Disabled);
            builder.AddAttribute(9, "Immediate", true);
            // Empty text is mapped to null before validation, matching how ChangeValue stores
            // empty input.
            builder.AddAttribute(10, "Validation", new Func<string, IEnumerable<string>>(v => Validate(string.IsNullOrEmpty(v) ? null : v)));
            builder.AddAttribute(11, "Error", ValidationError);
            builder.AddAttribute(12, "Converter", InputConverters.StringToStingNullableConverter);
            builder.AddAttribute(13, "ErrorText", ErrorText);
            builder.AddAttribute(14, "Value", textValue);
            builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, ChangeValue));
            builder.AddAttribute(16, "HelperText", localization.GetStringOrDefault(Component.Description, string.Empty));
            builder.AddAttribute(17, "Label", shortLabel ? Label : string.Empty);
            builder.AddAttribute(18, "Placeholder", Placeholder);
            builder.AddAttribute(19, "Lines", Component.LineCount);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            if (!Disabled && Component.Value == null && Component.DefaultValue != null)
            {
                // Going through ChangeValue validates the default and reports it to ValueChanged.
                await ChangeValue(localization.GetString(Component.DefaultValue));
            }
            else if (Component.Value != null)
            {
                // Convert.ToString can return null, and there is no fallback here, so textValue
                // may stay null.
                textValue = Convert.ToString(Component.Value);
            }

            await base.OnInitializedAsync();
        }

        private async Task ChangeValue(string input)
        {
            textValue = input;
            // Empty text is stored as null in the model.
            Component.Value = string.IsNullOrEmpty(textValue) ? null : textValue;
            await ValidateControl();
            // ValueChanged receives the raw input, which can be an empty string, even though
            // Component.Value holds null.
            await ValueChanged.InvokeAsync(input);
        }
    }
}
