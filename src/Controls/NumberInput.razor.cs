/*
 * Backs a numeric form input whose value lives in Component.Value and is mirrored in the nullable
 * doubleValue field. On initialization it either applies the configured default through
 * ChangeValue or copies an existing value into doubleValue. Each change goes through ChangeValue,
 * which updates both copies, revalidates, and then raises ValueChanged. Validation merges the base
 * Validate messages with a min/max range check and shows only the first message.
 */
using Microsoft.AspNetCore.Components;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Views.Base;

namespace Velranex.RecursiveInput.Views.Controls;
public partial class NumberInput : SchemaInputComponentBase<NumberInputComponent> {

    [Inject]
    private Velranex.Core.Interfaces.Services.ILocalizationService localization { get; set; } = default!;

    private double? doubleValue;

    private string Label {
        get {
            return (localization.GetStringOrDefault(Component.Title, string.Empty));
        }
    }

    /// <summary>
    /// A default is applied only when the control is enabled and has no value yet; a disabled
    /// control with no value keeps doubleValue null.
    /// </summary>
    protected override async Task OnInitializedAsync() {
        if (!Disabled && Component.Value == null && Component.DefaultValue != null) {
            await ChangeValue(Component.DefaultValue.Value);
        }
        else if (Component.Value != null) doubleValue = Convert.ToDouble(Component.Value, System.Globalization.CultureInfo.InvariantCulture);
        await base.OnInitializedAsync();
    }
    /// <summary>
    /// Messages from Validate come first, so a base error hides a range error in ErrorText.
    /// </summary>
    protected override async Task ValidateControl() {
        List<string> validations = new(Validate(Component.Value));
        validations.AddRange(CheckValueRange());
        ValidationError = validations.Any();
        ErrorText = validations.FirstOrDefault() ?? string.Empty;
        IsValid = !ValidationError;
        await IsValidChanged.InvokeAsync(IsValid);
    }

    private IEnumerable<string> ValidateValue(double? value) {
        List<string> validations = new(Validate(Component.Value));
        validations.AddRange(CheckValueRange());
        return validations;
    }


    private async Task ChangeValue(double? input) {
        // doubleValue must be set before ValidateControl runs, because CheckValueRange reads
        // doubleValue rather than Component.Value.
        doubleValue = input;
        Component.Value = doubleValue;
        await ValidateControl();
        await ValueChanged.InvokeAsync(Component.Value);
    }

    private IEnumerable<string> CheckValueRange() {
        // A missing bound falls back to the extreme double value, so that side never fails. With
        // MaxValue 10 and a value of 12, only the max message is yielded, formatted with 10. A
        // null doubleValue compares false both ways and yields nothing.
        var max = Component.MaxValue ?? double.MaxValue;
        var min = Component.MinValue ?? double.MinValue;
        if (doubleValue > max)
            yield return (localization.GetString<Velranex.Core.Models.Language.CoreLanguageModel>(x => x.FormBuilder.ValidationMessage.MaxValueError, max));
        if (doubleValue < min)
            yield return (localization.GetString<Velranex.Core.Models.Language.CoreLanguageModel>(x => x.FormBuilder.ValidationMessage.MinValueError, min));
    }
}
