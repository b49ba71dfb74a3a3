/*
 * Exercises form fields that read from the in-memory services that FormTestBase registers:
 * selection lists filled from stored entities by a query, the warning shown past one hundred
 * items, a searchable multi-select user dropdown, a file field going through upload, download and
 * delete, and an image view filled from a stored attachment. Each test seeds a service before
 * rendering a SchemaContainer. Where items or values may appear only after the first render, the
 * test checks them inside WaitForAssertion, which retries until the check passes.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.Attachment;
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Controls;

namespace Velranex.RecursiveInput.Views.Tests;

/// <summary>
/// Entity the selection tests list; its localized Name is the shown label, its inherited Id is the
/// stored value, and Color is what the list's query filters on.
/// </summary>
public class Fruit : EntityBase
{
    public LocalizedString Name { get; set; } = new();

    public string Color { get; set; } = string.Empty;
}

public class BackEndTests : FormTestBase
{
    /// <summary>
    /// Builds a business-sourced selectable field over Fruit with the query color=red. With the
    /// first test's seed, that leaves Apple (Id 1) and Cherry (Id 3), which is why each display
    /// form is expected to show two entries.
    /// </summary>
    private static RemoteSelectableComponent FruitList(SelectableComponentDisplayType displayType, bool multiSelect = false) => new()
    {
        DisplayType = displayType,
        MultiSelect = multiSelect,
        ItemsSourceType = RemoteSourceType.Business,
        ItemsSourcePath = nameof(Fruit),
        ItemsSourceQuery = "color=red",
        ItemsLabelField = nameof(Fruit.Name),
        ItemsValueField = nameof(Fruit.Id)
    };

    private IRenderedComponent<SchemaContainer> RenderForm(SchemaComponentBase schema) =>
        Render<SchemaContainer>(p => p.Add(x => x.Schema, schema));

    [Fact]
    public void RemoteListBoxRadioAndCheckboxesFillFromHeldEntities()
    {
        // Two of the three fruits are red; the yellow one must never reach the screen.
        BaseService.Add(
            new Fruit { Id = 1, Name = Text("Apple"), Color = "red" },
            new Fruit { Id = 2, Name = Text("Banana"), Color = "yellow" },
            new Fruit { Id = 3, Name = Text("Cherry"), Color = "red" });
        // Kept in a variable so its Value can be read after the click.
        var radio = FruitList(SelectableComponentDisplayType.RadioButton);
        var schema = new ContainerComponent
        {
            Components = [FruitList(SelectableComponentDisplayType.ListBox), radio, FruitList(SelectableComponentDisplayType.ListBox, true)]
        };

        var cut = RenderForm(schema);

        // Only the single-select list box yields .mud-list-item elements; the multi-select list
        // box is expected to show its two entries as the two checkboxes checked on the next lines.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".mud-list-item").Count));
        Assert.Equal(2, cut.FindAll(".mud-radio").Count);
        Assert.Equal(2, cut.FindAll(".mud-checkbox").Count);
        // Counting only leaf elements whose whole text is Apple skips wrapper elements around the
        // label, so the count is one per field: three.
        Assert.Equal(3, cut.FindAll("*").Count(e => e.Children.Length == 0 && e.TextContent == "Apple"));
        Assert.DoesNotContain("Banana", cut.Markup);

        // The radios follow the stored order Apple, Cherry, so index 1 is Cherry and the field
        // should store its Id, 3.
        cut.FindAll(".mud-radio input")[1].Click();

        Assert.Equal(3, radio.Value);
    }

    [Fact]
    public void RemoteListShowsTheTooManyWarningPastOneHundredItems()
    {
        // One hundred and one red fruits, one more than the list is expected to show.
        BaseService.Add(Enumerable.Range(1, 101).Select(i => new Fruit { Id = i, Name = Text($"Fruit {i}"), Color = "red" }).ToArray());

        var cut = RenderForm(FruitList(SelectableComponentDisplayType.ListBox));

        cut.WaitForAssertion(() => Assert.Equal(100, cut.FindAll(".mud-list-item").Count));
        Assert.Contains(new CoreLanguageModel().Components.RecursiveInputs.TooManyElements, cut.Markup);
    }

    [Fact]
    public void RemoteUserDropdownSearchesByTypedTextAndTakesSeveralValues()
    {
        // Users for the dropdown; the test's search terms each match exactly one of them.
        UserService.Add(
            new UserBaseData { Id = 1, Name = "Ada Lovelace", Email = "ada@example.org" },
            new UserBaseData { Id = 2, Name = "Alan Turing", Email = "alan@example.org" },
            new UserBaseData { Id = 3, Name = "Grace Hopper", Email = "grace@example.org" });
        var users = new RemoteSelectableComponent
        {
            DisplayType = SelectableComponentDisplayType.Dropdown,
            MultiSelect = true,
            Searchable = true,
            ItemsSourceType = RemoteSourceType.User,
            ItemsSourcePath = "users",
            ItemsLabelField = nameof(UserBaseData.Name),
            ItemsValueField = nameof(UserBaseData.Id)
        };
        // The dropdown's list renders through MudBlazor's popover provider, not inside the form,
        // so its items are looked up on this separate render.
        var popovers = Render<MudPopoverProvider>();
        var cut = RenderForm(users);

        // Each round types a fragment, picks the single match and waits for its chip. The second
        // fragment is in capitals, so the match is expected to ignore case.
        foreach (var (typed, name) in new[] { ("hop", "Grace Hopper"), ("LOVE", "Ada Lovelace") })
        {
            cut.Find("input").Input(typed);
            popovers.WaitForAssertion(() => Assert.Single(popovers.FindAll(".mud-list-item")));
            popovers.Find(".mud-list-item").Click();
            cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(".mud-chip"), chip => chip.TextContent == name));
        }

        // With multi-select the value is a sequence of the picked Ids in pick order: 3 from the
        // first round, then 1.
        Assert.Equal(new object[] { 3, 1 }, (IEnumerable<object>)users.Value!);
    }

    [Fact]
    public async Task FileFieldUploadsDownloadsAndDeletesAFile()
    {
        // The validation rule makes the form invalid while this field has no file. The second
        // field exists to check that each field gets its own hidden input.
        var file = new FileUploadComponent { Title = Text("Report"), Validation = new ComponentLogic { Logic = "value != null" } };
        var second = new FileUploadComponent { Title = Text("Scan") };
        // changes counts ValueChanged calls; reports records every validity value the form sends.
        var (changes, reports) = (0, new List<bool>());
        // The form sits inside a cascading int? named FormInstanceId with value 7, which
        // descendant components can receive by that name.
        var cut = Render<CascadingValue<int?>>(p => p
            .Add(x => x.Name, "FormInstanceId")
            .Add(x => x.Value, 7)
            .AddChildContent<SchemaContainer>(form => form
                .Add(x => x.Schema, new ContainerComponent { Components = [file, second] })
                .Add(x => x.ValueChanged, () => changes++)
                .Add(x => x.IsValidChanged, valid => reports.Add(valid))));

        // Each field's upload button opens its own hidden input.
        var inputIds = cut.FindAll("input[type=file]").Select(i => i.Id).ToList();
        // The for attribute of each Upload label must match, in order, the id of a hidden file
        // input.
        Assert.Equal(inputIds, cut.FindAll("label").Where(l => l.TextContent.Contains("Upload")).Select(l => l.GetAttribute("for")));
        Assert.Equal(2, inputIds.Distinct().Count());
        // FindComponent returns the first InputFile, which belongs to the first field. Uploading
        // sets that field's Value to the new attachment id.
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("hello", "report.pdf", contentType: "application/pdf"));
        cut.WaitForAssertion(() => Assert.NotNull(file.Value));
        var id = (int)file.Value!;
        // One upload gives exactly one change, and the last validity report turns true because the
        // rule value != null now holds.
        Assert.Equal(1, changes);
        Assert.True(reports[^1]);
        cut.FindAll("label").Single(l => l.TextContent.Contains("Download")).Click();

        // The download goes through this JavaScript function. Its first argument is the name the
        // attachment service supplies, not the uploaded file's name.
        Assert.Equal("Register_File_From_Server.pdf", JSInterop.VerifyInvoke("velranex.downloadFileFromStream").Arguments[0]);

        cut.FindAll("label").Single(l => l.TextContent.Contains("Delete")).Click();

        // Deleting clears the value, which turns the form invalid again. The stored file is gone
        // from the service, and the upload input is back.
        cut.WaitForAssertion(() => Assert.Null(file.Value));
        Assert.False(reports[^1]);
        Assert.Null((await AttachmentService.DownloadFile(id)).stream);
        Assert.NotNull(cut.FindComponent<InputFile>());
    }

    [Fact]
    public async Task ImageViewSetsTheHeldPicture()
    {
        // Stores a four-byte stream with an image content type; the second part of the result is
        // not needed.
        var (id, _) = await AttachmentService.UploadFile(new MemoryStream([137, 80, 78, 71]), "image/png", AttachmentType.RegisterForm, 1);

        // With a Url source, SourcePath carries the attachment id as text.
        var cut = RenderForm(new ImageComponent { SourceType = ImageComponent.ImageSourceType.Url, SourcePath = id.ToString() });

        // The last call to this function receives the img element's id first. Its third argument
        // is png, which matches the subtype of the content type given at upload.
        var call = JSInterop.Invocations["velranex.setImageFromStream"][^1];
        Assert.Equal(cut.Find("img").Id, call.Arguments[0]);
        Assert.Equal("png", call.Arguments[2]);
    }
}
