/*
 * Shared bUnit context for the form tests: it registers MudBlazor and the framework services, with
 * in-memory backends that tests seed through the protected properties. Its IAsyncLifetime disposal
 * routes xUnit's cleanup to the context's asynchronous disposal.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.RecursiveInput.Views.Tests;

/// <summary>
/// Registers what a host registers: MudBlazor and the framework's services; rules run for real.
/// </summary>
public abstract class FormTestBase : BunitContext, IAsyncLifetime
{
    protected FormTestBase()
    {
        // In loose mode, JavaScript calls nobody set up return defaults instead of throwing, and
        // tests can still inspect them through JSInterop.Invocations.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddMudServices();
        Services.AddScoped<ILocalizationService, LocalizationService>();
        Services.AddScoped<IJavaScriptService, JavaScriptService>();
        Services.AddScoped<PopupService>();
        // Property initializers run before the constructor body, so these are already created
        // here. The services registered are the same instances tests seed later.
        Services.AddSingleton<IBaseService>(BaseService);
        Services.AddSingleton<IUserService>(UserService);
        Services.AddSingleton<IAttachmentService>(AttachmentService);
    }

    protected InMemoryBaseService BaseService { get; } = new();

    protected InMemoryUserService UserService { get; } = new();

    protected InMemoryAttachmentService AttachmentService { get; } = new();

    public Task InitializeAsync() => Task.CompletedTask;

    /// <summary>
    /// MudBlazor's services can only be disposed asynchronously.
    /// </summary>
    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    /// <summary>
    /// Builds a localized text with only an en entry.
    /// </summary>
    protected static LocalizedString Text(string english) => new() { ["en"] = english };
}
