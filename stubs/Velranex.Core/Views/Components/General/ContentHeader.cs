// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.General
{
    public class ContentHeader : ComponentBase
    {
        [Parameter]
        public string HeaderText { get; set; } = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h4);
            builder.AddAttribute(2, "Align", Align.Center);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, HeaderText)));
            builder.CloseComponent();
        }
    }
}
