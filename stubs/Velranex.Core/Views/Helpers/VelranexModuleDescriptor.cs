// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.

namespace Velranex.Core.Views.Helpers
{
    public class VelranexModuleDescriptor
    {
        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int PatchVersion { get; set; }
    }
}
