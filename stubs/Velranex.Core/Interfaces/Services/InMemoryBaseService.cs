// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The back end's business entities, held in memory: it answers with the entities given to
    /// Add, of any EntityBase type.
    /// </summary>
    public class InMemoryBaseService : IBaseService
    {
        private readonly List<EntityBase> entities = new();

        public void Add(params EntityBase[] items) => entities.AddRange(items);

        public Task<Type?> GetBaseTypeByName(string name)
        {
            return Task.FromResult(entities.Select(e => e.GetType()).FirstOrDefault(t => t.Name == name || t.FullName == name));
        }

        public Task<IEnumerable<object>> GetBase(Type type, QueryObject? query)
        {
            var rows = entities.Where(type.IsInstanceOfType);
            return Task.FromResult<IEnumerable<object>>((query?.Apply(rows) ?? rows).ToList());
        }
    }
}
