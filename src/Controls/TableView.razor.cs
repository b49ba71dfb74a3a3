/*
 * Renders a read-only table from the model's CellValues, a list of rows of localizable strings. It
 * sits inside a spaced div, with a title and description text above it. When ColumnHeader is set,
 * the first row becomes the thead and the remaining rows form the body. When RowHeader is set, the
 * first cell of each row gets the row-header-element class. Every cell is localized with an empty
 * fallback. The table has no value, so it takes part in no validation.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.RecursiveInput.Models.InformationalComponents;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;


namespace Velranex.RecursiveInput.Views.Controls
{
    public class TableView : SchemaViewComponentBase<TableComponent>
    {
        [Inject]
        private ILocalizationService localization { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!EvaluatedAsVisible)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "my-5");

            builder.OpenComponent<MudText>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, localization.GetStringOrDefault(Component.Title, string.Empty))));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, localization.GetStringOrDefault(Component.Description, string.Empty))));
            builder.CloseComponent();

            builder.OpenComponent<MudSimpleTable>(8);
            // BuildTable runs as a separate RenderFragment with its own builder, so its sequence
            // numbers start again at 0.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)BuildTable);
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void BuildTable(RenderTreeBuilder builder)
        {
            if (Component.ColumnHeader)
            {
                // Marks the first column so the top-left header cell can be styled as a row
                // header.
                bool isFirstCell = true;
                builder.OpenElement(0, "thead");
                builder.OpenElement(1, "tr");
                // With no rows in CellValues the header row stays empty.
                foreach (var header in Component.CellValues.FirstOrDefault() ?? new())
                {
                    builder.OpenElement(2, "th");
                    // With both header flags set, the top-left cell gets the row-header class and
                    // the rest get the column-header class.
                    builder.AddAttribute(3, "class", Component.RowHeader && isFirstCell ? "row-header-element" : "column-header-element");
                    builder.AddContent(4, localization.GetStringOrDefault(header, string.Empty));
                    builder.CloseElement();
                    isFirstCell = false;
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(5, "tbody");
            // For example, with three rows and ColumnHeader set, row 0 is the header and rows 1
            // and 2 form the body. Without ColumnHeader, all three rows go into the body.
            foreach (var row in Component.CellValues.Skip(Component.ColumnHeader ? 1 : 0))
            {
                bool isFirstCell = true;
                builder.OpenElement(6, "tr");
                foreach (var cell in row)
                {
                    builder.OpenElement(7, "td");
                    // Only the first body cell of a row gets a class, and only when RowHeader is
                    // set. Other cells carry no class attribute.
                    if (Component.RowHeader && isFirstCell)
                    {
                        builder.AddAttribute(8, "class", "row-header-element");
                    }
                    builder.AddContent(9, localization.GetStringOrDefault(cell, string.Empty));
                    builder.CloseElement();
                    isFirstCell = false;
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
