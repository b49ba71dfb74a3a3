using MudBlazor.Services;
using RecursiveInputExample.Components;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.Attachment;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.ViewLogic;
using Velranex.RecursiveInput.Views.Helpers;

var builder = WebApplication.CreateBuilder(args);
// Serves MudBlazor's and Velranex.Core's _content files from the build in any environment, not
// only in Development.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddMudServices();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

// The framework's services, and an in-memory back end holding the example data.
builder.Services.AddScoped<ILocalizationService, LocalizationService>();
builder.Services.AddScoped<IJavaScriptService, JavaScriptService>();
builder.Services.AddScoped<PopupService>();

var entities = new InMemoryBaseService();
entities.Add(new Fruit { Id = 1, Name = new() { ["en"] = "Apple" } },
    new Fruit { Id = 2, Name = new() { ["en"] = "Banana" } },
    new Fruit { Id = 3, Name = new() { ["en"] = "Cherry" } });
builder.Services.AddSingleton<IBaseService>(entities);

var users = new InMemoryUserService();
users.Add(new UserBaseData { Id = 1, Name = "Ada Lovelace", Email = "ada@example.org" },
    new UserBaseData { Id = 2, Name = "Alan Turing", Email = "alan@example.org" },
    new UserBaseData { Id = 3, Name = "Grace Hopper", Email = "grace@example.org" });
builder.Services.AddSingleton<IUserService>(users);

// The placeholder picture shown by the form's image view; its attachment id goes into the schema.
var attachments = new InMemoryAttachmentService();
using (var picture = File.OpenRead(Path.Combine(builder.Environment.ContentRootPath, "placeholder.png")))
{
    Home.PictureId = (await attachments.UploadFile(picture, "image/png", AttachmentType.RegisterForm, 1)).attachmentId;
}
builder.Services.AddSingleton<IAttachmentService>(attachments);

builder.Services.AddFendaRaRecursiveInput();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();

/// <summary>
/// The example's entity type, listed by the remote list box.
/// </summary>
public class Fruit : EntityBase
{
    public LocalizedString Name { get; set; } = new();
}
