using Velranex.RecursiveInput.Models.AbstractBases;

namespace Velranex.RecursiveInput.Models.Containers
{
    /// <summary>
    /// A repeating group: Components is the template of one group, and ComponentsCollector holds
    /// the groups filled in so far.
    /// </summary>
    public class MultiContainerComponent : ContainerComponent
    {
        public List<List<SchemaComponentBase>> ComponentsCollector { get; set; } = new();

        public int? MinCount { get; set; }

        public int? MaxCount { get; set; }
    }
}
