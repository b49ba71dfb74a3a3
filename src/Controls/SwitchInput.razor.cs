/*
 * Renders a schema boolean as a title text, a MudSwitch and a caption-style description. boolValue
 * drives the switch. Each toggle writes it into Component.Value, revalidates and raises
 * ValueChanged. On init, an enabled control with no value takes DefaultValue through the same
 * change path. Otherwise the stored value is converted with Convert.ToBoolean.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls
{
    public class SwitchInput : SchemaInputComponentBase<SwitchInputComponent>
    {
        [Inject] private ILocalizationService localization { get; set; }

        /// <summary>
        /// Stays false until init or a toggle sets it, so a control with no value and no default
        /// shows off.
        /// </summary>
        private bool boolValue = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!EvaluatedAsVisible)
            {
                return;
            }

            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Class", "d-block");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(3, localization.GetStringOrDefault(Component.Title, string.Empty))));
            builder.CloseComponent();

            builder.OpenComponent<MudSwitch<bool>>(4);
            builder.AddAttribute(5, "Class", "d-block");
            builder.AddAttribute(6, "Value", boolValue);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, ChangeValue));
            // The switch state is validated as-is. false is passed as false, not as null, unlike
            // the text inputs.
            builder.AddAttribute(8, "Validation", new Func<bool, IEnumerable<string>>(v => Validate(v)));
            builder.AddAttribute(9, "Color", Color.Primary);
            builder.AddAttribute(10, "ReadOnly", Disabled);
            builder.AddAttribute(11, "Error", ValidationError);
            builder.AddAttribute(12, "ErrorText", ErrorText);
            builder.CloseComponent();

            builder.OpenComponent<MudText>(13);
            builder.AddAttribute(14, "Class", "d-block");
            builder.AddAttribute(15, "Typo", Typo.caption);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(17, localization.GetStringOrDefault(Component.Description, string.Empty))));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            if (!Disabled && Component.Value == null && Component.DefaultValue != null)
            {
                // DefaultValue is a nullable bool here, and it is checked for null just above.
                await ChangeValue(Component.DefaultValue.Value);
            } 
            else if (Component.Value != null)
            {
                // A stored string such as "True" converts too. A value Convert cannot turn into a
                // bool throws.
                boolValue = Convert.ToBoolean(Component.Value);
            }

            await base.OnInitializedAsync();
        }

        private async Task ChangeValue(bool input)
        {
            boolValue = input;
            // After any toggle, Component.Value holds a bool and is no longer null.
            Component.Value = boolValue;
            await ValidateControl();
            await ValueChanged.InvokeAsync(Component.Value);
        }
    }
}
