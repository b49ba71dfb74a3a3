/*
 * Backs a dropdown that picks one or several items from the component's own item list. On init the
 * stored value goes into a single object, or into an enumerable unless MultiSelect is false, and
 * search is on unless Searchable is false. Item enable and visible rules are evaluated by
 * ParentRenderer. Each change writes Component.Value, validates, then notifies the parent.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Views.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.ViewLogic;
using Velranex.RecursiveInput.Models.Helpers;
using Velranex.RecursiveInput.Models.InputComponents;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Linq;
using System.Threading.Tasks;
namespace Velranex.RecursiveInput.Views.SelectableInput;

public partial class LocalDropdownSelect : SchemaInputComponentBase<LocalSelectableComponent>
{
    private IEnumerable<object>? selectedValues;
    private object? objectValue;
    [Inject] private IBaseService baseService { get; set; } = null!;
    [Inject] private PopupService popupService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;

    private Func<string, Task<IEnumerable<SelectableItem>>>? searchFunc;
    private Func<SelectableItem, bool> itemDisabledSelector => (item =>
    {
        // Without a rule or renderer the item stays enabled; the rule states enablement, so its
        // result is inverted.
        if (item.Enabled is null || ParentRenderer is null) return false;
        return !ParentRenderer.EvaluateComponentLogic(item.Enabled, Component, item.Value, null, false);
    });
    private Func<SelectableItem, bool> itemVisibleSelector => (item =>
    {
        // Without a rule or renderer the item is shown.
        if (item.Visible is null || ParentRenderer is null) return true;
        return ParentRenderer.EvaluateComponentLogic(item.Visible, Component, item.Value, null, false);
    });

    private string Label => localization.GetStringOrDefault(Component.Title, string.Empty);

    protected override void OnInitialized()
    {
        ConvertValueToItemType();
        if (Component.Searchable is false)
        {
            searchFunc = null;
            return;
        }
        searchFunc = this.Search;
    }
    private void ConvertValueToItemType()
    {
        if (Component.MultiSelect is false)
        {
            objectValue = Component.Value;
            return;
        }
        // `as` gives null for a value that is not an IEnumerable<object>, such as a List<int>,
        // since covariance skips value types.
        selectedValues = Component.Value as IEnumerable<object>;
    }
    private Task<IEnumerable<SelectableItem>> Search(string input)
    {
        // Matches by ordinal, case-sensitive substring on the current language's label: "ap" finds
        // "Grape" but not "Apple".
        return Task.FromResult(Component.Items.FindAll(x => x.Label[localization.ChoseLanguage().TwoLetterISOLanguageName].Contains(input)).AsEnumerable());
    }

    private async Task ChangeValue(object input)
    {
        if (Component.MultiSelect is true) return;
        objectValue = input;
        Component.Value = input;
        await ValidateControl();
        await ValueChanged.InvokeAsync(Component.Value);
    }

    private async Task ChangeValues(List<object?>? input)
    {
        if (Component.MultiSelect is false) return;
        // Null and empty lists both become null, so "nothing selected" has one form.
        if (input is null || input.Any() is false)
            selectedValues = null;
        else
            selectedValues = input;
        Component.Value = selectedValues;
        await ValidateControl();
        await ValueChanged.InvokeAsync(Component.Value);
    }
}
