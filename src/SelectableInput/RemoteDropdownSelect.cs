/*
 * Renders an autocomplete whose options are entities loaded either from a business type named by
 * ItemsSourcePath or from user data. OnInitializedAsync resolves the item type and reads the label
 * and value properties by reflection. It then either loads the whole list once or, for a
 * searchable component, installs Search so options are queried as the user types. Selected ids are
 * turned back into entities by LoadListById. ChangeValue and ChangeValues write the selection to
 * Component.Value, validate it and raise ValueChanged, each only in its own selection mode.
 */
using Velranex.Core.Views.Components.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Technical.Query;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.InputComponents;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components.Web;
using System.Reflection;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.RecursiveInput.Shared;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.RecursiveInput.Views.SelectableInput;

public class RemoteDropdownSelect : SchemaInputComponentBase<RemoteSelectableComponent>
{
	[Inject] private IUserService userService { get; set; } = default!;

	[Inject] private IBaseService baseService { get; set; } = default!;

	[Inject] private PopupService popupService { get; set; } = default!;

	[Inject] private ILocalizationService localization { get; set; } = default!;

	/// <summary>
	/// Holds the multi-select selection converted to the value property's type; null means nothing
	/// is selected.
	/// </summary>
	private IEnumerable<object>? selectedValues;
	/// <summary>
	/// These three are set in OnInitializedAsync and stay null when there is no source path or
	/// resolution fails, in which case GetRemoteList and LoadListById return empty lists.
	/// </summary>
	private Type? itemType;
	private PropertyInfo? labelProp;
	private PropertyInfo? valueProp;
	private IEnumerable<EntityBase>? items;
	/// <summary>
	/// Null when the component is not searchable, so the autocomplete uses the preloaded items
	/// instead.
	/// </summary>
	private Func<string, Task<IEnumerable<EntityBase>>>? searchFunc;
	/// <summary>
	/// Query paths matched with Contains against the typed text, built by SetSearchProperties.
	/// </summary>
	private List<string> searchProps = new();

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // A title longer than MAX_LABEL_LENGTH is shown as separate text above the field and the
        // field's own label is left empty, so the title appears in only one place.
        if (Label.Length > MAX_LABEL_LENGTH)
        {
            __builder.OpenComponent<MudText>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(2, Label);
            }));
            __builder.CloseComponent();
        }
        __builder.OpenComponent<Autocomplete<object, EntityBase>>(3);
        __builder.AddAttribute(4, "Variant", Variant.Outlined);
        __builder.AddAttribute(5, "Margin", Margin.Dense);
        __builder.AddAttribute(6, "Label", Label.Length <= MAX_LABEL_LENGTH ? Label : string.Empty);
        __builder.AddAttribute(7, "HelperText", localization.GetStringOrDefault(Component.Description, string.Empty));
        __builder.AddAttribute(8, "Error", ValidationError);
        __builder.AddAttribute(9, "ErrorText", ErrorText);
        __builder.AddAttribute(10, "Disabled", Disabled);
        __builder.AddAttribute(11, "SelectedValue", Component.Value);
        __builder.AddAttribute(12, "SelectedValueChanged", EventCallback.Factory.Create<object?>(this, ChangeValue));
        __builder.AddAttribute(13, "SelectedValues", selectedValues);
        __builder.AddAttribute(14, "SelectedValuesChanged", EventCallback.Factory.Create<List<object>?>(this, ChangeValues));
        __builder.AddAttribute(15, "SelectionMode", Component.MultiSelect ? VelranexSelectionMode.MultiSelection : VelranexSelectionMode.SingleSelection);
        // In searchable mode no static items are passed, so options come only from SearchFunc.
        __builder.AddAttribute(16, "Items", Component.Searchable ? null : items);
        __builder.AddAttribute(17, "SearchFunc", searchFunc);
        __builder.AddAttribute(18, "LoadListById", (Func<IEnumerable<object>, Task<IEnumerable<EntityBase>>>)LoadListById);
        __builder.AddAttribute(19, "Clearable", true);
        __builder.AddAttribute(20, "ValuePropertySelector", (Func<EntityBase, object?>)(e => valueProp!.GetValue(e)));
        __builder.AddAttribute(21, "ToStringFunc", (Func<EntityBase, string>)(e => GetLabel(e)));
        __builder.CloseComponent();
    }

    private string Label => localization.GetStringOrDefault(Component.Title, string.Empty);

	protected override async Task OnInitializedAsync()
	{
		// Without a source path every field stays null and no list is loaded.
		if (string.IsNullOrEmpty(Component.ItemsSourcePath))
		{
			return;
		}

		itemType = await GetItemType();

		if (itemType == null)
		{
			popupService.ShowToast<CoreLanguageModel>(ToastType.Error, x => x.FormBuilder.ErrorListLoad,
				localization.GetStringOrDefault(Component.Title, ""));
			return;
		}

		labelProp = itemType.GetProperty(Component.ItemsLabelField);
		valueProp = itemType.GetProperty(Component.ItemsValueField);

		// Both properties are needed: the value property supplies ids and the label property
		// supplies display text and search paths.
		if (valueProp == null || labelProp == null)
		{
			popupService.ShowToast<CoreLanguageModel>(ToastType.Error, x => x.FormBuilder.ErrorListLoad,
				localization.GetStringOrDefault(Component.Title, ""));
			return;
		}

		if (!Component.Searchable)
		{
			items = await GetRemoteList(null);
			searchFunc = null;
		}
		else
		{
			items = null;
			SetSearchProperties();
			searchFunc = Search;
		}

		if (Component.MultiSelect)
		{
			// Stored values can have a different runtime type than the value property, for example
			// a long 5 where the property is int; Convert.ChangeType turns each one into 5 as an
			// int so it compares equal to ValuePropertySelector results.
			selectedValues = Component.Value as IEnumerable<object>;
			selectedValues = selectedValues?.Select(x => Convert.ChangeType(x, valueProp.PropertyType));
		}

		await base.OnInitializedAsync();
	}

	private async Task<Type?> GetItemType()
	{
		switch (Component.ItemsSourceType)
		{
			case RemoteSourceType.Business:
				// ItemsSourcePath is known to be non-empty here because OnInitializedAsync returns
				// earlier otherwise.
				return await baseService.GetBaseTypeByName(Component.ItemsSourcePath!);
			case RemoteSourceType.User:
				return typeof(UserBaseData);
			default:
				return null;
		}
	}

	private async Task<IEnumerable<EntityBase>> LoadListById(IEnumerable<object> idValues)
	{
		if (valueProp == null)
		{
			return new List<EntityBase>();
		}

		// Fetches only the entities whose value field is one of the given ids, using an In filter.
		var queryObject = new QueryObject();
		queryObject.AddFilter(Component.ItemsValueField!, idValues, FilterType.In);

		return await GetRemoteList(queryObject);
	}

	private async Task<IEnumerable<EntityBase>> Search(string value)
	{
		// A search returns at most 10 entities; ItemsSourceQuery is added as a fixed filter, and
		// the typed text is matched with Contains on every search path.
		var queryObject = new QueryObject()
			.AddLimit(10);
		if (!string.IsNullOrEmpty(Component.ItemsSourceQuery))
		{
			queryObject.AddFilter(Component.ItemsSourceQuery);
		}
		if (value != null && searchProps.Any())
		{
			queryObject.AddMultiFilter(searchProps.ToDictionary(x => x, _ => FilterType.Contains), value);
		}

		return await GetRemoteList(queryObject);
	}

	private void SetSearchProperties()
	{
		// Without configured search properties the label field is searched.
		var usedProperties = Component.ItemsSearchProperties?.Any() == true
			? Component.ItemsSearchProperties
			: new List<string> { Component.ItemsLabelField! };

		searchProps = new List<string>();

		if (Component.ItemsSourceType == RemoteSourceType.Business)
		{
			foreach (var searchProp in usedProperties)
			{
				// With no label property nothing is added, leaving searchProps empty so Search
				// filters only by ItemsSourceQuery.
				if (labelProp == null)
				{
					continue;
				}

				// The check is made on the label property's type for every search path, so with a
				// LocalizedString label each path gets the chosen language appended, for example
				// Name becomes Name.<language>.
				if (labelProp.PropertyType.Name == nameof(LocalizedString))
				{
					searchProps.Add($"{searchProp}.{localization.ChoseLanguage()}");
				}
				else
				{
					searchProps.Add(searchProp);
				}
			}
		}
		else if (Component.ItemsSourceType == RemoteSourceType.User)
		{
			foreach (var searchProp in usedProperties)
			{
				// User property names are translated to query parameters, and names without a
				// mapping are dropped.
				var queryParameter = UserBaseData.GetQueryParameterForPropertyName(searchProp);
				if (queryParameter != null)
				{
					searchProps.Add(queryParameter);
				}
			}
		}
	}

	private async Task<IEnumerable<EntityBase>> GetRemoteList(QueryObject? queryObject)
	{
		if (itemType == null)
		{
			return new List<EntityBase>();
		}

		switch (Component.ItemsSourceType)
		{
			case RemoteSourceType.Business:
				// Both services' results are cast to EntityBase so the autocomplete sees one item
				// type.
				return (await baseService.GetBase(itemType, queryObject)).Cast<EntityBase>();
			case RemoteSourceType.User:
				return (await userService.GetUserBaseData(queryObject)).Cast<EntityBase>();
			default:
				return new List<EntityBase>();
		}
	}

	private string GetLabel(EntityBase item)
	{
		if (item == null)
		{
			return string.Empty;
		}

		// A label template takes precedence over the label property and is filled from the item's
		// values.
		if (Component.ItemsLabelTemplate != null)
		{
			return localization.InterpolateText(Component.ItemsLabelTemplate, item);
		}

		var value = labelProp?.GetValue(item);
		if (value == null)
		{
			return string.Empty;
		}

		// LocalizedString labels are resolved to the current language rather than shown through
		// ToString.
		if (value is LocalizedString localizedString)
		{
			return localization.GetString(localizedString);
		}

		return value.ToString() ?? string.Empty;
	}

	private async Task ChangeValue(object? input)
	{
		// In multi-select mode the single-value callback is ignored, so only ChangeValues writes
		// Component.Value.
		if (Component.MultiSelect)
		{
			return;
		}

		Component.Value = input;
		await ValidateControl();
		await ValueChanged.InvokeAsync(Component.Value);
	}

	private async Task ChangeValues(IEnumerable<object>? input)
	{
		if (!Component.MultiSelect)
		{
			return;
		}

		// An empty selection is stored as null, so "nothing selected" has a single form in
		// Component.Value.
		selectedValues = input == null || !input.Any() ? null : input;
		Component.Value = selectedValues;
		await ValidateControl();
		await ValueChanged.InvokeAsync(Component.Value);
	}
}
