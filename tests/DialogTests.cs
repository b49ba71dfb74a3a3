/*
 * Shows SchemaDialog through MudBlazor's dialog service, checks that a button inside it reports
 * back to the caller, and checks that the module registration adds its descriptor and an
 * AutoMapper mapper.
 */
using AutoMapper;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Velranex.Core.Views.Helpers;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Views.Controls;
using Velranex.RecursiveInput.Views.Helpers;
using static Velranex.RecursiveInput.Models.InputComponents.ButtonInputComponent;

namespace Velranex.RecursiveInput.Views.Tests;

public class DialogTests : FormTestBase
{
    [Fact]
    public async Task ButtonInADialogCallsBackWithTheDialogSchemaAndFunction()
    {
        (MudDialogInstance Dialog, SchemaComponentBase Schema, ButtonFunction Function)? call = null;
        var schema = new ContainerComponent { Components = [new ButtonInputComponent { Title = Text("Cancel"), Function = ButtonFunction.Cancel }] };
        // The dialog provider must be rendered before ShowAsync so the dialog has somewhere to
        // appear.
        var provider = Render<MudDialogProvider>();
        // Dialog parameters are matched to properties by name. The callback records the dialog
        // instance, schema and button function it receives.
        var parameters = new DialogParameters
        {
            { nameof(SchemaDialog.Value), schema },
            { nameof(SchemaDialog.Title), "Edit" },
            { nameof(SchemaDialog.OnEventCallback), (SchemaDialog.OnClickDelegate)((d, s, f) => call = (d, s, f)) }
        };

        // Runs ShowAsync on the renderer's dispatcher, as component state changes require.
        await provider.InvokeAsync(() => Services.GetRequiredService<IDialogService>().ShowAsync<SchemaDialog>("Edit", parameters));
        provider.Find(".mud-dialog button").Click();

        Assert.Contains("Edit", provider.Find(".mud-dialog-title").TextContent);
        Assert.NotNull(call?.Dialog);
        // The callback gets the very schema object passed in, not a copy.
        Assert.Same(schema, call?.Schema);
        Assert.Equal(ButtonFunction.Cancel, call?.Function);
    }

    [Fact]
    public void ModuleRegistersItsDescriptorAndAutoMapper()
    {
        // Registers the module on a bare collection; the using statement disposes the provider
        // after the test.
        using var services = new ServiceCollection().AddFendaRaRecursiveInput().BuildServiceProvider();

        Assert.Equal("Recursive Input", services.GetRequiredService<VelranexModuleDescriptor>().Name);
        Assert.NotNull(services.GetRequiredService<IMapper>());
    }
}
