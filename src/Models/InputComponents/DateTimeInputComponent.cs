/*
 * A date and time field; InputType picks date, time or both, and two members set its default.
 */
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Shared;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    public class DateTimeInputComponent : InputComponentBase
    {
        public DateTimeInputType InputType { get; set; }

        public DateTime? DefaultValue { get; set; }

        public bool DefaultIsNow { get; set; }
    }
}
