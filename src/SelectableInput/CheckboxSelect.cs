/*
 * Renders a titled, scrollable panel of checkboxes for picking several items, where Value holds
 * the chosen item values as a List<object> and ValueChanged reports each change. BuildRenderTree
 * draws the title, the panel and an optional error caption. RenderPaperContent adds a spinner or
 * an empty-list notice when Items is empty, then RenderItems emits one checkbox per visible item.
 * Each checkbox reads its state from IsChecked and writes through ChangedCheckedValues, which
 * edits the same list object held in Value. While rendering, IsChecked also unchecks selected
 * items that have since become disabled or hidden.
 */
using Velranex.Core.Models.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velranex.RecursiveInput.Views.SelectableInput;

public class CheckboxSelect<T> : SelectableInputComponentBase<T>
{
    private const string EmptyListIcon = Icons.Material.Filled.CloudOff;

    [Parameter]
    public bool Horizontal { get; set; }

    [Inject]
    private Velranex.Core.Interfaces.Services.ILocalizationService localization { get; set; }

    private string cssDefaultClass = "overflow-auto";
    /// <summary>
    /// The error variant keeps the scrolling class and adds a one-pixel solid border in the error
    /// color; BuildRenderTree picks it whenever ErrorText is non-empty.
    /// </summary>
    private string cssErrorClass = "overflow-auto border-solid border-1 mud-border-error";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n");

        builder.OpenComponent<MudPaper>(4);
        builder.AddAttribute(5, "Elevation", 1);
        builder.AddAttribute(6, "Style", "max-height:500px;");
        builder.AddAttribute(7, "Class", Error ? cssErrorClass : cssDefaultClass);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderPaperContent);
        builder.CloseComponent();

        if (!string.IsNullOrEmpty(ErrorText))
        {
            builder.OpenComponent<MudText>(44);
            builder.AddAttribute(45, "Class", "mb-2");
            builder.AddAttribute(46, "Typo", Typo.caption);
            builder.AddAttribute(47, "Color", Color.Error);
            builder.AddAttribute(48, "ChildContent", (RenderFragment)(error => error.AddContent(49, ErrorText)));
            builder.CloseComponent();
        }
    }

    private void RenderPaperContent(RenderTreeBuilder builder)
    {
        // The spinner appears only while loading with no items yet; once items exist they render
        // even if IsLoading is still true.
        if (Items.Count == 0 && IsLoading)
        {
            builder.OpenComponent<MudStack>(9);
            builder.AddAttribute(10, "AlignItems", AlignItems.Center);
            builder.AddAttribute(11, "Justify", Justify.Center);
            builder.AddAttribute(12, "Class", "pa-16");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(loading =>
            {
                loading.OpenComponent<MudProgressCircular>(14);
                loading.AddAttribute(15, "Color", Color.Default);
                loading.AddAttribute(16, "Indeterminate", true);
                loading.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else if (Items.Count == 0)
        {
            builder.OpenComponent<MudStack>(17);
            builder.AddAttribute(18, "AlignItems", AlignItems.Center);
            builder.AddAttribute(19, "Justify", Justify.Center);
            builder.AddAttribute(20, "Class", "pa-16");
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudIcon>(22);
                empty.AddAttribute(23, "Icon", EmptyListIcon);
                empty.AddAttribute(24, "Color", Color.Warning);
                empty.AddAttribute(25, "Size", Size.Large);
                empty.CloseComponent();
                empty.AddMarkupContent(26, "\r\n            ");
                empty.OpenComponent<MudText>(27);
                empty.AddAttribute(28, "Typo", Typo.subtitle1);
                empty.AddAttribute(29, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(30, localization.GetString<CoreLanguageModel>(x => x.General.HasNotElement))));
                empty.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // With no early return above, the stack is always emitted and is simply empty after a
        // placeholder. Horizontal lays the checkboxes out in a row with spacing 1, while the
        // vertical layout uses spacing 0.
        builder.OpenComponent<MudStack>(31);
        builder.AddAttribute(32, "Row", Horizontal);
        builder.AddAttribute(33, "Spacing", Horizontal ? 1 : 0);
        builder.AddAttribute(34, "ChildContent", (RenderFragment)RenderItems);
        builder.CloseComponent();
    }

    private void RenderItems(RenderTreeBuilder builder)
    {
        foreach (var item in Items)
        {
            if (!ItemVisibleSelector(item))
                continue;

            // Every checkbox in the loop uses the same sequence numbers, so the render diff
            // matches them by their position in the list.
            builder.OpenComponent<MudCheckBox<bool>>(35);
            builder.AddAttribute(36, "Style", "width:fit-content");
            builder.AddAttribute(37, "Color", Color.Primary);
            builder.AddAttribute(38, "Label", ItemsLabelSelector(item));
            builder.AddAttribute(39, "Dense", true);
            builder.AddAttribute(40, "Disabled", ItemDisabledSelector(item));
            // The component-wide Disabled maps to ReadOnly, which blocks changes, while the
            // per-item Disabled above still comes from ItemDisabledSelector, so the two rules stay
            // separate.
            builder.AddAttribute(41, "ReadOnly", Disabled);
            builder.AddAttribute(42, "Value", IsChecked(item));
            // The lambda captures this iteration's item, so each checkbox toggles only its own
            // value.
            builder.AddAttribute(43, "ValueChanged", EventCallback.Factory.Create<bool>(this, x => ChangedCheckedValues(x, item)));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Value must be null or a List&lt;object&gt;; any other object reads as unchecked here.
    /// Membership uses Equals on the boxed values, so a stored 2 matches an item whose value
    /// selector returns 2.
    /// </summary>
    private bool IsChecked(T item)
    {
        if (Value == null) return false;

        var values = Value as List<object>;
        if (values == null) return false;

        var itemValue = ItemsValueSelector(item);
        if (values.Contains(itemValue))
        {
            // For example, Value holds [1, 2] and the item with value 2 is now disabled. The call
            // below removes 2 before its first await, so Value becomes [1] and the check below
            // returns false in the same render.
            if (ItemDisabledSelector(item) || !ItemVisibleSelector(item))
                ChangedCheckedValues(false, item);
        }
        return values.Contains(itemValue);
    }

    private async Task ChangedCheckedValues(bool isChecked, T item)
    {
        // The cast keeps the reference, so the parent's own list is edited in place; a Value of
        // any type other than List<object> makes this cast throw.
        var values = Value == null ? new List<object>() : (List<object>)Value;
        var itemValue = ItemsValueSelector(item);

        // The Contains checks make repeated calls harmless: checking a value already listed or
        // unchecking an absent one leaves the list unchanged.
        if (isChecked && !values.Contains(itemValue))
            values.Add(itemValue);
        else if (!isChecked && values.Contains(itemValue))
            values.Remove(itemValue);

        // An emptied list is reported as null, so unchecking the last box gives the parent null
        // rather than an empty list.
        Value = values.Any() ? values : null;
        // Awaited, so an exception from the parent's handler reaches a user's click; the call
        // from rendering does not wait for it.
        await ValueChanged.InvokeAsync(Value);
    }
}
