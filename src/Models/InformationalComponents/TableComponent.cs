/*
 * A schema node without a Value that holds fixed localized cell texts, one inner list per row,
 * plus two header flags.
 */
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InformationalComponents
{
    public class TableComponent : SchemaComponentBase
    {
        /// <summary>
        /// One inner list per row.
        /// </summary>
        public List<List<LocalizedString>> CellValues { get; set; } = new();

        public bool ColumnHeader { get; set; }

        public bool RowHeader { get; set; }
    }
}
