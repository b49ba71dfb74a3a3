/*
 * A schema node without a Value that shows a picture; SourcePath holds its attachment id, and Url
 * is the only source type.
 */
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InformationalComponents
{
    public class ImageComponent : SchemaComponentBase
    {
        public enum ImageSourceType
        {
            Url
        }

        public ImageSourceType SourceType { get; set; }

        /// <summary>
        /// The attachment id of the picture.
        /// </summary>
        public string? SourcePath { get; set; }
    }
}
