/*
 * Renders a titled panel holding a single-selection list, where Value holds the value of the
 * chosen item and ValueChanged reports changes. BuildRenderTree wraps a MudList bound to Value in
 * a scrollable paper, then appends an error caption and a style block. RenderListContent fills the
 * list with a spinner, an empty-list notice or one list item per visible item. A click flows
 * through the list's SelectedValueChanged into ChangedOption, while OnParametersSet drops a preset
 * selection whose item is now disabled or hidden.
 */
using Velranex.Core.Models.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Newtonsoft.Json;

namespace Velranex.RecursiveInput.Views.SelectableInput;

public class ListBoxSingleSelect<T> : SelectableInputComponentBase<T>
{
    private const string EmptyListIcon = Icons.Material.Filled.CloudOff;

    /// <summary>
    /// The style block colors the selected item with the primary palette. Inside a list carrying
    /// the disabled-list class it uses a 0.4-alpha primary background instead. Its selectors are
    /// scoped by the recursive-input and listbox-single-select classes set on the paper.
    /// </summary>
    private const string ListStyles = "<style>\r\n    .recursive-input.listbox-single-select .mud-selected-item {\r\n        background-color: var(--mud-palette-primary) !important;\r\n        color: var(--mud-palette-primary-text) !important;\r\n    }\r\n\r\n    .recursive-input.listbox-single-select .disabled-list .mud-selected-item {\r\n        background-color: rgba(var(--mud-palette-primary-rgb), 0.4) !important;\r\n        color: var(--mud-palette-primary-text) !important;\r\n    }\r\n</style>";

    [Parameter]
    public bool Horizontal { get; set; }

    [Inject]
    private Velranex.Core.Interfaces.Services.ILocalizationService localization { get; set; }

    /// <summary>
    /// recursive-input and listbox-single-select are the hooks that ListStyles targets; the error
    /// variant adds a solid, error-colored border.
    /// </summary>
    private string cssDefaultClass = "overflow-auto recursive-input listbox-single-select";
    private string cssErrorClass = "overflow-auto recursive-input listbox-single-select border-solid border-1 mud-border-error";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n");

        builder.OpenComponent<MudPaper>(4);
        builder.AddAttribute(5, "Style", "max-height:500px;");
        builder.AddAttribute(6, "Class", Error ? cssErrorClass : cssDefaultClass);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudList<object>>(8);
            // This class switch is what gives a disabled list the faded selection color defined in
            // ListStyles.
            paper.AddAttribute(9, "Class", Disabled ? "disabled-list" : "not-disabled-list");
            // The list is read-only when the whole component is disabled and also when Items is
            // empty.
            paper.AddAttribute(10, "ReadOnly", Disabled || Items.Count == 0);
            // The list compares this value against the Value of each list item below, so Value
            // must match what ItemsValueSelector returns.
            paper.AddAttribute(11, "SelectedValue", Value);
            paper.AddAttribute(12, "SelectedValueChanged", EventCallback.Factory.Create<object>(this, ChangedOption));
            paper.AddAttribute(13, "Dense", true);
            paper.AddAttribute(14, "Color", Color.Primary);
            paper.AddAttribute(15, "ChildContent", (RenderFragment)RenderListContent);
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        if (!string.IsNullOrEmpty(ErrorText))
        {
            builder.OpenComponent<MudText>(42);
            builder.AddAttribute(43, "Class", "mb-2");
            builder.AddAttribute(44, "Typo", Typo.caption);
            builder.AddAttribute(45, "Color", Color.Error);
            builder.AddAttribute(46, "ChildContent", (RenderFragment)(error => error.AddContent(47, ErrorText)));
            builder.CloseComponent();
        }

        // The style block is emitted as raw markup after the panel on every render.
        builder.AddMarkupContent(48, ListStyles);
    }

    private void RenderListContent(RenderTreeBuilder builder)
    {
        // The early returns make the spinner, the empty notice and the item stack mutually
        // exclusive.
        if (Items.Count == 0 && IsLoading)
        {
            builder.OpenComponent<MudProgressCircular>(16);
            builder.AddAttribute(17, "Color", Color.Default);
            builder.AddAttribute(18, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        if (Items.Count == 0)
        {
            builder.OpenComponent<MudStack>(19);
            builder.AddAttribute(20, "AlignItems", AlignItems.Center);
            builder.AddAttribute(21, "Justify", Justify.Center);
            builder.AddAttribute(22, "Class", "pa-16");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudIcon>(24);
                empty.AddAttribute(25, "Icon", EmptyListIcon);
                empty.AddAttribute(26, "Color", Color.Warning);
                empty.AddAttribute(27, "Size", Size.Large);
                empty.CloseComponent();
                empty.AddMarkupContent(28, "\r\n                ");
                empty.OpenComponent<MudText>(29);
                empty.AddAttribute(30, "Typo", Typo.subtitle1);
                empty.AddAttribute(31, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(32, localization.GetString<CoreLanguageModel>(x => x.General.HasNotElement))));
                empty.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudStack>(33);
        builder.AddAttribute(34, "Row", Horizontal);
        builder.AddAttribute(35, "Spacing", Horizontal ? 1 : 0);
        builder.AddAttribute(36, "ChildContent", (RenderFragment)(stack =>
        {
            foreach (var item in Items)
            {
                if (!ItemVisibleSelector(item))
                    continue;

                stack.OpenComponent<MudListItem<object>>(37);
                // Vertical lists use dense items, while a horizontal row keeps the normal item
                // height.
                stack.AddAttribute(38, "Dense", !Horizontal);
                stack.AddAttribute(39, "Disabled", ItemDisabledSelector(item));
                stack.AddAttribute(40, "Text", ItemsLabelSelector(item));
                // This is the value that SelectedValueChanged passes to ChangedOption, so Value
                // ends up holding selector output rather than the item itself.
                stack.AddAttribute(41, "Value", ItemsValueSelector(item));
                stack.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Clears a selection whose item became disabled or hidden, and raises ValueChanged so the
    /// parent drops the old value too.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Skipped while Items is empty, e.g. during loading, so a preset Value survives until
        // items arrive; a value that is not among them is kept as well.
        if (Value != null && Items.Count > 0)
        {
            // SingleOrDefault throws when two items yield the same value, so item values must be
            // unique. When nothing matches it returns default and the selection is left alone.
            var item = GetItemByValue(Value);
            if (item is not null && (ItemDisabledSelector(item) || !ItemVisibleSelector(item)))
            {
                // The selection is cleared locally first, so this render already shows no
                // selection.
                Value = null;
                // OnParametersSet is synchronous, so the task returned for the parent's handler is
                // not awaited.
                ValueChanged.InvokeAsync(Value);
            }
        }
    }

    /// <summary>
    /// Awaited, so an exception from the parent's handler reaches the caller.
    /// </summary>
    private async Task ChangedOption(object value)
    {
        // Value is set locally before notifying, so the next render of this component shows the
        // new selection before the parent responds.
        Value = value;
        await ValueChanged.InvokeAsync(Value);
    }
}
