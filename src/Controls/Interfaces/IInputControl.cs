/*
 * Extends that contract with a readable and writable validity flag.
 */
namespace Velranex.RecursiveInput.Views.Controls.Interfaces
{
    internal interface IInputControl : IControl
    {
        public bool IsValid { get; set; }
    }
}
