/*
 * Backs a select input whose options are entities loaded at initialization, unless the display
 * type is Dropdown. Initialization first resolves the entity type from the source type, then reads
 * the label and value properties by name through reflection, and then fetches the items. Fetches
 * request one item more than MAX_COUNT so overflow can be detected. On overflow the extra item is
 * dropped and tooManyElements is set. Labels come from a template, or else from the reflected
 * label property, and value changes are validated before ValueChanged is raised.
 */
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Base;
using Velranex.RecursiveInput.Views.SelectableInput;
using Microsoft.AspNetCore.Components;
using System.Reflection;

namespace Velranex.RecursiveInput.Views.Controls;
public partial class RemoteSelect : SchemaInputComponentBase<RemoteSelectableComponent> {
    private const int MAX_COUNT = 100;
    /// <summary>
    /// Remains null unless a fetch returned more than MAX_COUNT items. It then holds the localized
    /// too-many-elements message.
    /// </summary>
    private string? tooManyElements;

    [Inject]
    private Velranex.Core.Interfaces.Services.ILocalizationService localization { get; set; } = default!;
    [Inject]
    private Velranex.Core.Interfaces.Services.IUserService userService { get; set; } = default!;
    [Inject]
    private Velranex.Core.Interfaces.Services.IBaseService baseService { get; set; } = default!;
    private List<EntityBase> items = new();

    private Type? itemType = null;
    /// <summary>
    /// GetProperty returns null when no property has the configured name. GetLabel then returns an
    /// empty string for that item.
    /// </summary>
    private PropertyInfo? labelProp = null;
    private PropertyInfo? valueProp = null;
    private bool isLoading = true;

    private string Label {
        get {
            return (localization.GetStringOrDefault(Component.Title, string.Empty));
        }
    }

    protected override async Task OnInitializedAsync() {
        // In Dropdown mode nothing is resolved or fetched: itemType stays null, items stays empty
        // and isLoading stays true.
        if (Component.DisplayType == SelectableComponentDisplayType.Dropdown) return;
        itemType = await GetItemType();
        if (itemType == null) return;
        labelProp = itemType.GetProperty(Component.ItemsLabelField);
        valueProp = itemType.GetProperty(Component.ItemsValueField);
        items = await GetRemoteData();
    }

    /// <summary>
    /// Copies a validity flag received from elsewhere into IsValid and passes it on through
    /// IsValidChanged.
    /// </summary>
    private async Task OnDropDownIsValidChanged(bool isValid) {
        IsValid = isValid;
        await IsValidChanged.InvokeAsync(IsValid);
    }

    private async Task<List<EntityBase>> GetRemoteData() {
        isLoading = true;
        List<EntityBase> result = new();
        // A source type that is neither Business nor User leaves the result as an empty list.
        switch (Component.ItemsSourceType) {
            case RemoteSourceType.Business:
                result = await GetBaseData();
                break;
            case RemoteSourceType.User:
                result = await GetUserData();
                break;
        }
        isLoading = false;
        return (result);
    }

    private async Task<List<EntityBase>> GetBaseData() {
        if (itemType == null) return (new List<EntityBase>());
        QueryObject query = new();
        // Asking for MAX_COUNT + 1 rows shows whether more exist. With MAX_COUNT 100, receiving
        // 101 means the list is cut back to 100 and the warning is set; receiving 100 or fewer
        // leaves both unchanged.
        query.AddLimit(MAX_COUNT + 1);
        if (!string.IsNullOrEmpty(Component.ItemsSourceQuery)) query.AddFilter(Component.ItemsSourceQuery);
        var data = await baseService.GetBase(itemType, query);
        if (data.Count() > MAX_COUNT) {
            data = data.SkipLast(1);
            tooManyElements = localization.GetString<Velranex.Core.Models.Language.CoreLanguageModel>(x => x.Components.RecursiveInputs.TooManyElements);
        }
        return (data.Cast<EntityBase>().ToList());
    }
    private async Task<List<EntityBase>> GetUserData() {
        if (itemType == null) return (new List<EntityBase>());
        QueryObject query = new();
        query.AddLimit(MAX_COUNT + 1);
        if (!string.IsNullOrEmpty(Component.ItemsSourceQuery)) query.AddFilter(Component.ItemsSourceQuery);
        var data = await userService.GetUserBaseData(query);
        if (data.Count() > MAX_COUNT) {
            data = data.SkipLast(1).ToList();
            tooManyElements = localization.GetString<Velranex.Core.Models.Language.CoreLanguageModel>(x => x.Components.RecursiveInputs.TooManyElements);
        }
        return (data.Cast<EntityBase>().ToList());
    }

    private async Task<Type?> GetItemType() {
        switch (Component.ItemsSourceType) {
            case RemoteSourceType.Business:
                // A Business source resolves its type from ItemsSourcePath. A User source always
                // uses UserBaseData, and any other value yields null, which makes
                // OnInitializedAsync stop before reflection.
                return (await baseService.GetBaseTypeByName(Component.ItemsSourcePath));
            case RemoteSourceType.User:
                return (typeof(UserBaseData));
            default:
                return (null);
        }
    }

    private string GetLabel(EntityBase? item) {
        if (item == null) return (string.Empty);
        // When a label template is set, it takes priority over labelProp, and the whole item is
        // passed in for interpolation.
        if (Component.ItemsLabelTemplate != null) return (localization.InterpolateText(Component.ItemsLabelTemplate, item));

        var value = labelProp?.GetValue(item);
        if (value == null) return (string.Empty);
        // Localized property values are translated. Any other value is shown through ToString.
        if (value is LocalizedString localized) return (localization.GetString(localized));
        return (value.ToString() ?? string.Empty);
    }

    private async Task ChangeValue(object? input) {
        // Validation runs before ValueChanged is raised.
        Component.Value = input;
        await ValidateControl();
        await ValueChanged.InvokeAsync(Component.Value);
    }
}
