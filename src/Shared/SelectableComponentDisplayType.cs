/*
 * How the local and remote choice lists are drawn.
 */
namespace Velranex.RecursiveInput.Shared
{
    public enum SelectableComponentDisplayType
    {
        Dropdown,
        ListBox,
        RadioButton
    }
}
