/*
 * A text field for an email address or a phone number, picked by InputType, with an optional
 * localized placeholder and default.
 */
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    public class SpecificInputComponent : InputComponentBase
    {
        public enum ValueInputType
        {
            Email,
            Phone
        }

        public ValueInputType InputType { get; set; }

        public LocalizedString? PlaceHolder { get; set; }

        public LocalizedString? DefaultValue { get; set; }
    }
}
