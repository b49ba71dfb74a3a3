/*
 * Adds validation state to the schema view base. The control's current value is checked against
 * the component's Validation rule through the cascading parent renderer. The result is stored as
 * an error flag and the first error text, and the validity is reported through IsValidChanged.
 * ControlStateChanged overrides the base version, so revalidation always happens before the
 * re-render, including the first call the base makes after registration.
 */
using Velranex.Core.Models.Language;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Views.Controls.Interfaces;
using Microsoft.AspNetCore.Components;


namespace Velranex.RecursiveInput.Views.Base
{
    public class SchemaInputComponentBase<T> : SchemaViewComponentBase<T>, IInputControl
        where T : InputComponentBase
    {
        [Parameter]
        public EventCallback<object> ValueChanged { get; set; }

        [Parameter]
        public EventCallback<bool> IsValidChanged { get; set; }

        [Parameter]
        public bool IsValid { get; set; }

        protected bool ValidationError { get; set; } = false;

        protected string? ErrorText { get; set; }

        protected virtual async Task ValidateControl()
        {
            var errors = Validate(Component.Value);

            ValidationError = errors.Any();
            ErrorText = errors.FirstOrDefault();
            // IsValid is a parameter, but it is overwritten here and then pushed out through
            // IsValidChanged so that a parent binding it sees the new state.
            IsValid = !ValidationError;

            await IsValidChanged.InvokeAsync(IsValid);
        }

        protected IEnumerable<string> Validate(object value)
        {
            var newComponent = Component as InputComponentBase;
            // No errors are reported when the model is not an InputComponentBase, when there is no
            // parent renderer, or when the control is disabled. Only a failed rule evaluation
            // yields an error.
            if (newComponent != null && ParentRenderer != null && !Disabled && !ParentRenderer.EvaluateComponentLogic(newComponent.Validation, Component, value, newComponent, true))
            {
                // If the rule's message gives no localized string, the general required-field text
                // is used as the single error.
                return new string[] { LocalizationService.GetStringOrDefault(newComponent.Validation.Message, LocalizationService.GetString<CoreLanguageModel>(x => x.General.RequiredField)) };
            }

            return Array.Empty<string>();
        }

        public override async Task ControlStateChanged()
        {
            await ValidateControl();

            base.StateHasChanged();
        }
    }
}
