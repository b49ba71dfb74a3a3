/*
 * Checks that Visible rules follow the field they read, also inside repeating groups, and that
 * adding and deleting groups with an empty required field moves the form's validity back and
 * forth.
 */
using Bunit;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Controls;

namespace Velranex.RecursiveInput.Views.Tests;

public class RuleTests : FormTestBase
{
    /// <summary>
    /// A field with no Visible logic is expected to be shown, as kind is from the start.
    /// </summary>
    private static TextInputComponent Field(string name, string? visible = null) =>
        new() { VariableName = name, Title = Text(name), Visible = new ComponentLogic { Logic = visible } };

    private static MultiContainerComponent Rows(params TextInputComponent[] template) => new()
    {
        VariableName = "rows", MinCount = 1, MaxCount = 3, DisplayType = ContainerDisplayType.Accordion, Components = [.. template]
    };

    private static string[] Labels(IRenderedComponent<SchemaContainer> cut) => cut.FindAll("label").Select(l => l.TextContent).ToArray();

    [Fact]
    public void VisibleRuleFollowsTheFieldItReadsAlsoInAGroupAndChangesReachTheHost()
    {
        var changes = 0;
        // other and the grouped detail both depend on kind being x.
        var schema = new ContainerComponent { Components = [Field("kind"), Field("other", "form.kind == 'x'"), Rows(Field("detail", "form.kind == 'x'"))] };
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, schema).Add(x => x.ValueChanged, () => changes++));
        Assert.Equal(["kind"], Labels(cut));

        // kind is the first input; the explicit Render lets the markup show the rule results
        // before the labels are read.
        cut.Find("input").Input("x");
        cut.Render();
        Assert.Equal(["kind", "other", "detail"], Labels(cut));

        cut.Find("input").Input("");
        cut.Render();
        Assert.Equal(["kind"], Labels(cut));
        // Typing x and then clearing kind is expected to produce three ValueChanged calls in
        // total.
        Assert.Equal(3, changes);
    }

    [Fact]
    public async Task DeletingGroupsWithAnEmptyRequiredFieldMakesTheFormValidAgain()
    {
        var reports = new List<bool>();
        var required = Field("name");
        required.Validation = new ComponentLogic { Logic = "value != null" };
        var rows = Rows(required);
        // MinCount 0 starts without groups, so the form begins valid.
        rows.MinCount = 0;
        var cut = Render<SchemaContainer>(p => p
            .Add(x => x.Schema, rows)
            .Add(x => x.IsValid, true)
            .Add(x => x.IsValidChanged, v => reports.Add(v)));

        // Adding a group with an empty required name makes the form invalid.
        cut.Find("button").Click();
        Assert.Equal([false], reports);

        // Deleting that one group through the button with the delete-one icon fragment makes the
        // form valid again.
        await cut.FindAll("button").Single(b => b.InnerHtml.Contains("M6 19c0 1.1")).ClickAsync(new());
        Assert.Equal([false, true], reports);

        cut.Find("button").Click();
        // Adding again and deleting all groups repeats the false, then true, pair.
        await cut.FindAll("button").Single(b => b.InnerHtml.Contains("M15 16h4v2h-4z")).ClickAsync(new());
        Assert.Equal([false, true, false, true], reports);
    }
}
