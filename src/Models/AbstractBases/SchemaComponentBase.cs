using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.Validation;

namespace Velranex.RecursiveInput.Models.AbstractBases
{
    /// <summary>
    /// One node of a form schema. VariableName is the key under which an input's value appears in
    /// the form data that rules read.
    /// </summary>
    public abstract class SchemaComponentBase
    {
        public LocalizedString? Title { get; set; }

        public LocalizedString? Description { get; set; }

        public string? VariableName { get; set; }

        public ComponentLogic Visible { get; set; } = new();
    }
}
