/*
 * One choice of a local list: a shown Label, the stored Value, and optional rules for enabling and
 * showing it.
 */
using Velranex.Core.Shared.General;
using Velranex.RecursiveInput.Models.Validation;

namespace Velranex.RecursiveInput.Models.Helpers
{
    public class SelectableItem
    {
        public LocalizedString Label { get; set; } = new();

        public object Value { get; set; } = default!;

        public ComponentLogic? Enabled { get; set; }

        public ComponentLogic? Visible { get; set; }
    }
}
