using AutoMapper;

namespace Velranex.RecursiveInput.Implementation.Helpers
{
    /// <summary>
    /// The module's AutoMapper profile; it holds no maps yet.
    /// </summary>
    public class RecursiveInputMapperDefinition : Profile
    {
    }
}
