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
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddMudServices();
        Services.AddScoped<ILocalizationService, LocalizationService>();
        Services.AddScoped<IJavaScriptService, JavaScriptService>();
        Services.AddScoped<PopupService>();
    }

    // xunit 2 disposes test classes only synchronously; MudBlazor's pickers and fields hold services
    // that can only be disposed asynchronously.
    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    Task IAsyncLifetime.DisposeAsync() => base.DisposeAsync().AsTask();

    protected static LocalizedString Text(string english) => new() { ["en"] = english };
}
