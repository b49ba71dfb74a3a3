// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Microsoft.Extensions.DependencyInjection;

namespace Velranex.Core.Views.Helpers
{
    public static class VersionHelper
    {
        /// <summary>
        /// Registers the module's descriptor, so the host can list its modules as
        /// IEnumerable&lt;VelranexModuleDescriptor&gt;.
        /// </summary>
        public static void AddVelranexModule(IServiceCollection services, VelranexModuleDescriptor descriptor)
        {
            services.AddSingleton(descriptor);
        }
    }
}
