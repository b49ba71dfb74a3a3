/*
 * Keeps a repeating group of schema inputs, with each entry in the component's collector a clone
 * of its template components. Entries are created on initialisation to meet a minimum, or a single
 * entry in read-only mode. Later entries are added or removed one at a time or all at once, and
 * each change raises a callback so the parent can react.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.Helpers;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls;

public partial class MultiContainer : SchemaViewComponentBase<MultiContainerComponent>
{
    private const string AddElementIcon = Icons.Material.Filled.LibraryAdd;
    private const string DeleteAllIcon = Icons.Material.Filled.DeleteSweep;
    private const string DeleteSingleIcon = Icons.Material.Filled.Delete;
    private const string AddFirstElementIcon = Icons.Material.Filled.Add;

    [Inject]
    private ILocalizationService localization { get; set; } = default!;
    [Parameter]
    public Dictionary<string, object>? InstanceData { get; set; }
    [Parameter]
    public EventCallback ContainerElementsAdded { get; set; }
    [Parameter]
    public EventCallback ContainerElementsDeleted { get; set; }
    /// <summary>
    /// Mirrors the collector's size and is kept in step by every add and delete path.
    /// </summary>
    private int elementCount;

    protected override async Task OnInitializedAsync()
    {
        elementCount = Component.ComponentsCollector.Count;
        // Read-only with no entries adds just one entry, even when a minimum is set; for example,
        // an editable empty group with MinCount 3 gets three clones instead.
        if (ReadOnly && elementCount == 0)
        {
            await AddNewElementToValue();
        }
        else if (Component.MinCount is not null && Component.MinCount > 0 && elementCount == 0)
        {
            for (int index = 0; index < Component.MinCount; index++)
            {
                await AddNewElementToValue();
            }
        }
        base.OnInitialized();
    }

    private async Task AddNewElementToValue()
    {
        elementCount++;
        // Cloning gives each entry its own component instances instead of sharing the template; a
        // null clone falls back to an empty entry.
        var newElement = ObjectHelper.Clone(Component.Components);
        if (newElement != null)
        {
            Component.ComponentsCollector.Add(newElement);
        }
        else
        {
            Component.ComponentsCollector.Add(new());
        }
        await ContainerElementsAdded.InvokeAsync();
    }

    private async Task DeleteElement(int index)
    {
        elementCount--;
        Component.ComponentsCollector.RemoveAt(index);
        // Yields first so the removed group renders away and its controls unregister; otherwise
        // they would still count towards the form's validity when the others are refreshed.
        await Task.Yield();
        await ContainerElementsDeleted.InvokeAsync();
    }

    private async Task CloseTabCallback(MudTabPanel panel)
    {
        // The tab ID's text before its first hyphen is the entry index, so an ID such as "2-x"
        // deletes entry 2.
        int index = int.Parse(((string)panel.ID!).Split("-")[0]!);
        await DeleteElement(index);
    }

    private async Task DeleteAllElement()
    {
        elementCount = 0;
        Component.ComponentsCollector = new();
        await Task.Yield();
        await ContainerElementsDeleted.InvokeAsync();
    }
    private int GetCellWidth(int? columnCount)
    {
        // Widths use a 12-unit grid: a column count of 1 to 12 divides it with integer division,
        // so 5 columns give 2, and any other value keeps the full width of 12.
        int width = 12;
        if (columnCount is not null && columnCount > 0 && columnCount < 13)
        {
            width = width / (int)columnCount;
        }
        return width;
    }


}
