/*
 * A shared Orientation setting, implemented by local and remote lists and sliders.
 */
namespace Velranex.RecursiveInput.Models.InputComponents
{
    public interface IOrientableInput
    {
        public enum OrientationType
        {
            Horizontal,
            Vertical
        }

        OrientationType Orientation { get; set; }
    }
}
