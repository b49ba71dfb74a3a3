/*
 * An on-off field with an optional default; null means none is set.
 */
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    public class SwitchInputComponent : InputComponentBase
    {
        public bool? DefaultValue { get; set; }
    }
}
