// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;

namespace Velranex.Core.Interfaces.Services
{
    public interface IUserService
    {
        Task<List<UserBaseData>> GetUserBaseData(QueryObject? query);
    }
}
