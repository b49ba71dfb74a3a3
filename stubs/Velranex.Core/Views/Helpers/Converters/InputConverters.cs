// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using MudBlazor;

namespace Velranex.Core.Views.Helpers.Converters
{
    public static class InputConverters
    {
        /// <summary>
        /// Turns an empty text into null.
        /// </summary>
        public static Converter<string> StringToStingNullableConverter => new()
        {
            SetFunc = value => string.IsNullOrEmpty(value) ? null : value,
            GetFunc = text => string.IsNullOrEmpty(text) ? null : text
        };
    }
}
