using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velranex.RecursiveInput.Views.SelectableInput;

/// <summary>
/// Shared parameters for selectable inputs. Value is object: a List&lt;object&gt; of item values
/// for the checkbox list, a single item value for the list box.
/// </summary>
public class SelectableInputComponentBase<T> : ClinSysComponentBase
{
    /// <summary>
    /// Название списка
    /// </summary>
    [Parameter]
    public String Title { get; set; }

    /// <summary>
    /// Сообщение об ошибке для документации
    /// </summary>
    [Parameter]
    public string ErrorText { get; set; }

    /// <summary>
    /// Drives the red border on the paper; an empty string counts as no error.
    /// </summary>
    protected bool Error => !string.IsNullOrEmpty(ErrorText);

    /// <summary>
    /// Селектор элементов в коллекции
    /// </summary>
    [Parameter, EditorRequired]
    public Func<T, string> ItemsLabelSelector { get; set; }

    /// <summary>
    /// Селектор элементов в коллекции
    /// </summary>
    [Parameter, EditorRequired]
    public Func<T, object> ItemsValueSelector { get; set; }

    /// <summary>
    /// Доступность выбора
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Готовность значений в списке
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Выбранное значения
    /// </summary>
    [Parameter]
    public object Value { get; set; }

    /// <summary>
    /// Изменение выбранного значения
    /// </summary>
    [Parameter]
    public EventCallback<object> ValueChanged { get; set; }

    /// <summary>
    /// Список объектов
    /// </summary>
    [Parameter, EditorRequired]
    public List<T> Items { get; set; } = new List<T>();

    /// <summary>
    /// Правила активности объектов
    /// </summary>
    [Parameter]
    public Func<T, bool> ItemDisabledSelector { get; set; } = p => false;

    /// <summary>
    /// Правила видимости объектов
    /// </summary>
    [Parameter]
    public Func<T, bool> ItemVisibleSelector { get; set; } = p => true;

    /// <summary>
    /// Получение объекта по значению
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    protected T GetItemByValue(object value) => Items.SingleOrDefault(i => ItemsValueSelector(i).Equals(value));
}
