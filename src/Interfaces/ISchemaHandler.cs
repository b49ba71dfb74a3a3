/*
 * Storage contract for schema definitions. It covers save, save-as, listing entries as id and name
 * pairs, loading by id and deleting by id.
 */
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Views.Interfaces
{
    public interface ISchemaHandler
    {
        Task<bool> Save(SchemaComponentBase schema);

        Task<bool> SaveAs(SchemaComponentBase schema);

        Task<List<(int entryId, string name)>> GetSchemaList();

        Task<SchemaComponentBase> LoadSchema(int entryId);

        Task<SchemaComponentBase> Delete(int entryId);
    }
}
