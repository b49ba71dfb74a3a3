/*
 * Renders a schema-driven button as a filled MudBlazor button inside a stack, with an optional
 * description text below it, and reports clicks to the parent through ButtonPressed. Nothing is
 * rendered when the control is disabled or its visibility evaluates false. When it is visible,
 * whether the button can be clicked comes from the parent renderer's evaluation of the component's
 * Enabled logic. The button's color and the value sent through ButtonPressed are both chosen from
 * the component's Function.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Helpers;
using Velranex.RecursiveInput.Models.AbstractBases;
using Velranex.RecursiveInput.Models.InputComponents;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls;

public class ActionButton : SchemaViewComponentBase<ButtonInputComponent>
{
	[Inject] private ILocalizationService localization { get; set; } = default!;
	/// <summary>
	/// Raised with the component's Function for each of the five listed functions; any other
	/// Function value raises nothing.
	/// </summary>
	[Parameter] public EventCallback<ButtonInputComponent.ButtonFunction> ButtonPressed { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		// A disabled control is removed from the page entirely, while a control that is visible
		// but not enabled is still shown, with its button greyed out through EvaluatedAsEnabled.
		if (!Disabled && EvaluatedAsVisible)
		{
			// Each sequence number is a constant tied to its place in the source, so Blazor can
			// match elements between renders; reordering or reusing numbers would break diffing.
			__builder.OpenComponent<MudStack>(0);
			__builder.AddAttribute(1, "AlignItems", AlignItems.Stretch);
			__builder.AddAttribute(2, "Justify", Justify.Center);
			__builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
			{
				__builder2.OpenComponent<MudButton>(4);
				__builder2.AddAttribute(5, "DropShadow", false);
				__builder2.AddAttribute(6, "Class", "my-2");
				__builder2.AddAttribute(7, "Variant", Variant.Filled);
				__builder2.AddAttribute(8, "Disabled", !EvaluatedAsEnabled);
				__builder2.AddAttribute(9, "Color", GetButtonColor());
				__builder2.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickButton));
				__builder2.AddAttribute(11, "ChildContent", (RenderFragment)(__builder3 =>
				{
					__builder3.AddContent(12, localization.GetStringOrDefault(Component.Title, ""));
				}));
				__builder2.CloseComponent();
				// The description text is added only when its localized string is non-empty, so a
				// missing description leaves no empty text element under the button.
				if (!string.IsNullOrEmpty( localization.GetStringOrDefault(Component.Description, "")))
				{
					__builder2.OpenComponent<MudText>(13);
					__builder2.AddAttribute(14, "ChildContent", (RenderFragment)(__builder3 =>
					{
						__builder3.AddContent(15, localization.GetStringOrDefault(Component.Description, ""));
					}));
					__builder2.CloseComponent();
				}
			}));
			__builder.CloseComponent();
		}
	}

	private Color GetButtonColor()
	{
		// MoveToNextState is shown as Success and Cancel as Error; every other function, including
		// values not listed, falls back to Info.
		return Component.Function switch
		{
			ButtonInputComponent.ButtonFunction.MoveToNextState => Color.Success,
			ButtonInputComponent.ButtonFunction.NextFromMinorFormList => Color.Info,
			ButtonInputComponent.ButtonFunction.EditSelfAsMinorForm => Color.Info,
			ButtonInputComponent.ButtonFunction.NewMinorForm => Color.Info,
			ButtonInputComponent.ButtonFunction.Cancel => Color.Error,
			_ => Color.Info
		};
	}

	/// <summary>
	/// Treated as enabled when there is no component or no parent renderer to evaluate against;
	/// otherwise the parent evaluates the component's Enabled logic for this component.
	/// </summary>
	private bool EvaluatedAsEnabled => Component == null || ParentRenderer == null || ParentRenderer.EvaluateComponentLogic(Component.Enabled, Component);

	private void ClickButton()
	{
		// Each listed function is passed through unchanged; the default case returns without
		// raising ButtonPressed.
		switch (Component.Function)
		{
			case ButtonInputComponent.ButtonFunction.MoveToNextState:
				ButtonPressed.InvokeAsync(ButtonInputComponent.ButtonFunction.MoveToNextState);
				break;
			case ButtonInputComponent.ButtonFunction.NextFromMinorFormList:
				ButtonPressed.InvokeAsync(ButtonInputComponent.ButtonFunction.NextFromMinorFormList);
				break;
			case ButtonInputComponent.ButtonFunction.EditSelfAsMinorForm:
				ButtonPressed.InvokeAsync(ButtonInputComponent.ButtonFunction.EditSelfAsMinorForm);
				break;
			case ButtonInputComponent.ButtonFunction.NewMinorForm:
				ButtonPressed.InvokeAsync(ButtonInputComponent.ButtonFunction.NewMinorForm);
				break;
			case ButtonInputComponent.ButtonFunction.Cancel:
				ButtonPressed.InvokeAsync(ButtonInputComponent.ButtonFunction.Cancel);
				break;
			default:
				return;
		}
	}
}
