// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The back end's business entities.
    /// </summary>
    public interface IBaseService
    {
        /// <summary>
        /// The entity type with this name, or null.
        /// </summary>
        Task<Type?> GetBaseTypeByName(string name);

        Task<IEnumerable<object>> GetBase(Type type, QueryObject? query);
    }
}
