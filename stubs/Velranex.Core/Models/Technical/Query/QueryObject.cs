// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.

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
    }
}
