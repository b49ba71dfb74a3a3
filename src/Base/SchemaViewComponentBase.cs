/*
 * Base for schema-driven controls. It holds the schema model, the cascading parent renderer and
 * the Disabled and ReadOnly flags. Visibility is decided by the parent renderer, which evaluates
 * the model's Visible rule. After the first render, an enabled control registers itself with the
 * parent and runs ControlStateChanged once. Dispose removes the registration.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Views.Controls;
using Velranex.RecursiveInput.Views.Controls.Interfaces;
using Microsoft.AspNetCore.Components;

namespace Velranex.RecursiveInput.Views.Base
{
    public class SchemaViewComponentBase<T> : ClinSysComponentBase, Controls.Interfaces.IControl where T : SchemaComponentBase
    {
        /// <summary>
        /// Subclasses move a localized title longer than this out of the field label and into a
        /// separate text above the field.
        /// </summary>
        public const int MAX_LABEL_LENGTH = 24;

        [CascadingParameter]
        protected SchemaComponentRender ParentRenderer { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Parameter]
        public T Component { get; set; }

        [CascadingParameter(Name = "Disabled")]
        public bool Disabled { get; set; }

        [CascadingParameter(Name = "ReadOnly")]
        public bool ReadOnly { get; set; }

        protected bool EvaluatedAsVisible
        {
            get
            {
                // With no model or no parent renderer, the control counts as visible.
                return Component == null || ParentRenderer == null || ParentRenderer.EvaluateComponentLogic(Component.Visible, Component, null, null, false);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender)
            {
                // Disabled controls are never registered, so they also skip this first state
                // refresh.
                if (ParentRenderer != null && !Disabled)
                {
                    ParentRenderer.RegisterChildControl(this);
                    await ControlStateChanged();
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // The null-conditional call covers a control that never had a parent renderer.
            ParentRenderer?.UnRegisterChildControl(this);
        }

        public virtual Task ControlStateChanged()
        {
            base.StateHasChanged();
            return Task.CompletedTask;
        }        
    }
}
