/*
 * Shows a schema-driven form inside a MudBlazor dialog by wrapping
 * DynamicFormDialog<SchemaComponentBase> and rendering the schema through a SchemaContainer. Until
 * a real schema is supplied, a localized "please wait" label is passed as the default value. Edits
 * flow back into Value through ValueChanged. Button presses inside the schema reach
 * OnClickActionButton, which hands the dialog instance, the current Value and the pressed function
 * to the inherited OnEventCallback.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.General;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Models.InputComponents;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls;

public class SchemaDialog : DynamicFormDialogBase<SchemaDialog.OnClickDelegate>
{
    /// <summary>
    /// Callers get the dialog instance so they can close or keep it open after handling the button
    /// function.
    /// </summary>
    public delegate void OnClickDelegate(MudDialogInstance dialog, SchemaComponentBase value, ButtonInputComponent.ButtonFunction buttonFunc);
    /// <summary>
    /// Built in OnInitialized and passed as DefaultValue.
    /// </summary>
    SchemaComponentBase? defaultSchema;

    [CascadingParameter]
    MudDialogInstance? MudDialog { get; set; } 
    [Parameter]
    public SchemaComponentBase Value { get ; set ; }
    [Inject]
    ILocalizationService localization { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DynamicFormDialog<SchemaComponentBase>>(0);
        builder.AddAttribute(1, "DefaultValue", defaultSchema);
        // The wrapper's own buttons are hidden, so actions come only from buttons inside the
        // schema via OnClickActionButton.
        builder.AddAttribute(2, "HiddenButtons", true);
        builder.AddAttribute(3, "MaxWidth", MaxWidth.Large);
        builder.AddAttribute(4, "Title", Title);
        builder.AddAttribute(5, "Disabled", Disabled);
        builder.AddAttribute(6, "MudDialog", MudDialog);
        builder.AddAttribute(7, "Value", Value);
        // Keeps Value in step with edits made in the form, so OnClickActionButton reports the
        // latest schema.
        builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<SchemaComponentBase>(this, newValue => Value = newValue));
        // Template called with the schema to render.
        builder.AddAttribute(9, "DialogContent", (RenderFragment<SchemaComponentBase>)(schema => content =>
        {
            content.OpenComponent<SchemaContainer>(10);
            content.AddAttribute(11, "Schema", schema);
            content.AddAttribute(12, "OnClickActionButton", EventCallback.Factory.Create<ButtonInputComponent.ButtonFunction>(this, OnClickActionButton));
            content.AddAttribute(13, "Disabled", Disabled);
            content.AddAttribute(14, "ReadOnly", ReadOnly);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Needs the injected localization service, so it is created here rather than in a field
        // initializer.
        defaultSchema = new LabelComponent()
        {
            Title = localization.GetLocalizedString<CoreLanguageModel>(x => x.General.LoadPleaseWait),
        };
        base.OnInitialized();
    }

    void OnClickActionButton(ButtonInputComponent.ButtonFunction buttonFunction)
    {
        // Throws when the component is rendered outside a cascading MudDialogInstance.
        if(MudDialog is null)
            throw new NullReferenceException("Register schema MudDialog is null!");
        OnEventCallback?.Invoke(MudDialog, Value, buttonFunction);
    }
}
