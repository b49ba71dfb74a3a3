/*
 * A numeric field with an optional default, bounds, decimal count and placeholder; each of these
 * stays null when not set.
 */
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    public class NumberInputComponent : InputComponentBase
    {
        public double? DefaultValue { get; set; }

        public double? MinValue { get; set; }

        public double? MaxValue { get; set; }

        public int? Decimals { get; set; }

        public LocalizedString? PlaceHolder { get; set; }
    }
}
