/*
 * Renders one schema-driven selection input, choosing the concrete control from the component's
 * DisplayType and MultiSelect flag: a dropdown, a checkbox list, a single-select list box or a
 * radio group. All controls except the dropdown share ChangeValue, which stores the picked value
 * on the component, validates and then raises ValueChanged. They also share the two item
 * selectors, which evaluate each item's Enabled and Visible rules through the parent renderer. The
 * dropdown receives the raw ValueChanged callback and reports its own validity back through
 * OnDropDownIsValidChanged.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared;
using Velranex.RecursiveInput.Models.Helpers;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Base;
using Velranex.RecursiveInput.Views.SelectableInput;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls
{
    public class LocalSelect : SchemaInputComponentBase<LocalSelectableComponent>
    {
        [Inject]
        private ILocalizationService localization { get; set; } = null!;

        /// <summary>
        /// Localized component title, passing String.Empty as the default. It is looked up again on
        /// every read, so the list box branch resolves it up to three times per render.
        /// </summary>
        private string Label
        {
            get
            {
                return localization.GetStringOrDefault(this.Component.Title, String.Empty);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A control that evaluates as hidden adds nothing to the render tree.
            if (!this.EvaluatedAsVisible)
                return;

            // Every branch except the dropdown passes this flag to its child control.
            bool horizontal = this.Component.Orientation == IOrientableInput.OrientationType.Horizontal;

            // The dropdown receives only the component and the two callbacks. Value changes go
            // straight to ValueChanged without passing through ChangeValue, so this control runs
            // no validation of its own for them.
            if (this.Component.DisplayType == SelectableComponentDisplayType.Dropdown)
            {
                // Each call site has its own fixed sequence number, which Blazor's diffing relies
                // on. New attributes need unused numbers, and existing numbers must stay
                // unchanged.
                builder.OpenComponent<LocalDropdownSelect>(0);
                builder.AddAttribute(1, "Component", this.Component);
                builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<object>(this, this.ValueChanged));
                builder.AddAttribute(3, "IsValidChanged", EventCallback.Factory.Create<bool>(this, OnDropDownIsValidChanged));
                builder.CloseComponent();
                return;
            }

            if (this.Component.DisplayType == SelectableComponentDisplayType.ListBox)
            {
                // A title longer than MAX_LABEL_LENGTH (24) characters is drawn as a separate text
                // line above the list box, and the list box then gets an empty Title. Example: a
                // 30-character label is shown once as text, never as the list box title.
                if (this.Label.Length > MAX_LABEL_LENGTH)
                {
                    builder.OpenComponent<MudText>(4);
                    builder.AddAttribute(5, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.AddContent(6, this.Label);
                    }));
                    builder.CloseComponent();
                }

                // Multi-select in list box mode uses the checkbox list. It receives the full label
                // as Title regardless of its length.
                if (this.Component.MultiSelect)
                {
                    builder.OpenComponent<CheckboxSelect<SelectableItem>>(7);
                    builder.AddAttribute(8, "Title", this.Label);
                    builder.AddAttribute(9, "Items", this.Component.Items);
                    builder.AddAttribute(10, "Horizontal", horizontal);
                    builder.AddAttribute(11, "ItemsLabelSelector", new Func<SelectableItem, string>(e => localization.GetString(e.Label)));
                    builder.AddAttribute(12, "ItemsValueSelector", new Func<SelectableItem, object>(e => e.Value));
                    builder.AddAttribute(13, "ErrorText", this.ErrorText);
                    builder.AddAttribute(14, "Value", this.Component.Value);
                    builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<object>(this, ChangeValue));
                    builder.AddAttribute(16, "ItemDisabledSelector", new Func<SelectableItem, bool>(ItemIsDisabled));
                    builder.AddAttribute(17, "ItemVisibleSelector", new Func<SelectableItem, bool>(ItemIsVisible));
                    builder.AddAttribute(18, "Disabled", this.Disabled);
                    builder.CloseComponent();
                    return;
                }

                // The single-select list box is the one place where a long label is dropped from
                // Title, matching the text line drawn above it.
                builder.OpenComponent<ListBoxSingleSelect<SelectableItem>>(19);
                builder.AddAttribute(20, "Title", this.Label.Length <= MAX_LABEL_LENGTH ? this.Label : String.Empty);
                builder.AddAttribute(21, "Items", this.Component.Items);
                builder.AddAttribute(22, "ItemsLabelSelector", new Func<SelectableItem, string>(x => localization.GetString(x.Label)));
                builder.AddAttribute(23, "ItemsValueSelector", new Func<SelectableItem, object>(x => x.Value));
                builder.AddAttribute(24, "Horizontal", horizontal);
                builder.AddAttribute(25, "ErrorText", this.ErrorText);
                builder.AddAttribute(26, "ItemDisabledSelector", new Func<SelectableItem, bool>(ItemIsDisabled));
                builder.AddAttribute(27, "ItemVisibleSelector", new Func<SelectableItem, bool>(ItemIsVisible));
                builder.AddAttribute(28, "Value", this.Component.Value);
                builder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<object>(this, ChangeValue));
                builder.AddAttribute(30, "Disabled", this.Disabled);
                builder.CloseComponent();
                return;
            }

            // Radio mode has no long-label handling: both of its controls receive the full label.
            // A DisplayType other than these three renders nothing.
            if (this.Component.DisplayType == SelectableComponentDisplayType.RadioButton)
            {
                if (this.Component.MultiSelect)
                {
                    builder.OpenComponent<CheckboxSelect<SelectableItem>>(31);
                    builder.AddAttribute(32, "Title", this.Label);
                    builder.AddAttribute(33, "Items", this.Component.Items);
                    builder.AddAttribute(34, "Horizontal", horizontal);
                    builder.AddAttribute(35, "ItemsLabelSelector", new Func<SelectableItem, string>(e => localization.GetString(e.Label)));
                    builder.AddAttribute(36, "ItemsValueSelector", new Func<SelectableItem, object>(e => e.Value));
                    builder.AddAttribute(37, "ErrorText", this.ErrorText);
                    builder.AddAttribute(38, "ItemDisabledSelector", new Func<SelectableItem, bool>(ItemIsDisabled));
                    builder.AddAttribute(39, "ItemVisibleSelector", new Func<SelectableItem, bool>(ItemIsVisible));
                    builder.AddAttribute(40, "Value", this.Component.Value);
                    builder.AddAttribute(41, "ValueChanged", EventCallback.Factory.Create<object>(this, ChangeValue));
                    builder.AddAttribute(42, "Disabled", this.Disabled);
                    builder.CloseComponent();
                    return;
                }

                builder.OpenComponent<RadioButtonSelect<SelectableItem>>(43);
                builder.AddAttribute(44, "Title", this.Label);
                builder.AddAttribute(45, "Items", this.Component.Items);
                builder.AddAttribute(46, "Horizontal", horizontal);
                builder.AddAttribute(47, "ItemsLabelSelector", new Func<SelectableItem, string>(e => localization.GetString(e.Label)));
                builder.AddAttribute(48, "ItemsValueSelector", new Func<SelectableItem, object>(e => e.Value));
                builder.AddAttribute(49, "ItemDisabledSelector", new Func<SelectableItem, bool>(ItemIsDisabled));
                builder.AddAttribute(50, "ItemVisibleSelector", new Func<SelectableItem, bool>(ItemIsVisible));
                builder.AddAttribute(51, "ErrorText", this.ErrorText);
                builder.AddAttribute(52, "Value", this.Component.Value);
                builder.AddAttribute(53, "ValueChanged", EventCallback.Factory.Create<object>(this, ChangeValue));
                builder.AddAttribute(54, "Disabled", this.Disabled);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The dropdown validates itself, so its result is kept as this control's validity too.
        /// </summary>
        private async Task OnDropDownIsValidChanged(bool isValid)
        {
            // Stored before notifying, so handlers that read this control's IsValid during the
            // callback already see the dropdown's result.
            this.IsValid = isValid;
            await this.IsValidChanged.InvokeAsync(this.IsValid);
        }

        /// <summary>
        /// Shared value handler for the checkbox, list box and radio controls.
        /// </summary>
        private async Task ChangeValue(object input)
        {
            // The value is written first so that ValidateControl checks the new selection.
            // ValueChanged is raised only after validation completes.
            this.Component.Value = input;
            await this.ValidateControl();
            await this.ValueChanged.InvokeAsync(this.Component.Value);
        }

        /// <summary>
        /// An item stays enabled when it has no Enabled rule or when no parent renderer is
        /// available to evaluate one.
        /// </summary>
        private bool ItemIsDisabled(SelectableItem item)
        {
            if (item.Enabled is null || this.ParentRenderer is null)
                return false;

            // The rule is evaluated with this item's value. For example, a rule that evaluates to
            // false yields true here, which disables the item.
            return !this.ParentRenderer.EvaluateComponentLogic(item.Enabled, this.Component, item.Value, null, false);
        }

        private bool ItemIsVisible(SelectableItem item)
        {
            // Visibility defaults to shown under the same two conditions that leave items enabled.
            if (item.Visible is null || this.ParentRenderer is null)
                return true;

            // Unlike ItemIsDisabled, the result is returned as is: a rule evaluating to true keeps
            // the item visible.
            return this.ParentRenderer.EvaluateComponentLogic(item.Visible, this.Component, item.Value, null, false);
        }
    }
}
