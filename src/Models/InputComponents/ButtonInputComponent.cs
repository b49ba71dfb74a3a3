/*
 * A button node that derives from SchemaComponentBase, not InputComponentBase, so it carries no
 * Value and adds nothing to form data.
 */
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Validation;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    public class ButtonInputComponent : SchemaComponentBase
    {
        public enum ButtonFunction
        {
            MoveToNextState,
            NextFromMinorFormList,
            EditSelfAsMinorForm,
            NewMinorForm,
            Cancel
        }

        public ButtonFunction Function { get; set; }

        public ComponentLogic Enabled { get; set; } = new();
    }
}
