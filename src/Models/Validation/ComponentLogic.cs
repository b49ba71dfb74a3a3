using Velranex.Core.Shared.General;

namespace Velranex.RecursiveInput.Models.Validation
{
    /// <summary>
    /// A rule written as a JavaScript expression; an empty Logic always holds. Message is shown
    /// when a validation rule fails.
    /// </summary>
    public class ComponentLogic
    {
        public string? Logic { get; set; }

        public LocalizedString? Message { get; set; }
    }
}
