/*
 * Renders a schema file field that uploads one file as an attachment and then offers to download
 * or delete it by the stored attachment id. BuildRenderTree picks the buttons from three facts:
 * whether a form instance id cascades in, whether Component.Value already holds an id, and whether
 * the field is Disabled. UploadFile sends the picked file to the attachment service under that
 * form instance, stores the returned id in Component.Value, validates and raises ValueChanged, and
 * DeleteFile removes the attachment by that id and clears it. DownloadFileByAttachmentId streams
 * the file back to the browser through the JavaScript service.
 */
using System;
using System.Threading.Tasks;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.Attachment;
using Velranex.Core.Views.ViewLogic;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Velranex.Core.Interfaces.Services;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls;

public class FileInput : SchemaInputComponentBase<FileUploadComponent>
{
    /// <summary>
    /// Every download is saved under this fixed name, and only the extension comes from the
    /// attachment service: a returned "pdf" gives "Register_File_From_Server.pdf".
    /// </summary>
    private const string DEFAULT_FILE_NAME = "Register_File_From_Server";
    /// <summary>
    /// The hidden native input's id, unique to this field, so its upload button opens this field's
    /// input even when the form holds several file fields.
    /// </summary>
    private readonly string fileInputId = $"fileInput-{Guid.NewGuid():N}";
    /// <summary>
    /// Cascaded from an enclosing form, and uploads are filed under this instance. Without it the
    /// field shows only a no-file message and UploadFile returns at once.
    /// </summary>
    [CascadingParameter(Name = "FormInstanceId")] public int? FormInstanceId { get; set; }

    [Inject] private IJavaScriptService jsService { get; set; }
    [Inject] private PopupService popupService { get; set; }
    [Inject] private IAttachmentService attachmentService { get; set; }
    [Inject] private ILocalizationService localization { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A field evaluated as hidden renders nothing at all, not even its title.
        if (!EvaluatedAsVisible)
        {
            return;
        }

        // Sequence numbers are fixed per source position so Blazor's diff can match frames between
        // renders, so keep each one unique when adding elements.
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(b => b.AddContent(2, localization.GetStringOrDefault(Component.Title, string.Empty))));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n    ");
        builder.OpenComponent<MudText>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(b => b.AddContent(6, localization.GetStringOrDefault(Component.Description, string.Empty))));
        builder.CloseComponent();

        builder.OpenComponent<MudGrid>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(grid =>
        {
            // Three layouts follow. No form instance gives a message only, no stored id gives an
            // upload button unless disabled, and a stored id gives download plus delete unless
            // disabled. A disabled field with no file shows an empty grid.
            if (FormInstanceId.HasValue)
            {
                if (Component.Value == null)
                {
                    if (!Disabled)
                    {
                        grid.OpenComponent<MudItem>(9);
                        grid.AddAttribute(10, "Class", "d-flex");
                        grid.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<InputFile>(12);
                            item.AddAttribute(13, "id", fileInputId);
                            // The native input stays hidden and calls UploadFile when the user
                            // picks a file.
                            item.AddAttribute(14, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, UploadFile));
                            item.AddAttribute(15, "hidden", true);
                            item.CloseComponent();
                            item.AddMarkupContent(16, "\r\n\r\n                        ");
                            item.OpenComponent<MudButton>(17);
                            // Rendering the button as a label whose for attribute names the input
                            // id makes a click on it open the hidden input's file picker.
                            item.AddAttribute(18, "HtmlTag", "label");
                            item.AddAttribute(19, "Class", "my-1 mr-2");
                            item.AddAttribute(20, "Variant", Variant.Filled);
                            item.AddAttribute(21, "Color", Color.Info);
                            item.AddAttribute(22, "StartIcon", Icons.Material.Filled.CloudUpload);
                            item.AddAttribute(23, "for", fileInputId);
                            item.AddAttribute(24, "ChildContent", (RenderFragment)(b => b.AddContent(25, localization.GetString<CoreLanguageModel>(x => x.General.UploadFile))));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }
                else
                {
                    grid.OpenComponent<MudItem>(26);
                    grid.AddAttribute(27, "Class", "d-flex");
                    grid.AddAttribute(28, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudButton>(29);
                        item.AddAttribute(30, "HtmlTag", "label");
                        item.AddAttribute(31, "Class", "my-1 mr-2");
                        item.AddAttribute(32, "Variant", Variant.Filled);
                        item.AddAttribute(33, "Color", Color.Success);
                        item.AddAttribute(34, "StartIcon", Icons.Material.Filled.CloudDownload);
                        item.AddAttribute(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadFileByAttachmentId));
                        item.AddAttribute(36, "ChildContent", (RenderFragment)(b => b.AddContent(37, localization.GetString<CoreLanguageModel>(x => x.General.Download))));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    if (!Disabled)
                    {
                        grid.OpenComponent<MudItem>(38);
                        grid.AddAttribute(39, "Class", "d-flex");
                        grid.AddAttribute(40, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudButton>(41);
                            item.AddAttribute(42, "HtmlTag", "label");
                            item.AddAttribute(43, "Class", "my-1");
                            item.AddAttribute(44, "Variant", Variant.Filled);
                            item.AddAttribute(45, "Color", Color.Error);
                            item.AddAttribute(46, "StartIcon", Icons.Material.Filled.CloudOff);
                            item.AddAttribute(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteFile));
                            item.AddAttribute(48, "ChildContent", (RenderFragment)(b => b.AddContent(49, localization.GetString<CoreLanguageModel>(x => x.General.Delete))));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }
            }
            else
            {
                // Without a form instance nothing can be uploaded, so a localized message takes
                // the place of the buttons.
                grid.OpenComponent<MudItem>(50);
                grid.AddAttribute(51, "Class", "d-flex");
                grid.AddAttribute(52, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(53);
                    item.AddAttribute(54, "ChildContent", (RenderFragment)(b => b.AddContent(55, localization.GetString<CoreLanguageModel>(x => x.General.HasNotSelectedFile))));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private async Task DownloadFileByAttachmentId()
    {
        if (Component.Value != null)
        {
            // Value holds the attachment id stored by UploadFile, and Convert.ToInt32 turns it
            // back into the int the service takes.
            var fileId = Convert.ToInt32(Component.Value);
            var (stream, documentExtension) = await attachmentService.DownloadFile(fileId);
            // A null stream means the service returned no file, and the click then does nothing.
            if (stream != null)
            {
                await jsService.DownloadFile(stream, $"{DEFAULT_FILE_NAME}.{documentExtension}");
            }
        }
    }

    private async Task UploadFile(InputFileChangeEventArgs e)
    {
        // Matches the render check, because an upload needs the form instance id as its owner.
        if (FormInstanceId is not { } instanceId)
        {
            return;
        }

        // Reading is capped at 512000 bytes (500 KiB), and a larger file makes the read throw. The
        // stream is disposed when the method ends, after the upload has read it.
        await using var stream = e.File.OpenReadStream(maxAllowedSize: 512000);
        var contentType = e.File.ContentType;

        var (attachmentId, isOk)
            = await attachmentService.UploadFile(stream, contentType, AttachmentType.RegisterForm, instanceId);

        // The value changes only when the service returns both an id and success. Otherwise the
        // field stays empty and the upload button stays.
        if (attachmentId != null && isOk)
        {
            Component.Value = attachmentId;
            // Validation runs before ValueChanged so the control's state already reflects the new
            // id when the parent is told.
            await ValidateControl();
            await ValueChanged.InvokeAsync(attachmentId.Value);
        }
    }

    private async Task DeleteFile()
    {
        if (Component.Value == null)
        {
            return;
        }

        var fileId = Convert.ToInt32(Component.Value);
        var isOk = await attachmentService.DeleteFile(fileId);

        // On failure the id is kept, so the download and delete buttons remain.
        if (isOk)
        {
            Component.Value = null;
            await ValidateControl();
        }

        // The parent is notified either way: with null after a delete, or with the unchanged id
        // after a failed one.
        await ValueChanged.InvokeAsync(Component.Value);
    }
}
