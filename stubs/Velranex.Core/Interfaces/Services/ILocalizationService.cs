// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using System.Globalization;
using System.Linq.Expressions;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Interfaces.Services
{
    public interface ILocalizationService
    {
        /// <summary>
        /// The neutral culture of the language in use.
        /// </summary>
        CultureInfo ChoseLanguage();

        /// <summary>
        /// The text in the language in use, or an empty string.
        /// </summary>
        string GetString(LocalizedString? text);

        string GetStringOrDefault(LocalizedString? text, string defaultValue);

        /// <summary>
        /// A text of the language model T, formatted with the arguments.
        /// </summary>
        string GetString<T>(Expression<Func<T, string>> selector, params object[] args) where T : new();

        LocalizedString GetLocalizedString<T>(Expression<Func<T, string>> selector) where T : new();

        /// <summary>
        /// Replaces each {Property} of the template with that property of the item.
        /// </summary>
        string InterpolateText(string template, object item);
    }
}
