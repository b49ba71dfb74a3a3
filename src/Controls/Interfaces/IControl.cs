/*
 * Contract for a control that can be told to refresh its state.
 */
namespace Velranex.RecursiveInput.Views.Controls.Interfaces
{
    internal interface IControl
    {
        Task ControlStateChanged();
    }
}
