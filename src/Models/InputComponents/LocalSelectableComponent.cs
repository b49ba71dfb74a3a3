using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Helpers;
using Velranex.RecursiveInput.Shared;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    /// <summary>
    /// A choice list whose items are part of the schema. Value is one item value, or a list of
    /// them with MultiSelect.
    /// </summary>
    public class LocalSelectableComponent : InputComponentBase, IOrientableInput
    {
        public IOrientableInput.OrientationType Orientation { get; set; }

        public SelectableComponentDisplayType DisplayType { get; set; }

        public bool MultiSelect { get; set; }

        public bool Searchable { get; set; }

        public List<SelectableItem> Items { get; set; } = new();
    }
}
