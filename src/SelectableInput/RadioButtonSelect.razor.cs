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
    /// A preset value that rules now disable or hide is cleared, so the group never shows an
    /// unselectable option as chosen.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        if (this.Value is not null)
        {
            var selectedItem = this.GetItemByValue(this.Value);
            if (ItemDisabledSelector(selectedItem) || ItemVisibleSelector(selectedItem) is false)
                this.Value = null;
        }
    }

    private void ChangedOption(object? value)
    {
        this.Value = value;
        // This is not awaited, so the parent may still be handling the change when this method
        // returns.
        ValueChanged.InvokeAsync(Value);
    }
}
