// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.

namespace Velranex.Core.Models.General.BaseClasses
{
    public class EntityBase
    {
        public int Id { get; set; }
    }
}
