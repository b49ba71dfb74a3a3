using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.RecursiveInput.Models.AbstractBases;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.SelectableInput;

public partial class RadioButtonSelect<T> : SelectableInputComponentBase<T>
{
    [Inject] private ILocalizationService localization { get; set; } = null!;
    private string cssDefaultClass = "overflow-auto";
    private string cssErrorClass = "overflow-auto border-solid border-1 mud-border-error";



    [Parameter] public bool Horizontal { get; set; }


    /// <summary>
    /// A preset value that rules now disable or hide is cleared, and the parent is told, so the
    /// group never shows or keeps an unselectable option as chosen. A value not among the items,
    /// for example while they load, is kept.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        if (this.Value is not null)
        {
            var selectedItem = this.GetItemByValue(this.Value);
            if (selectedItem is not null && (ItemDisabledSelector(selectedItem) || ItemVisibleSelector(selectedItem) is false))
            {
                this.Value = null;
                ValueChanged.InvokeAsync(Value);
            }
        }
    }

    private async Task ChangedOption(object? value)
    {
        this.Value = value;
        // Awaited, so an exception from the parent's handler reaches the caller.
        await ValueChanged.InvokeAsync(Value);
    }
}
