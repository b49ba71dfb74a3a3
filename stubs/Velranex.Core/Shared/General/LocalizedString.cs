// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.

namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// A text in several languages, keyed by two-letter language code.
    /// </summary>
    public class LocalizedString : Dictionary<string, string>
    {
    }
}
