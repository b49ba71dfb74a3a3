// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The back end's users, held in memory: it answers with the users given to Add.
    /// </summary>
    public class InMemoryUserService : IUserService
    {
        private readonly List<UserBaseData> users = new();

        public void Add(params UserBaseData[] items) => users.AddRange(items);

        public Task<List<UserBaseData>> GetUserBaseData(QueryObject? query)
        {
            return Task.FromResult((query?.Apply(users) ?? users).ToList());
        }
    }
}
