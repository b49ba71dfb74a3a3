// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using System.Collections;
using System.Globalization;

namespace Velranex.Core.Models.Technical.Query
{
    /// <summary>
    /// A query for the back end: a row limit, and filters that every row must pass.
    /// </summary>
    public class QueryObject
    {
        public int? Limit { get; private set; }

        /// <summary>
        /// Field and value pairs from queries such as "Prop=value&amp;Other=value".
        /// </summary>
        public List<(string field, string value)> Queries { get; } = new();

        public List<(string field, IEnumerable<object> values, FilterType type)> Filters { get; } = new();

        /// <summary>
        /// Each entry passes when any of its fields matches the value.
        /// </summary>
        public List<(Dictionary<string, FilterType> fields, string value)> MultiFilters { get; } = new();

        public QueryObject AddLimit(int limit)
        {
            Limit = limit;
            return this;
        }

        public QueryObject AddFilter(string query)
        {
            foreach (var part in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split('=', 2);
                Queries.Add((pair[0].Trim(), pair.Length > 1 ? pair[1].Trim() : string.Empty));
            }
            return this;
        }

        public QueryObject AddFilter(string field, IEnumerable<object> values, FilterType type)
        {
            Filters.Add((field, values, type));
            return this;
        }

        public QueryObject AddMultiFilter(Dictionary<string, FilterType> fields, string value)
        {
            MultiFilters.Add((fields, value));
            return this;
        }

        /// <summary>
        /// What the back end does with the query: the rows that pass every filter, up to the limit.
        /// Fields match property names case-insensitively; a dotted path such as "Name.en" reads
        /// an entry of a LocalizedString.
        /// </summary>
        public IEnumerable<T> Apply<T>(IEnumerable<T> rows)
        {
            var found = rows.Where(row =>
                Queries.All(query => Matches(row, query.field, FilterType.In, new object[] { query.value }))
                && Filters.All(filter => Matches(row, filter.field, filter.type, filter.values))
                && MultiFilters.All(filter => filter.fields.Any(field => Matches(row, field.Key, field.Value, new object[] { filter.value }))));
            return Limit.HasValue ? found.Take(Limit.Value) : found;
        }

        private static bool Matches(object? row, string field, FilterType type, IEnumerable<object> values)
        {
            var text = Convert.ToString(Read(row, field), CultureInfo.InvariantCulture);
            return text != null && values.Select(value => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty).Any(value => type == FilterType.In
                ? string.Equals(text, value, StringComparison.OrdinalIgnoreCase)
                : text.Contains(value, StringComparison.OrdinalIgnoreCase));
        }

        private static object? Read(object? row, string path)
        {
            foreach (var name in path.Split('.'))
            {
                row = row is IDictionary dictionary
                    ? dictionary.Contains(name) ? dictionary[name] : null
                    : row?.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.GetValue(row);
            }
            return row;
        }
    }
}
