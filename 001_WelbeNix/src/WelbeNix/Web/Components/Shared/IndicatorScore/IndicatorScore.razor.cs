/*
 * Renders a score tile as nested divs: an outer div with an optional inline background colour, an
 * inner content div, and two child divs showing the Title and Value text, each taking its own CSS
 * class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WelbeNix.Web.Components.Shared.IndicatorScore;

public class IndicatorScore : ComponentBase
{
    [Parameter]
    public string CssClass { get; set; } = string.Empty;

    [Parameter]
    public string ContentCssClass { get; set; } = string.Empty;

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string TitleCssClass { get; set; } = string.Empty;

    [Parameter]
    public string Value { get; set; } = string.Empty;

    [Parameter]
    public string ValueCssClass { get; set; } = string.Empty;

    [Parameter]
    public string BgColor { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With BgColor "red" the style becomes "background-color :red;", and with an empty BgColor
        // the style attribute is still added but holds an empty string.
        string style = string.IsNullOrEmpty(BgColor) ? "" : "background-color :" + BgColor + ";";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "indicator-score " + CssClass);
        builder.AddAttribute(2, "style", style);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "content " + ContentCssClass);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", TitleCssClass);
        builder.AddContent(7, Title);
        builder.CloseElement();

        // Whitespace inserted between the title and value divs, as markup rather than text.
        builder.AddMarkupContent(8, "\r\n        ");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", ValueCssClass);
        builder.AddContent(11, Value);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
