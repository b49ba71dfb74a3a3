// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.Base
{
    /// <summary>
    /// Base of the framework's components; Blazor calls Dispose when one leaves the page.
    /// </summary>
    public class ClinSysComponentBase : ComponentBase, IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
