// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.

namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// The framework's texts in English; {0} marks where the caller's argument goes.
    /// </summary>
    public class CoreLanguageModel
    {
        public GeneralTexts General { get; set; } = new();

        public FormBuilderTexts FormBuilder { get; set; } = new();

        public ComponentTexts Components { get; set; } = new();

        public class GeneralTexts
        {
            public string RequiredField { get; set; } = "This field is required";
            public string LoadPleaseWait { get; set; } = "Loading, please wait...";
            public string HasNotElement { get; set; } = "There are no elements";
            public string UploadFile { get; set; } = "Upload file";
            public string Download { get; set; } = "Download";
            public string Delete { get; set; } = "Delete";
            public string HasNotSelectedFile { get; set; } = "No file selected";
            public string UnsopportedBaseValuePropertyName { get; set; } = "The label or value field is not a property of the list's items";
        }

        public class FormBuilderTexts
        {
            public string MinElementCount { get; set; } = "Minimum number of elements: {0}";
            public string MaxElementCount { get; set; } = "Maximum number of elements: {0}";
            public string CreateFirstMultiContainerElement { get; set; } = "Add the first element";
            public string ErrorListLoad { get; set; } = "The list of {0} could not be loaded";
            public ValidationMessageTexts ValidationMessage { get; set; } = new();
        }

        public class ValidationMessageTexts
        {
            public string MaxValueError { get; set; } = "The value must not be greater than {0}";
            public string MinValueError { get; set; } = "The value must not be less than {0}";
        }

        public class ComponentTexts
        {
            public RecursiveInputTexts RecursiveInputs { get; set; } = new();
        }

        public class RecursiveInputTexts
        {
            public string TooManyElements { get; set; } = "Too many elements: only the first 100 are shown";
        }
    }
}
