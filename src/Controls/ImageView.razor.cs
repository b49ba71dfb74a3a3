/*
 * Shows a schema image stored as an attachment: its title and description, then an image element
 * filled in through JavaScript. OnParametersSetAsync downloads the image only when SourcePath
 * changes, keeping the stream and MIME type in fields and using ShouldRender to skip rerenders for
 * an unchanged path. After each render, SetImage hands the stream to the JavaScript service, which
 * finds the image element by its generated id, so the element must already be in the DOM.
 */
using System.IO;
using System.Threading.Tasks;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.ViewLogic;
using MudBlazor;
using System;

namespace Velranex.RecursiveInput.Views.Controls;

public class ImageView : SchemaViewComponentBase<ImageComponent>
{
    /// <summary>
    /// Stream.Null has length 0 and marks "no image". Both the render and SetImage test the length
    /// before using the stream.
    /// </summary>
    private Stream imageStream = Stream.Null;
    private string imageMimeType;
    private string previousSourcePath;
    /// <summary>
    /// OnParametersSetAsync sets this false when the path is unchanged, and skipping the render
    /// also skips the after-render JavaScript call.
    /// </summary>
    private bool shouldRender = true;

    private readonly string imageElementId = $"register-image-view_{Guid.NewGuid():N}";

    [Inject] private IJavaScriptService jsService { get; set; }
    [Inject] private PopupService popupService { get; set; }
    [Inject] private IAttachmentService attachmentService { get; set; }
    [Inject] private ILocalizationService localization { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!EvaluatedAsVisible)
        {
            return;
        }

        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Class", "d-block");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(b => b.AddContent(3, localization.GetStringOrDefault(Component.Title, string.Empty))));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n    ");
        builder.OpenComponent<MudText>(5);
        builder.AddAttribute(6, "Class", "d-block");
        builder.AddAttribute(7, "Typo", Typo.button);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(b => b.AddContent(9, localization.GetStringOrDefault(Component.Description, string.Empty))));
        builder.CloseComponent();

        // Uses the same test as SetImage, so the JavaScript call only targets an element that was
        // rendered.
        if (imageStream.Length > 0 && !string.IsNullOrEmpty(imageMimeType))
        {
            builder.OpenComponent<MudImage>(10);
            builder.AddAttribute(11, "Class", "rounded-lg d-block");
            builder.AddAttribute(12, "Fluid", true);
            builder.AddAttribute(13, "id", imageElementId);
            builder.CloseComponent();
        }
    }

    protected override bool ShouldRender() => shouldRender;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        await SetImage();
    }

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        // Only the Url source type is handled, and for it SourcePath is parsed as an attachment
        // id. Other types leave all state, including shouldRender, as it was.
        if (Component.SourceType == ImageComponent.ImageSourceType.Url)
        {
            if (!string.IsNullOrEmpty(Component.SourcePath))
            {
                if (Component.SourcePath != previousSourcePath)
                {
                    previousSourcePath = Component.SourcePath;
                    await DownloadImageFromAttachment();
                    shouldRender = true;
                }
                else
                {
                    shouldRender = false;
                }
            }
            else if (string.IsNullOrEmpty(Component.SourcePath) && previousSourcePath != null)
            {
                imageStream = Stream.Null;
                imageMimeType = null;
                previousSourcePath = null;
                shouldRender = true;
            }
        }
    }

    private async Task DownloadImageFromAttachment()
    {
        var (imageStream, imageMimeType) = await attachmentService.DownloadFile(int.Parse(Component.SourcePath));
        // If the download yields nothing, the previous image and MIME type are kept.
        if (imageStream != null && imageMimeType != null)
        {
            this.imageStream = imageStream;
            this.imageMimeType = imageMimeType;
        }
    }

    private async Task SetImage()
    {
        if (imageStream.Length > 0 && !string.IsNullOrEmpty(imageMimeType))
        {
            await jsService.SetImageFromStream(imageElementId, imageStream, imageMimeType);
        }
    }
}
