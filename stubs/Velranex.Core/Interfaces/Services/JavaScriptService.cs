// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Runtime;
using Microsoft.JSInterop;
using Newtonsoft.Json;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Rules run in a Jint engine owned by the service; files and images go to the browser through
    /// wwwroot/velranex.js.
    /// </summary>
    public class JavaScriptService : IJavaScriptService
    {
        private readonly Engine engine = new();
        private readonly IJSRuntime jsRuntime;

        public JavaScriptService(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        public void DefineGlobalVariable(string name, object? value)
        {
            engine.SetValue(name, FromJson(JsonConvert.SerializeObject(value)));
        }

        public bool EvaluateExpression(string? expression, object? value, string componentJson, string schemaJson, string formDataVariableName)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return true;
            }
            engine.SetValue("value", FromJson(JsonConvert.SerializeObject(value)));
            engine.SetValue("component", FromJson(componentJson));
            engine.SetValue("schema", FromJson(schemaJson));
            engine.SetValue("form", engine.GetValue(formDataVariableName));
            return TypeConverter.ToBoolean(engine.Evaluate(expression));
        }

        public async Task DownloadFile(Stream stream, string fileName)
        {
            using var streamReference = new DotNetStreamReference(stream);
            await jsRuntime.InvokeVoidAsync("velranex.downloadFileFromStream", fileName, streamReference);
        }

        public async Task SetImageFromStream(string elementId, Stream stream, string mimeType)
        {
            // The view hands the same stream after every render, so each call sends its own copy.
            var content = new MemoryStream();
            stream.Position = 0;
            await stream.CopyToAsync(content);
            content.Position = 0;
            using var streamReference = new DotNetStreamReference(content);
            await jsRuntime.InvokeVoidAsync("velranex.setImageFromStream", elementId, streamReference, mimeType);
        }

        private JsValue FromJson(string json) => new JsonParser(engine).Parse(json);
    }
}
