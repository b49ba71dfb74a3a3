// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Newtonsoft.Json;

namespace Velranex.Core.Shared.Helpers
{
    public static class ObjectHelper
    {
        private static readonly JsonSerializerSettings Settings = new() { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>
        /// Deep copy through JSON; type names are kept where the declared type differs, so a list
        /// of base-typed items keeps each item's concrete type.
        /// </summary>
        public static T? Clone<T>(T source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, typeof(T), Settings), Settings);
        }
    }
}
