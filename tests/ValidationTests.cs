/*
 * Renders a required text field and checks both its rule message and the sequence of validity
 * reports. The message and a false report come right after the first render, and typing a value
 * clears the message and reports true.
 */
using Bunit;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Models.Validation;
using Velranex.RecursiveInput.Views.Controls;

namespace Velranex.RecursiveInput.Views.Tests;

public class ValidationTests : FormTestBase
{
    [Fact]
    public void TextRuleShowsItsMessageUntilTheFieldIsFilled()
    {
        var reports = new List<bool>();
        var schema = new TextInputComponent
        {
            VariableName = "name",
            Title = Text("Name"),
            Validation = new ComponentLogic { Logic = "value != null", Message = Text("Name is needed") }
        };

        var cut = Render<SchemaContainer>(p => p
            .Add(x => x.Schema, schema)
            .Add(x => x.IsValid, true)
            .Add(x => x.IsValidChanged, valid => reports.Add(valid)));

        // The field starts empty, so the rule fails at once and the message shows before any
        // input.
        cut.WaitForAssertion(() => Assert.Contains("Name is needed", cut.Markup));
        Assert.Equal([false], reports);

        cut.Find("input").Input("Ada");

        cut.WaitForAssertion(() => Assert.DoesNotContain("Name is needed", cut.Markup));
        // The second report, true, comes only after the typed value satisfies the rule.
        Assert.Equal([false, true], reports);
        Assert.Equal("Ada", schema.Value);
    }
}
