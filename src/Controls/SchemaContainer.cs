/*
 * Lays out a schema page: a header with the localized schema title, a centered subtitle with the
 * localized schema description, and a SchemaComponentRender for the schema. The renderer is
 * wrapped in two named cascading values that carry Disabled and ReadOnly down to the rendered
 * controls. When no schema is supplied at initialization, a localized loading label stands in.
 * Validity from the renderer reaches the parent only when it changes, while button presses and
 * value changes are forwarded unchanged.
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

namespace Velranex.RecursiveInput.Views.Controls
{
    public class SchemaContainer : ComponentBase
    {
        [Inject]
        private ILocalizationService localization { get; set; } = null!;

        [Parameter]
        public SchemaComponentBase? Schema { get; set; }

        [Parameter]
        public string Description { get; set; } = string.Empty;

        [Parameter]
        public bool IsValid { get; set; }

        [Parameter]
        public EventCallback<bool> IsValidChanged { get; set; }

        [Parameter]
        public EventCallback<ButtonInputComponent.ButtonFunction> OnClickActionButton { get; set; }

        [Parameter]
        public EventCallback ValueChanged { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public bool ReadOnly { get; set; } = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ContentHeader>(0);
            builder.AddAttribute(1, "HeaderText", localization.GetStringOrDefault(Schema?.Title, ""));
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");
            builder.OpenComponent<MudText>(3);
            builder.AddAttribute(4, "Typo", Typo.subtitle1);
            builder.AddAttribute(5, "Align", Align.Center);
            builder.AddAttribute(6, "Class", "my-3");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(descriptionBuilder =>
            {
                descriptionBuilder.AddContent(8, localization.GetStringOrDefault(Schema?.Description, ""));
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\r\n");
            // The names "Disabled" and "ReadOnly" must match the CascadingParameter names on
            // SchemaComponentRender. Because both cascades are fixed, descendants take the values
            // when they initialize and are not re-rendered if these parameters change later.
            builder.OpenComponent<CascadingValue<bool>>(10);
            builder.AddAttribute(11, "Value", Disabled);
            builder.AddAttribute(12, "Name", "Disabled");
            builder.AddAttribute(13, "IsFixed", true);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(disabledBuilder =>
            {
                disabledBuilder.OpenComponent<CascadingValue<bool>>(15);
                disabledBuilder.AddAttribute(16, "Value", ReadOnly);
                disabledBuilder.AddAttribute(17, "Name", "ReadOnly");
                disabledBuilder.AddAttribute(18, "IsFixed", true);
                disabledBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(readOnlyBuilder =>
                {
                    readOnlyBuilder.OpenComponent<SchemaComponentRender>(20);
                    readOnlyBuilder.AddAttribute(21, "IsValidChanged", EventCallback.Factory.Create<bool>(this, OnIsValidChanged));
                    readOnlyBuilder.AddAttribute(22, "ButtonPressed", EventCallback.Factory.Create<ButtonInputComponent.ButtonFunction>(this, OnClickActionButton));
                    readOnlyBuilder.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create(this, ValueChanged));
                    readOnlyBuilder.AddAttribute(24, "Model", Schema);
                    readOnlyBuilder.CloseComponent();
                }));
                disabledBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // OnInitialized runs once, so the placeholder replaces a null Schema only on first
            // initialization; a later parameter update assigns Schema again.
            if (Schema is null)
            {
                Schema = new LabelComponent { Title = localization.GetLocalizedString<CoreLanguageModel>(x => x.General.LoadPleaseWait) };
            }
        }

        /// <summary>
        /// Reports are deduplicated. With IsValid false, a report of true sets IsValid and invokes
        /// the callback once, and a repeated true is then dropped. IsValid is written locally, so a
        /// later parent render that passes its own value overwrites it.
        /// </summary>
        private async Task OnIsValidChanged(bool isValid)
        {
            if (isValid != IsValid)
            {
                IsValid = isValid;
                await IsValidChanged.InvokeAsync(IsValid);
            }
        }
    }
}
