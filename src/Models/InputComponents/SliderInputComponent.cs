/*
 * A slider with an optional default and bounds; Step, unlike them, is not nullable and starts at
 * 1.
 */
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    public class SliderInputComponent : InputComponentBase, IOrientableInput
    {
        public IOrientableInput.OrientationType Orientation { get; set; }

        public double? DefaultValue { get; set; }

        public double? MinValue { get; set; }

        public double? MaxValue { get; set; }

        public double Step { get; set; } = 1;
    }
}
