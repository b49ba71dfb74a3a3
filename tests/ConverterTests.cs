/*
 * Checks the shape of the data that CreateInstanceDataFromSchema builds from a schema tree.
 */
using Newtonsoft.Json;
using Velranex.RecursiveInput.Implementation.Helpers;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Models.InputComponents;

namespace Velranex.RecursiveInput.Views.Tests;

public class ConverterTests
{
    [Fact]
    public void FormDataFlattensContainersAndNestsNamedGroups()
    {
        // Covers named and unnamed containers, a label, a null child, nested repeating groups and
        // an unnamed repeating group.
        var schema = new ContainerComponent
        {
            Components =
            [
                new TextInputComponent { VariableName = "name", Value = "Ada" },
                new LabelComponent { VariableName = "note" },
                new ContainerComponent { VariableName = "inner", Components = [new NumberInputComponent { VariableName = "age", Value = 36d }, null!] },
                new MultiContainerComponent
                {
                    VariableName = "rows",
                    ComponentsCollector =
                    [
                        [new ContainerComponent { Components = [new TextInputComponent { VariableName = "x", Value = "1" }] }],
                        [new MultiContainerComponent { VariableName = "sub", ComponentsCollector = [[new SwitchInputComponent { VariableName = "on", Value = true }]] }]
                    ]
                },
                new MultiContainerComponent { ComponentsCollector = [[new TextInputComponent { VariableName = "lost" }]] }
            ]
        };

        var data = SchemaJsonObjectConverter.CreateInstanceDataFromSchema(schema);

        // Plain containers, even the one named inner, put their fields directly into the parent,
        // so age sits at the top level. The label and the null child give no entry. Each named
        // repeating group becomes an array with one object per group, nested ones included, while
        // the unnamed one with lost is dropped. The double 36 serializes as 36.0.
        Assert.Equal("""{"name":"Ada","age":36.0,"rows":[{"x":"1"},{"sub":[{"on":true}]}]}""", JsonConvert.SerializeObject(data));
    }
}
