/*
 * A schema node without a Value that adds no members.
 */
using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.InformationalComponents
{
    public class LabelComponent : SchemaComponentBase
    {
    }
}
