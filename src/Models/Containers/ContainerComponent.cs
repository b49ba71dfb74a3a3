/*
 * A schema node holding child nodes; form data lists the children's values at the container's own
 * level, ignoring its VariableName.
 */
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Shared;

namespace Velranex.RecursiveInput.Models.Containers
{
    public class ContainerComponent : SchemaComponentBase
    {
        public ContainerDisplayType DisplayType { get; set; }

        public List<SchemaComponentBase> Components { get; set; } = new();

        public int? ColumnCount { get; set; }
    }
}
