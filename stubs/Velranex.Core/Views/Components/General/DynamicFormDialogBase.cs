// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Microsoft.AspNetCore.Components;
using Velranex.Core.Views.Components.Base;

namespace Velranex.Core.Views.Components.General
{
    /// <summary>
    /// Base of a dialog that shows a form and hands its events to the caller's OnEventCallback.
    /// </summary>
    public class DynamicFormDialogBase<TCallback> : ClinSysComponentBase
    {
        [Parameter]
        public string? Title { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; }

        [Parameter]
        public TCallback? OnEventCallback { get; set; }
    }
}
