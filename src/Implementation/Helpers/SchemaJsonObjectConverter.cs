using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;

namespace Velranex.RecursiveInput.Implementation.Helpers
{
    /// <summary>
    /// Builds the form data that rules read as <c>form</c>: each input's value under its
    /// VariableName.
    /// </summary>
    public static class SchemaJsonObjectConverter
    {
        public static Dictionary<string, object?> CreateInstanceDataFromSchema(SchemaComponentBase schema)
        {
            var data = new Dictionary<string, object?>();
            AddComponent(data, schema);
            return data;
        }

        /// <summary>
        /// A container adds its children to the same dictionary; a multi-container with a
        /// VariableName adds a list holding one dictionary per group.
        /// </summary>
        private static void AddComponent(Dictionary<string, object?> data, SchemaComponentBase? component)
        {
            if (component is MultiContainerComponent multiContainer)
            {
                if (multiContainer.VariableName != null)
                {
                    data[multiContainer.VariableName] = multiContainer.ComponentsCollector.Select(group =>
                    {
                        var groupData = new Dictionary<string, object?>();
                        group.ForEach(child => AddComponent(groupData, child));
                        return groupData;
                    }).ToList();
                }
            }
            else if (component is ContainerComponent container)
            {
                container.Components.ForEach(child => AddComponent(data, child));
            }
            else if (component is InputComponentBase input && input.VariableName != null)
            {
                data[input.VariableName] = input.Value;
            }
        }
    }
}
