/*
 * Renders a schema container and its child components in one of several layouts. The layout is
 * chosen by the container's DisplayType and by whether the container sits directly in a tab or at
 * the root. Each child is handed to ChildSchemaComponentRenderer with a flag for its own position,
 * so the nesting rules pass down the tree: list children are marked as nested, while tab and grid
 * children are marked as in a tab or root. Nested lists, and nested grids that have a title or
 * description, get a titled expansion panel; the rest render bare. Grid cells take their width
 * from GetCellWidth.
 */
using System.Linq;
using Velranex.RecursiveInput.Models.Containers;
using Velranex.RecursiveInput.Shared;
using Velranex.RecursiveInput.Views.Base;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.RecursiveInput.Views.Controls;

/// <summary>
/// Draws nothing when EvaluatedAsVisible, which comes from the base class, is false; a display type
/// matched by none of the branches below also draws nothing.
/// </summary>
public class Container : SchemaViewComponentBase<ContainerComponent>
{
    /// <summary>
    /// Set by the parent renderer; the default of false means a container given no value is laid
    /// out as nested, with the panel or titled frame that goes with that.
    /// </summary>
    [Parameter] public bool IsInTabOrRootContainer { get; set; } = false;

    /// <summary>
    /// The integers passed to the builder are sequence numbers that Blazor's diff uses to match
    /// frames between renders; each call site keeps its own constant number, so an added call needs
    /// a number not used elsewhere in this method.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (EvaluatedAsVisible)
        {
            // A list directly in a tab or at the root is drawn as a flat, shadowless paper with no
            // title, so the enclosing tab header or page supplies the heading.
            if (Component.DisplayType == ContainerDisplayType.List && IsInTabOrRootContainer)
            {
                __builder.OpenComponent<MudPaper>(0);
                __builder.AddAttribute(1, "Elevation", 0);
                __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    // Null entries in the child list are skipped here, in the panel list and in the
                    // tabs, but not in the grid branches, which give every entry a cell.
                    foreach (var component in Component.Components)
                    {
                        if (component != null)
                        {
                            __builder2.OpenComponent<ChildSchemaComponentRenderer>(3);
                            __builder2.AddAttribute(4, "Model", component);
                            // Children of a list are always passed false, so a list inside a list
                            // is drawn with its own expansion panel rather than flattened.
                            __builder2.AddAttribute(5, "IsInTabOrRootContainer", false);
                            __builder2.CloseComponent();
                        }
                    }
                }
                ));
                __builder.CloseComponent();
            }
            else if (Component.DisplayType == ContainerDisplayType.List)
            {
                // A nested list is framed in a single panel that starts open, with the container's
                // title and description in its header above the children.
                __builder.OpenComponent<MudExpansionPanels>(6);
            __builder.AddAttribute(7, "Class", "my-5");
                __builder.AddAttribute(8, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<MudExpansionPanel>(9);
                __builder2.AddAttribute(10, "Expanded", true);
                __builder2.AddAttribute(11, "Dense", true);
                    __builder2.AddAttribute(12, "TitleContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<MudText>(13);
                        __builder3.AddAttribute(14, "Typo", Typo.h6);
                        // Title and description go through the localization service with an empty
                        // fallback, so a missing entry leaves that header line blank.
                        __builder3.AddAttribute(15, "ChildContent", (RenderFragment)(__builder4 => __builder4.AddContent(16, localization.GetStringOrDefault(Component.Title, ""))));
                        __builder3.CloseComponent();
                // Whitespace between the two header texts, kept from the markup layout.
                __builder3.AddMarkupContent(17, "\r\n                    ");
                        __builder3.OpenComponent<MudText>(18);
                        __builder3.AddAttribute(19, "Typo", Typo.button);
                        __builder3.AddAttribute(20, "ChildContent", (RenderFragment)(__builder4 => __builder4.AddContent(21, localization.GetStringOrDefault(Component.Description, ""))));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.AddAttribute(22, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        foreach (var component in Component.Components)
                        {
                            if (component != null)
                            {
                                __builder3.OpenComponent<ChildSchemaComponentRenderer>(23);
                                __builder3.AddAttribute(24, "Model", component);
                                __builder3.AddAttribute(25, "IsInTabOrRootContainer", false);
                                __builder3.CloseComponent();
                            }
                        }
                    }
                    ));
                    __builder2.CloseComponent();
                }
                ));
                __builder.CloseComponent();
            }
            else if (Component.DisplayType == ContainerDisplayType.TabPanel)
            {
                // Each non-null child becomes one tab whose header shows that child's own title
                // and description, not the container's.
                __builder.OpenComponent<MudTabs>(26);
                __builder.AddAttribute(27, "Color", Color.Primary);
                // KeepPanelsAlive keeps the content of inactive tabs rendered, so inputs in a
                // hidden tab keep their component state when the user switches tabs.
                __builder.AddAttribute(28, "KeepPanelsAlive", true);
                __builder.AddAttribute(29, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    // Where drops null entries before the loop, so a null child produces no empty
                    // tab.
                    foreach (var component in Component.Components.Where(c => c != null))
                    {
                        __builder2.OpenComponent<MudTabPanel>(30);
                        __builder2.AddAttribute(31, "TabContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenElement(32, "div");
                            __builder3.AddAttribute(33, "class", "d-flex flex-column");
                            __builder3.OpenComponent<MudText>(34);
                            __builder3.AddAttribute(35, "Typo", Typo.h6);
                            __builder3.AddAttribute(36, "ChildContent", (RenderFragment)(__builder4 => __builder4.AddContent(37, localization.GetStringOrDefault(component.Title, ""))));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(38, "\r\n                            ");
                            __builder3.OpenComponent<MudText>(39);
                            __builder3.AddAttribute(40, "ChildContent", (RenderFragment)(__builder4 => __builder4.AddContent(41, localization.GetStringOrDefault(component.Description, ""))));
                            __builder3.CloseComponent();
                            __builder3.CloseElement();
                        }
                        ));
                        __builder2.AddAttribute(42, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<ChildSchemaComponentRenderer>(43);
                            __builder3.AddAttribute(44, "Model", component);
                            // The child is marked as in a tab, so a list child draws flat and a
                            // grid child drops its panel, since the tab header already shows their
                            // title.
                            __builder3.AddAttribute(45, "IsInTabOrRootContainer", true);
                            __builder3.CloseComponent();
                        }
                        ));
                        __builder2.CloseComponent();
                    }
                }
                ));
                __builder.CloseComponent();
            }
            else if (Component.DisplayType == ContainerDisplayType.Grid && IsInTabOrRootContainer)
            {
                __builder.OpenComponent<MudGrid>(46);
                __builder.AddAttribute(47, "Justify", Justify.SpaceBetween);
                __builder.AddAttribute(48, "Spacing", 1);
                __builder.AddAttribute(49, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    foreach (var component in Component.Components)
                    {
                        __builder2.OpenComponent<MudItem>(50);
                        // MudBlazor's grid has 12 columns, so xs is the width of each cell;
                        // GetCellWidth turns the wanted number of columns per row into that
                        // width.
                        __builder2.AddAttribute(51, "xs", GetCellWidth(Component.ColumnCount));
                        __builder2.AddAttribute(52, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<ChildSchemaComponentRenderer>(53);
                            __builder3.AddAttribute(54, "Model", component);
                            // Grid cells pass true, so a list in a grid cell is drawn flat and a
                            // grid in a cell is drawn bare.
                            __builder3.AddAttribute(55, "IsInTabOrRootContainer", true);
                            __builder3.CloseComponent();
                        }
                        ));
                        __builder2.CloseComponent();
                    }
                }
                ));
                __builder.CloseComponent();
            }
            else if (Component.DisplayType == ContainerDisplayType.Grid)
            {
                // && binds tighter than ||, so the panel is used when either the title or the
                // description is a non-empty string; a string of only spaces still counts as
                // present.
                if (Component.Title != null && Component.Title.Any() || Component.Description != null && Component.Description.Any())
                {
                    __builder.OpenComponent<MudExpansionPanels>(56);
                __builder.AddAttribute(57, "Class", "my-5");
                    __builder.AddAttribute(58, "ChildContent", (RenderFragment)(__builder2 =>
                    {
                        __builder2.OpenComponent<MudExpansionPanel>(59);
                    __builder2.AddAttribute(60, "Expanded", true);
                    __builder2.AddAttribute(61, "Dense", true);
                        __builder2.AddAttribute(62, "TitleContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<MudText>(63);
                            __builder3.AddAttribute(64, "Typo", Typo.h6);
                            __builder3.AddAttribute(65, "ChildContent", (RenderFragment)(__builder4 => __builder4.AddContent(66, localization.GetStringOrDefault(Component.Title, ""))));
                            __builder3.CloseComponent();
                        __builder3.AddMarkupContent(67, "\r\n                        ");
                            __builder3.OpenComponent<MudText>(68);
                            __builder3.AddAttribute(69, "Typo", Typo.button);
                            __builder3.AddAttribute(70, "ChildContent", (RenderFragment)(__builder4 => __builder4.AddContent(71, localization.GetStringOrDefault(Component.Description, ""))));
                            __builder3.CloseComponent();
                        }
                        ));
                        __builder2.AddAttribute(72, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<MudGrid>(73);
                            __builder3.AddAttribute(74, "Justify", Justify.SpaceBetween);
                            __builder3.AddAttribute(75, "Spacing", 1);
                            __builder3.AddAttribute(76, "ChildContent", (RenderFragment)(__builder4 =>
                            {
                                foreach (var component in Component.Components)
                                {
                                    __builder4.OpenComponent<MudItem>(77);
                                    // Every cell gets the same width from the container's
                                    // ColumnCount, so a row wraps after that many cells.
                                    __builder4.AddAttribute(78, "xs", GetCellWidth(Component.ColumnCount));
                                    __builder4.AddAttribute(79, "ChildContent", (RenderFragment)(__builder5 =>
                                    {
                                        __builder5.OpenComponent<ChildSchemaComponentRenderer>(80);
                                        __builder5.AddAttribute(81, "Model", component);
                                        __builder5.AddAttribute(82, "IsInTabOrRootContainer", true);
                                        __builder5.CloseComponent();
                                    }
                                    ));
                                    __builder4.CloseComponent();
                                }
                            }
                            ));
                            __builder3.CloseComponent();
                        }
                        ));
                        __builder2.CloseComponent();
                    }
                    ));
                    __builder.CloseComponent();
                }
                else
                {
                    // With neither text present, the nested grid is drawn like the root one,
                    // without a panel.
                    __builder.OpenComponent<MudGrid>(83);
                    __builder.AddAttribute(84, "Justify", Justify.SpaceBetween);
                    __builder.AddAttribute(85, "Spacing", 1);
                    __builder.AddAttribute(86, "ChildContent", (RenderFragment)(__builder2 =>
                    {
                        foreach (var component in Component.Components)
                        {
                            __builder2.OpenComponent<MudItem>(87);
                            __builder2.AddAttribute(88, "xs", GetCellWidth(Component.ColumnCount));
                            __builder2.AddAttribute(89, "ChildContent", (RenderFragment)(__builder3 =>
                            {
                                __builder3.OpenComponent<ChildSchemaComponentRenderer>(90);
                                __builder3.AddAttribute(91, "Model", component);
                                __builder3.AddAttribute(92, "IsInTabOrRootContainer", true);
                                __builder3.CloseComponent();
                            }
                            ));
                            __builder2.CloseComponent();
                        }
                    }
                    ));
                    __builder.CloseComponent();
                }
            }
        }
    }

    /// <summary>
    /// Divides the 12 grid columns by the wanted count with integer division: 3 gives 4, 4 gives 3,
    /// and 5 gives 2, so five cells use 10 columns and SpaceBetween spreads the gap; any count from
    /// 7 to 12 gives 1. Null, zero, negative, or values above 12 fall back to 12, one cell per row.
    /// </summary>
    private int GetCellWidth(int? columnCount)
    {
        var width = 12;
        if (columnCount != null && columnCount > 0 && columnCount < 13)
        {
            width = width / columnCount.Value;
        }

        return width;
    }

    /// <summary>
    /// Injected by the framework before the first render; default! only silences the nullable
    /// warning until then.
    /// </summary>
    [Inject] private Core.Interfaces.Services.ILocalizationService localization { get; set; } = default!;
}
