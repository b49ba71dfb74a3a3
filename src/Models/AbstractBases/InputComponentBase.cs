/*
 * A schema node with an entered Value, listed in form data under its VariableName.
 */
using Velranex.RecursiveInput.Models.Validation;

namespace Velranex.RecursiveInput.Models.AbstractBases
{
    public abstract class InputComponentBase : SchemaComponentBase
    {
        public object? Value { get; set; }

        public ComponentLogic Validation { get; set; } = new();
    }
}
