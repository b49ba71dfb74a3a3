/*
 * Renders a schema label as two text lines, the localized title and then the description, each
 * falling back to an empty string by default. It has no state or events of its own.
 */
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.ViewLogic;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls;

public class LabelView : SchemaViewComponentBase<LabelComponent>
{
    [Inject] private ILocalizationService localization { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A label evaluated as hidden renders nothing, neither title nor description.
        if (!EvaluatedAsVisible)
        {
            return;
        }

        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(b => b.AddContent(2, localization.GetStringOrDefault(Component.Title, string.Empty))));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n    ");
        builder.OpenComponent<MudText>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(b => b.AddContent(6, localization.GetStringOrDefault(Component.Description, string.Empty))));
        builder.CloseComponent();
    }
}
