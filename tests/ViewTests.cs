/*
 * Renders informational and button components in SchemaContainer and checks their markup. The
 * table checks cover which header classes its cells get. The button checks cover that a press
 * hands the button's function to OnClickActionButton, that an Enabled rule can disable a button,
 * and that each function gets its own filled color.
 */
using Bunit;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Views.Controls;
using static Velranex.RecursiveInput.Models.InputComponents.ButtonInputComponent;

namespace Velranex.RecursiveInput.Views.Tests;

public class ViewTests : FormTestBase
{
    [Fact]
    public void LabelAndTableShowTheirTextsWithHeaderRowAndRowHeaders()
    {
        // The first row forms the header and the first column holds row headers. The Tue row has
        // one cell fewer than the others.
        var table = new TableComponent
        {
            Title = Text("Doses"), ColumnHeader = true, RowHeader = true,
            CellValues = [[Text(""), Text("Morning"), Text("Evening")], [Text("Mon"), Text("1"), Text("2")], [Text("Tue"), Text("3")]]
        };
        var label = new LabelComponent { Title = Text("Read this"), Description = Text("before you start") };
        // The third table has ColumnHeader set but no cells, and the assertions below expect it to
        // add no th or td elements.
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, new ContainerComponent { Components = [label, table, new TableComponent { ColumnHeader = true }] }));

        Assert.Contains("Read this", cut.Markup);
        Assert.Contains("before you start", cut.Markup);
        // The top-left header cell takes the row-header class, and the rest of the header row take
        // the column-header class.
        Assert.Equal(["row-header-element", "column-header-element", "column-header-element"], cut.FindAll("thead th").Select(th => th.ClassName));
        Assert.Equal(["Mon", "Tue"], cut.FindAll("tbody td.row-header-element").Select(td => td.TextContent));
        // The five body cells are Mon, 1, 2, Tue and 3, so the short row is not padded.
        Assert.Equal(5, cut.FindAll("tbody td").Count);
    }

    [Fact]
    public void ButtonPressReachesTheHostAndAFailedEnabledRuleDisablesIt()
    {
        var pressed = new List<ButtonFunction>();
        var schema = new ContainerComponent
        {
            Components =
            [
                new ButtonInputComponent { Title = Text("New"), Function = ButtonFunction.NewMinorForm },
                new ButtonInputComponent { Title = Text("Next"), Function = ButtonFunction.MoveToNextState, Enabled = new ComponentLogic { Logic = "1 > 2" } },
                new ButtonInputComponent { Title = Text("Cancel"), Function = ButtonFunction.Cancel }
            ]
        };
        var cut = Render<SchemaContainer>(p => p
            .Add(x => x.Schema, schema)
            .Add(x => x.OnClickActionButton, f => pressed.Add(f)));

        var buttons = cut.FindAll("button");
        buttons[0].Click();

        Assert.Equal([ButtonFunction.NewMinorForm], pressed);
        Assert.False(buttons[0].HasAttribute("disabled"));
        Assert.True(buttons[1].HasAttribute("disabled"));
        // The suffix of each button's filled class, with the size class left out, gives info,
        // success and error for NewMinorForm, MoveToNextState and Cancel.
        Assert.Equal(["info", "success", "error"], buttons.Select(b => b.ClassList.Single(c => c.StartsWith("mud-button-filled-") && !c.Contains("size"))["mud-button-filled-".Length..]));
    }
}
