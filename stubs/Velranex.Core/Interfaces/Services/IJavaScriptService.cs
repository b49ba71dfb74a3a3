// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.

namespace Velranex.Core.Interfaces.Services
{
    public interface IJavaScriptService
    {
        void DefineGlobalVariable(string name, object? value);

        /// <summary>
        /// Runs a rule: the expression sees value, component, schema and form (the global named
        /// formDataVariableName). An empty expression holds.
        /// </summary>
        bool EvaluateExpression(string? expression, object? value, string componentJson, string schemaJson, string formDataVariableName);

        Task DownloadFile(Stream stream, string fileName);

        Task SetImageFromStream(string elementId, Stream stream, string mimeType);
    }
}
