/*
 * A text field with an optional localized placeholder and default; LineCount starts at 1, a single
 * line.
 */
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    public class TextInputComponent : InputComponentBase
    {
        public LocalizedString? PlaceHolder { get; set; }

        public LocalizedString? DefaultValue { get; set; }

        public int LineCount { get; set; } = 1;
    }
}
