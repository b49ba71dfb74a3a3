using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Shared;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    /// <summary>
    /// A choice list whose items come from the back end: ItemsSourcePath names the entity type,
    /// ItemsSourceQuery filters it, and the label and value fields name the item properties shown
    /// and stored.
    /// </summary>
    public class RemoteSelectableComponent : InputComponentBase, IOrientableInput
    {
        public IOrientableInput.OrientationType Orientation { get; set; }

        public SelectableComponentDisplayType DisplayType { get; set; }

        public bool MultiSelect { get; set; }

        public bool Searchable { get; set; }

        public RemoteSourceType ItemsSourceType { get; set; }

        public string? ItemsSourcePath { get; set; }

        public string? ItemsSourceQuery { get; set; }

        public string? ItemsLabelField { get; set; }

        public string? ItemsValueField { get; set; }

        public string? ItemsLabelTemplate { get; set; }

        public List<string>? ItemsSearchProperties { get; set; }
    }
}
