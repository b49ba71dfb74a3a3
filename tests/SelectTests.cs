/*
 * Renders selectable components inside SchemaContainer and checks that searching, clicking and
 * checkbox changes write picks into each component's Value. The tests also check that Visible and
 * Enabled rules hide or disable items, and that validity reports follow a pick. The dropdown tests
 * render MudPopoverProvider first and look up list items in its markup, not in cut.
 */
using Bunit;
using MudBlazor;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.Helpers;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Controls;

namespace Velranex.RecursiveInput.Views.Tests;

public class SelectTests : FormTestBase
{
    /// <summary>
    /// Every select built here is searchable with the values a, b and c. Two of its labels, Beta
    /// and Bravo, start with B, and the search tests rely on that.
    /// </summary>
    private static LocalSelectableComponent Select(string name, SelectableComponentDisplayType type, bool multi = false) => new()
    {
        VariableName = name, DisplayType = type, MultiSelect = multi, Searchable = true,
        Items = [Item("Alpha", "a"), Item("Beta", "b"), Item("Bravo", "c")]
    };

    private static SelectableItem Item(string label, string value) => new() { Label = Text(label), Value = value };

    [Fact]
    public void DropdownSearchesItemsAndStoresThePick()
    {
        var provider = Render<MudPopoverProvider>();
        var select = Select("pick", SelectableComponentDisplayType.Dropdown);
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, select));

        // Typing B should leave Beta and Bravo and drop Alpha. WaitForAssertion retries the check
        // until it passes or five seconds pass.
        cut.Find("input").Input("B");

        cut.WaitForAssertion(() => Assert.Equal(["Beta", "Bravo"], provider.FindAll(".mud-list-item").Select(i => i.TextContent.Trim())), TimeSpan.FromSeconds(5));
        // Index 1 counts within the filtered list, so this is Bravo and the stored value is c, not
        // b.
        provider.FindAll(".mud-list-item")[1].Click();
        cut.WaitForAssertion(() => Assert.Equal("c", select.Value));
    }

    [Fact]
    public void ListBoxRadioAndCheckboxesStoreTheirPicksAndSkipRuledItems()
    {
        var list = Select("list", SelectableComponentDisplayType.ListBox);
        var radio = Select("radio", SelectableComponentDisplayType.RadioButton);
        // This select is a multi-select with the RadioButton display type, and the test expects it
        // to render checkboxes.
        var boxes = Select("boxes", SelectableComponentDisplayType.RadioButton, multi: true);
        boxes.Items[0].Visible = new ComponentLogic { Logic = "false" };
        // The test expects this rule to disable the item whose value is c.
        boxes.Items[2].Enabled = new ComponentLogic { Logic = "value != 'c'" };
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, new ContainerComponent { Components = [list, radio, boxes] }));

        cut.FindAll(".mud-list-item")[1].Click();
        // The list box renders no radio inputs, so index 2 is the radio select's third item,
        // Bravo, giving c.
        cut.FindAll("input[type=radio]")[2].Click();
        Assert.Equal("b", list.Value);
        Assert.Equal("c", radio.Value);

        var checks = cut.FindAll("input[type=checkbox]");
        // Alpha is hidden by the false rule, so only Beta and Bravo get checkboxes, and checks[0]
        // is Beta.
        Assert.Equal(2, checks.Count);
        Assert.True(checks[1].HasAttribute("disabled"));
        checks[0].Change(true);
        // A multi-select stores its picks as a List of object. Clearing the last pick leaves Value
        // null rather than an empty list.
        Assert.Equal(new List<object> { "b" }, boxes.Value);
        cut.FindAll("input[type=checkbox]")[0].Change(false);
        Assert.Null(boxes.Value);
    }

    [Fact]
    public void PickInARequiredDropdownMakesTheFormValid()
    {
        // The IsValidChanged reports are collected here. IsValid starts true, so the first report
        // shows the value != null rule failing before any pick.
        var reports = new List<bool>();
        var provider = Render<MudPopoverProvider>();
        var select = Select("pick", SelectableComponentDisplayType.Dropdown);
        select.Validation = new ComponentLogic { Logic = "value != null" };
        var cut = Render<SchemaContainer>(p => p
            .Add(x => x.Schema, select)
            .Add(x => x.IsValid, true)
            .Add(x => x.IsValidChanged, v => reports.Add(v)));

        cut.Find("input").Input("Al");
        // The search Al leaves only Alpha. The click sits inside WaitForAssertion so that Find is
        // retried until the filtered item appears.
        cut.WaitForAssertion(() => provider.Find(".mud-list-item").Click(), TimeSpan.FromSeconds(5));

        cut.WaitForAssertion(() => Assert.Equal([false, true], reports));
        Assert.Equal("a", select.Value);
    }

    [Fact]
    public void PresetValueNotAmongTheItemsIsKept()
    {
        var list = Select("list", SelectableComponentDisplayType.ListBox);
        var radio = Select("radio", SelectableComponentDisplayType.RadioButton);
        // This select has no items at all, and its preset value a must still survive rendering.
        var loading = new LocalSelectableComponent { VariableName = "loading", DisplayType = SelectableComponentDisplayType.RadioButton, Value = "a" };
        list.Value = radio.Value = "from an earlier list";

        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, new ContainerComponent { Components = [list, radio, loading] }));

        // The count of three matches the radio select's three items.
        Assert.Equal(3, cut.FindAll("input[type=radio]").Count);
        Assert.Equal(["from an earlier list", "from an earlier list", "a"], new[] { list.Value, radio.Value, loading.Value });
    }

    [Fact]
    public void ChoiceWhoseItemBecomesDisabledIsDropped()
    {
        var allow = new SwitchInputComponent { VariableName = "allow", DefaultValue = true };
        var list = Select("list", SelectableComponentDisplayType.ListBox);
        var boxes = Select("boxes", SelectableComponentDisplayType.ListBox, multi: true);
        // Beta in both selects is enabled only while the allow switch is on.
        list.Items[1].Enabled = boxes.Items[1].Enabled = new ComponentLogic { Logic = "form.allow == true" };
        var schema = new ContainerComponent { Components = [allow, list, boxes] };
        var cut = Render<SchemaContainer>(p => p.Add(x => x.Schema, schema));
        cut.FindAll(".mud-list-item")[1].Click();
        // The switch renders the first checkbox, so index 2 is Beta in the multi list.
        cut.FindAll("input[type=checkbox]")[2].Change(true);
        Assert.Single(cut.FindAll(".mud-selected-item"));
        Assert.Equal(new List<object> { "b" }, boxes.Value);

        // Turning the switch off disables Beta in both selects. The test then expects both picks
        // to be dropped.
        cut.Find("input[type=checkbox]").Change(false);
        cut.Render();

        // FindComponent returns the first MudList, which belongs to the single-select list.
        Assert.Null(cut.FindComponent<MudList<object>>().Instance.SelectedValue);
        Assert.Null(boxes.Value);
    }
}
