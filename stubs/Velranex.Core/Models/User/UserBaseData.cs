// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.User
{
    public class UserBaseData : EntityBase
    {
        public string Name { get; set; } = string.Empty;

        public string Email { get; set; } = string.Empty;

        /// <summary>
        /// The query parameter that searches a property, or null when it can't be searched.
        /// </summary>
        public static string? GetQueryParameterForPropertyName(string propertyName)
        {
            return propertyName switch
            {
                nameof(Name) => "name",
                nameof(Email) => "email",
                _ => null
            };
        }
    }
}
