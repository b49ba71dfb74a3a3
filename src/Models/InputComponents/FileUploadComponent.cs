using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InputComponents
{
    /// <summary>
    /// A file field; Value holds the attachment id.
    /// </summary>
    public class FileUploadComponent : InputComponentBase
    {
    }
}
