/*
 * Exercises how SchemaContainer lays out container schemas: a title and description or a waiting
 * text, tab panels whose children are lists or grids, and repeating groups. A repeating group
 * (MultiContainerComponent) keeps its group count between MinCount and MaxCount and holds a
 * separate copy of its template per group in ComponentsCollector. Buttons are told apart by which
 * icon markup fragment from the constants they contain.
 */
using Bunit;
using MudBlazor;
using Newtonsoft.Json;
using Velranex.Core.Models.Language;
using Velranex.RecursiveInput.Implementation.Helpers;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Controls;

namespace Velranex.RecursiveInput.Views.Tests;

public class ContainerTests : FormTestBase
{
    private static TextInputComponent Field(string name) => new() { VariableName = name, Title = Text(name) };

    /// <summary>
    /// Builds a repeating group named rows, shown as an accordion; each group gets its own copy of
    /// the template components.
    /// </summary>
    private static MultiContainerComponent Group(int min, int max, params SchemaComponentBase[] template) => new()
    {
        VariableName = "rows", Title = Text("Rows"), DisplayType = ContainerDisplayType.Accordion,
        MinCount = min, MaxCount = max, Components = template.ToList()
    };

    /// <summary>
    /// Selects the buttons whose inner HTML holds the given icon path fragment.
    /// </summary>
    private static IEnumerable<AngleSharp.Dom.IElement> Buttons(IRenderedComponent<SchemaContainer> cut, string iconPath) =>
        cut.FindAll("button").Where(b => b.InnerHtml.Contains(iconPath));

    private const string AddIcon = "M4 6H2v14", DeleteAllIcon = "M15 16h4v2h-4z", DeleteOneIcon = "M6 19c0 1.1";

    [Fact]
    public void FormShowsTitleAndDescriptionOrPleaseWaitWithoutSchema()
    {
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, new ContainerComponent
        {
            Title = Text("Admission"), Description = Text("Fill in on arrival")
        }));
        Assert.Contains("Admission", cut.Find("h4").TextContent);
        Assert.Contains("Fill in on arrival", cut.Markup);

        // Without a Schema the container shows the localized please-wait text instead of a form.
        var waiting = Render<SchemaContainer>();
        Assert.Contains(new CoreLanguageModel().General.LoadPleaseWait, waiting.Markup);
    }

    [Fact]
    public void TabPanelGivesOneTabPerChildWithFlatListAndGridCells()
    {
        // The null child in the middle is expected to produce no tab, leaving two tabs.
        var schema = new ContainerComponent
        {
            DisplayType = ContainerDisplayType.TabPanel,
            Components =
            [
                new ContainerComponent { Title = Text("Person"), DisplayType = ContainerDisplayType.List, Components = [Field("name")] },
                null!,
                new ContainerComponent { Title = Text("Numbers"), DisplayType = ContainerDisplayType.Grid, ColumnCount = 3, Components = [Field("a"), Field("b"), Field("c")] }
            ]
        };

        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, schema));

        Assert.Equal(["Person", "Numbers"], cut.FindAll(".mud-tab").Select(t => t.TextContent.Trim()));
        Assert.Empty(cut.FindAll(".mud-expand-panel"));
        Assert.Contains("name", cut.Markup);
        // With ColumnCount 3 each cell takes 12 / 3 = 4 columns of MudBlazor's twelve-column grid,
        // so three xs-4 items are expected.
        Assert.Equal(3, cut.FindAll(".mud-grid-item-xs-4").Count);
    }

    [Fact]
    public async Task MultiContainerKeepsGroupCountBetweenMinAndMax()
    {
        // MinCount 2 starts the form with two groups of one input each. At the minimum no delete
        // buttons are offered.
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, Group(2, 3, Field("name"))));
        Assert.Equal(2, cut.FindAll("input").Count);
        Assert.Empty(Buttons(cut, DeleteOneIcon));
        Assert.Empty(Buttons(cut, DeleteAllIcon));

        // A third group reaches MaxCount 3, so the add button disappears.
        Buttons(cut, AddIcon).Single().Click();
        Assert.Equal(3, cut.FindAll("input").Count);
        Assert.Empty(Buttons(cut, AddIcon));

        await Buttons(cut, DeleteOneIcon).First().ClickAsync(new());
        Assert.Equal(2, cut.FindAll("input").Count);

        // MinCount 0 starts with no groups. The first button adds one group and the add-icon
        // button adds a second; delete-all then empties ComponentsCollector.
        var empty = Group(0, 5, Field("name"));
        var cut2 = Render<SchemaContainer>(p => p.Add(x => x.Schema, empty));
        cut2.Find("button").Click();
        Buttons(cut2, AddIcon).Single().Click();
        Assert.Equal(2, empty.ComponentsCollector.Count);
        await Buttons(cut2, DeleteAllIcon).Single().ClickAsync(new());
        Assert.Empty(empty.ComponentsCollector);
        Assert.Empty(cut2.FindAll("input"));
    }

    [Fact]
    public void EachGroupGetsItsOwnTypedCopyOfTheTemplate()
    {
        // Carries a validation rule, so the test can check that rules survive the copy into each
        // group.
        var number = new NumberInputComponent { VariableName = "dose", Validation = new ComponentLogic { Logic = "value < 5" } };
        var rows = Group(2, 2, Field("name"), number);
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, rows));

        cut.FindAll("input")[0].Input("first");

        var groups = rows.ComponentsCollector;
        // Each group must hold copies with their concrete types, not base-typed objects.
        Assert.All(groups, g => Assert.Equal([typeof(TextInputComponent), typeof(NumberInputComponent)], g.Select(c => c.GetType())));
        // Only the first group received text. The template itself stays empty, so groups never
        // share component objects with it.
        Assert.Equal(["first", null], groups.Select(g => ((TextInputComponent)g[0]).Value));
        Assert.Null(((TextInputComponent)rows.Components[0]).Value);
        Assert.Equal("value < 5", ((NumberInputComponent)groups[1][1]).Validation.Logic);
    }

    [Fact]
    public async Task DeletingTheFirstGroupLeavesTheNextGroupsValueOnScreen()
    {
        // MinCount 1 and MaxCount 2 let the test add one group and then delete the first.
        var rows = Group(1, 2, Field("name"));
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, rows));
        cut.Find("input").Input("Tom");
        Buttons(cut, AddIcon).Single().Click();
        cut.FindAll("input")[1].Input("Mia");

        await Buttons(cut, DeleteOneIcon).First().ClickAsync(new());

        // The one remaining text field must show Mia, the surviving group's value, and not the
        // deleted group's Tom.
        Assert.Equal("Mia", cut.FindComponent<MudTextField<string>>().Instance.Text);
        // The instance data keeps a single row holding Mia.
        Assert.Equal("""{"rows":[{"name":"Mia"}]}""", JsonConvert.SerializeObject(SchemaJsonObjectConverter.CreateInstanceDataFromSchema(rows)));
    }
}
