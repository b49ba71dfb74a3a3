/*
 * Lists the two ways a schema can be rendered: Instance and Schema.
 */
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Validation;

namespace Velranex.RecursiveInput.Views.ViewLogic
{
    public enum SchemaRenderMode
    {
        Instance,
        Schema
    }
}
