// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using System.Globalization;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Interfaces.Services
{
    public class LocalizationService : ILocalizationService
    {
        public CultureInfo Language { get; set; } = CultureInfo.GetCultureInfo("en");

        public CultureInfo ChoseLanguage() => Language;

        public string GetString(LocalizedString? text) => GetStringOrDefault(text, string.Empty);

        public string GetStringOrDefault(LocalizedString? text, string defaultValue)
        {
            return text != null && text.TryGetValue(Language.TwoLetterISOLanguageName, out var value) ? value : defaultValue;
        }

        public string GetString<T>(Expression<Func<T, string>> selector, params object[] args) where T : new()
        {
            return string.Format(Language, selector.Compile()(new T()), args);
        }

        public LocalizedString GetLocalizedString<T>(Expression<Func<T, string>> selector) where T : new()
        {
            return new LocalizedString { [Language.TwoLetterISOLanguageName] = GetString(selector) };
        }

        public string InterpolateText(string template, object item)
        {
            return Regex.Replace(template, @"\{(\w+)\}", match =>
            {
                var value = item.GetType().GetProperty(match.Groups[1].Value)?.GetValue(item);
                return value is LocalizedString text ? GetString(text) : Convert.ToString(value, Language) ?? string.Empty;
            });
        }
    }
}
