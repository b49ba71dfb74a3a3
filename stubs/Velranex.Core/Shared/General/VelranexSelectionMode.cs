// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.

namespace Velranex.Core.Shared.General
{
    public enum VelranexSelectionMode
    {
        SingleSelection,
        MultiSelection
    }
}
