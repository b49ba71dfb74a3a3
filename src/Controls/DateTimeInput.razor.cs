/*
 * Edits a date, time or date-time value of a schema input through a picker, keeping the date and
 * time halves in two separate fields. On initialization it loads Component.Value into those
 * halves, or, for an enabled input, a default value or the current time, which is then pushed out
 * at once. Each picker edit updates one half and calls ChangeValue. ChangeValue recombines the
 * halves according to InputType, writes Component.Value, validates, then raises ValueChanged.
 */
using System;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.General;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls;

public class DateTimeInput : SchemaInputComponentBase<DateTimeInputComponent>
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (EvaluatedAsVisible)
        {
            // Labels longer than MAX_LABEL_LENGTH are shown as a separate text line above the
            // picker, and the picker itself then gets an empty label.
            if (Label.Length > MAX_LABEL_LENGTH)
            {
                __builder.OpenComponent<MudText>(0);
                __builder.AddAttribute(1, "Class", "mt-3");
                __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 => __builder2.AddContent(3, Label)));
                __builder.CloseComponent();
            }

            __builder.OpenComponent<VelranexDateTimePicker>(4);
            __builder.AddAttribute(5, "ControlType", PickerType);
            __builder.AddAttribute(6, "DateValue", tempDateValue);
            __builder.AddAttribute(7, "TimeValue", tempTimeValue);
            __builder.AddAttribute(8, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, DateValueChanged));
            __builder.AddAttribute(9, "TimeValueChanged", EventCallback.Factory.Create<TimeSpan?>(this, TimeValueChanged));
            __builder.AddAttribute(10, "Error", ValidationError);
            __builder.AddAttribute(11, "ErrorText", ErrorText);
            __builder.AddAttribute(12, "Clearable", true);
            // ReadOnly follows Disabled, the same flag that stops defaults being written on
            // startup.
            __builder.AddAttribute(13, "ReadOnly", Disabled);
            __builder.AddAttribute(14, "HelperText", localization.GetStringOrDefault(Component.Description, ""));
            __builder.AddAttribute(15, "LabelText", Label.Length <= MAX_LABEL_LENGTH ? Label : string.Empty);
            __builder.CloseComponent();
        }
    }

    [Inject] private ILocalizationService localization { get; set; } = default!;

    /// <summary>
    /// Any InputType other than the three listed throws when this property is read, which happens
    /// on every render.
    /// </summary>
    private VelranexDateTimePicker.VelranexDateTimeType PickerType =>
        Component.InputType switch
        {
            DateTimeInputType.Date => VelranexDateTimePicker.VelranexDateTimeType.Date,
            DateTimeInputType.DateTime => VelranexDateTimePicker.VelranexDateTimeType.DateTime,
            DateTimeInputType.Time => VelranexDateTimePicker.VelranexDateTimeType.Time,
            _ => throw new Exception("Invalid enum value")
        };

    /// <summary>
    /// The two halves of the value between picker events; in DateTime mode the date field may carry
    /// a time of day, but ChangeValue uses only its Date.
    /// </summary>
    private DateTime? tempDateValue;
    private TimeSpan? tempTimeValue;

    private string Label =>
            localization.GetStringOrDefault(Component.Title, string.Empty);

    protected override async Task OnInitializedAsync()
    {
        if (Component.Value != null)
        {
            // An existing value is only loaded into the halves, with no ChangeValue, so no
            // validation or ValueChanged runs for it. A default or the current time is written
            // back and announced, but only for an enabled input; a disabled input with no value
            // stays empty.
            SetValue(Component.Value);
        }
        else if (!Disabled && Component.DefaultValue != null)
        {
            SetValue(Component.DefaultValue);
            await ChangeValue();
        }
        else if (!Disabled && Component.DefaultIsNow)
        {
            SetValue(DateTime.Now);
            await ChangeValue();
        }

        base.OnInitialized();
    }

    /// <summary>
    /// Values of any type other than the four handled here leave both halves unchanged.
    /// </summary>
    private void SetValue(object value)
    {
        if (value is DateTime dtValue)
        {
            switch (Component.InputType)
            {
                case DateTimeInputType.Time:
                    tempTimeValue = dtValue.TimeOfDay;
                    break;
                case DateTimeInputType.Date:
                    tempDateValue = dtValue.Date;
                    break;
                case DateTimeInputType.DateTime:
                    tempDateValue = dtValue;
                    tempTimeValue = dtValue.TimeOfDay;
                    break;
            }
        }
        else if (value is DateTimeOffset dtoValue)
        {
            switch (Component.InputType)
            {
                case DateTimeInputType.Time:
                    // For Date and Time the offset's own clock reading is kept, while DateTime
                    // converts to the local time zone first.
                    tempTimeValue = dtoValue.TimeOfDay;
                    break;
                case DateTimeInputType.Date:
                    tempDateValue = dtoValue.Date;
                    break;
                case DateTimeInputType.DateTime:
                    tempDateValue = dtoValue.LocalDateTime;
                    tempTimeValue = dtoValue.LocalDateTime.TimeOfDay;
                    break;
            }
        }
        else if (value is TimeSpan tsValue)
        {
            tempTimeValue = tsValue;
        }
        else if (value is string strValue)
        {
            switch (Component.InputType)
            {
                case DateTimeInputType.Time:
                    // The Parse calls throw FormatException on text they cannot read, and during
                    // initialization that exception propagates out of OnInitializedAsync.
                    tempTimeValue = TimeSpan.Parse(strValue);
                    break;
                case DateTimeInputType.Date:
                    tempDateValue = DateTime.Parse(strValue);
                    break;
                case DateTimeInputType.DateTime:
                    // A string with an offset is converted to local time, while one without an
                    // offset is taken as already local.
                    tempDateValue = DateTimeOffset.Parse(strValue).LocalDateTime;
                    tempTimeValue = tempDateValue.Value.TimeOfDay;
                    break;
            }
        }
    }

    private async Task DateValueChanged(DateTime? newValue)
    {
        tempDateValue = newValue;
        await ChangeValue();
    }

    private async Task TimeValueChanged(TimeSpan? newValue)
    {
        tempTimeValue = newValue;
        await ChangeValue();
    }

    /// <summary>
    /// Builds the outgoing value by InputType: a TimeSpan for Time, a DateTime at midnight for
    /// Date, and a DateTimeOffset for DateTime; when the half that mode reads is null, the value is
    /// null. The model is written before ValidateControl and before ValueChanged, so both run once
    /// Component.Value holds the new value.
    /// </summary>
    private async Task ChangeValue()
    {
        object? value = null;
        switch (Component.InputType)
        {
            case DateTimeInputType.Time:
                if (tempTimeValue != null)
                {
                    value = tempTimeValue.Value;
                }

                break;
            case DateTimeInputType.Date:
                if (tempDateValue != null)
                {
                    value = tempDateValue.Value.Date;
                }

                break;
            case DateTimeInputType.DateTime:
                if (tempDateValue != null)
                {
                    // For DateTime, the date part's day is joined with the time part, so the value
                    // is null whenever the date is cleared, whatever the time part holds. The
                    // offset comes from the DateTime's Kind, which is the local offset for
                    // unspecified or local values.
                    value = new DateTimeOffset(tempDateValue.Value.Date + (tempTimeValue ?? TimeSpan.Zero));
                }

                break;
        }

        Component.Value = value;

        await ValidateControl();

        await ValueChanged.InvokeAsync(Component.Value);
    }
}
