/*
 * Exercises single input fields inside SchemaContainer: email and phone text, number range checks
 * and validity reports, slider and switch defaults, and date and time pickers. It checks the type
 * each field stores and that a stored value of any accepted shape fills the picker while staying
 * untouched.
 */
using Bunit;
using MudBlazor;
using Velranex.Core.Views.Components.General;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Controls;

namespace Velranex.RecursiveInput.Views.Tests;

public class InputTests : FormTestBase
{
    /// <summary>
    /// Wraps the given fields in one plain container.
    /// </summary>
    private IRenderedComponent<SchemaContainer> RenderForm(params SchemaComponentBase[] components) =>
        Render<SchemaContainer>(p => p.Add(x => x.Schema, new ContainerComponent { Components = components.ToList() }));

    [Fact]
    public void EmailAndPhoneStoreTypedTextAndEmptyAsNull()
    {
        var email = new SpecificInputComponent { VariableName = "email", InputType = SpecificInputComponent.ValueInputType.Email };
        var phone = new SpecificInputComponent { VariableName = "phone", InputType = SpecificInputComponent.ValueInputType.Phone };
        var cut = RenderForm(email, phone);

        cut.Find("input[type=email]").Input("ada@example.org");
        cut.Find("input[type=tel]").Input("+36 1 234 5678");
        Assert.Equal("ada@example.org", email.Value);
        Assert.Equal("+36 1 234 5678", phone.Value);

        // Clearing the text stores null, not an empty string.
        cut.Find("input[type=email]").Input("");
        Assert.Null(email.Value);
    }

    /// <summary>
    /// 12 is above MaxValue 10 and -1 below MinValue 0, so each shows its bound. An empty entry is
    /// expected to report nothing and leave the value null, DefaultValue 5 notwithstanding.
    /// </summary>
    [Theory]
    [InlineData("12", "The value must not be greater than 10")]
    [InlineData("-1", "The value must not be less than 0")]
    [InlineData("", null)]
    public void NumberOutsideItsRangeShowsTheBoundAndMakesTheFormInvalid(string typed, string? error)
    {
        var reports = new List<bool>();
        var number = new NumberInputComponent { VariableName = "dose", MinValue = 0, MaxValue = 10, DefaultValue = 5 };
        // IsValid starts true, so only a change to invalid should produce a report.
        var cut = Render<SchemaContainer>(p => p
            .Add(x => x.Schema, number)
            .Add(x => x.IsValid, true)
            .Add(x => x.IsValidChanged, v => reports.Add(v)));

        cut.Find("input").Input(typed);

        if (error is null)
        {
            Assert.Empty(reports);
            Assert.Null(number.Value);
        }
        else
        {
            cut.WaitForAssertion(() => Assert.Contains(error, cut.Markup));
            // An out-of-range number gives exactly one report: false.
            Assert.Equal([false], reports);
        }
    }

    [Fact]
    public void SliderAndSwitchApplyDefaultsAndStoreChanges()
    {
        // Defaults are applied on render: the slider stores 3 as a double, and the switch stores
        // true.
        var slider = new SliderInputComponent { VariableName = "pain", DefaultValue = 3, MaxValue = 10 };
        var toggle = new SwitchInputComponent { VariableName = "smoker", DefaultValue = true };
        var cut = RenderForm(slider, toggle);
        Assert.Equal(3d, slider.Value);
        Assert.Equal(true, toggle.Value);

        cut.Find("input[type=range]").Input("7");
        cut.Find("input[type=checkbox]").Change(false);
        Assert.Equal(7d, slider.Value);
        Assert.Equal(false, toggle.Value);
    }

    [Fact]
    public void DateAndTimeFieldsStoreDefaultsAndPicksAsTheirTypes()
    {
        var at = new DateTime(2024, 5, 1, 8, 30, 0);
        var date = new DateTimeInputComponent { InputType = DateTimeInputType.Date, DefaultValue = at };
        var time = new DateTimeInputComponent { InputType = DateTimeInputType.Time, DefaultValue = at };
        var both = new DateTimeInputComponent { InputType = DateTimeInputType.DateTime, DefaultValue = at };
        var seen = new List<object?>();
        // The pickers need MudBlazor's popover provider to render.
        Render<MudPopoverProvider>();
        var cut = Render<SchemaContainer>(p => p
            .Add(x => x.Schema, new ContainerComponent { Components = [date, time, both] })
            .Add(x => x.ValueChanged, () => seen.Add(both.Value)));
        // A Date field keeps only the date part, 2024-05-01 at midnight, and a Time field only
        // 08:30. A DateTime field stores a DateTimeOffset; built from this unspecified-kind
        // DateTime, it carries the local offset.
        Assert.Equal(at.Date, date.Value);
        Assert.Equal(at.TimeOfDay, time.Value);
        Assert.Equal(new DateTimeOffset(at), both.Value);

        // The picker lists follow field order: date pickers [0] date field, [1] combined field;
        // time pickers [0] time field, [1] combined field.
        var datePickers = cut.FindComponents<MudDatePicker>();
        var timePickers = cut.FindComponents<MudTimePicker>();
        cut.InvokeAsync(() => datePickers[0].Instance.DateChanged.InvokeAsync(new DateTime(2025, 2, 3)));
        cut.InvokeAsync(() => timePickers[0].Instance.TimeChanged.InvokeAsync(new TimeSpan(17, 45, 0)));
        cut.InvokeAsync(() => datePickers[1].Instance.DateChanged.InvokeAsync(new DateTime(2025, 2, 3)));
        // Clearing here keeps only the host notifications sent after the combined field's time
        // changes.
        seen.Clear();
        cut.InvokeAsync(() => timePickers[1].Instance.TimeChanged.InvokeAsync(new TimeSpan(17, 45, 0)));

        Assert.Equal(new DateTime(2025, 2, 3), date.Value);
        Assert.Equal(new TimeSpan(17, 45, 0), time.Value);
        // The combined field joins the picked date and time into 2025-02-03 17:45 at the local
        // offset.
        Assert.Equal(new DateTimeOffset(new DateTime(2025, 2, 3, 17, 45, 0)), both.Value);
        // The host never sees the date and time field with its old time after the time is changed.
        Assert.NotEmpty(seen);
        Assert.All(seen, value => Assert.Equal(both.Value, value));
    }

    /// <summary>
    /// Stored values of different shapes paired with the date and time the picker should show. The
    /// +5 offset appears as local time, a date string gives no time, and a time alone gives no
    /// date.
    /// </summary>
    public static TheoryData<DateTimeInputType, object, DateTime?, TimeSpan?> StoredValues() => new()
    {
        { DateTimeInputType.DateTime, new DateTime(2024, 5, 1, 8, 30, 0), new DateTime(2024, 5, 1, 8, 30, 0), new TimeSpan(8, 30, 0) },
        { DateTimeInputType.DateTime, new DateTimeOffset(2024, 5, 1, 8, 30, 0, TimeSpan.FromHours(5)),
            new DateTimeOffset(2024, 5, 1, 8, 30, 0, TimeSpan.FromHours(5)).LocalDateTime, new DateTimeOffset(2024, 5, 1, 8, 30, 0, TimeSpan.FromHours(5)).LocalDateTime.TimeOfDay },
        { DateTimeInputType.Date, "2024-05-01", new DateTime(2024, 5, 1), null },
        { DateTimeInputType.Time, "08:30", null, new TimeSpan(8, 30, 0) },
        { DateTimeInputType.DateTime, new TimeSpan(8, 30, 0), null, new TimeSpan(8, 30, 0) },
    };

    [Theory]
    [MemberData(nameof(StoredValues))]
    public void StoredDateTimeValueOfEachShapeFillsThePickerUnchanged(DateTimeInputType type, object stored, DateTime? shownDate, TimeSpan? shownTime)
    {
        // A value is already stored, so DefaultIsNow must not replace it.
        var field = new DateTimeInputComponent { InputType = type, Value = stored, DefaultIsNow = true };
        Render<MudPopoverProvider>();
        var cut = RenderForm(field);

        var picker = cut.FindComponent<VelranexDateTimePicker>().Instance;
        Assert.Equal(shownDate, picker.DateValue);
        Assert.Equal(shownTime, picker.TimeValue);
        // Assert.Same requires the field to hold the very object stored, not a converted copy.
        Assert.Same(stored, field.Value);
    }
}
