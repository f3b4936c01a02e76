/*
 * Renders a page header from a PageHeaderContent model: an optional back link, a left slot for
 * caller content, a breadcrumb trail of NavLinks, the page title and a trailing slot, then a
 * spacer div. Nothing renders while Content is null, and Back_OnClick does nothing then either.
 * The back link either raises OnBack or navigates to Content.BackUrl, depending on
 * Content.BackHasEvent, so a caller that sets BackHasEvent must also bind OnBack.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Web.Models.Layout;

namespace WelbeNix.Web.Components.Layout
{
    public class PageHeader : ComponentBase {
        #region VARIABLES
        [Inject]
        NavigationManager? NavigationManager { get; set; }
        #endregion
        #region PARAMETERS
        [Parameter] public EventCallback OnBack { get; set; }
        [Parameter] public RenderFragment? LeftChildContent { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public PageHeaderContent? Content { get; set; }
        #endregion

        /// <summary>
        /// Handler for the back link, which only exists when BackUrl is non-empty, so it runs only
        /// in that case even when the callback path is chosen.
        /// </summary>
        protected void Back_OnClick() {
            if (Content == null) return;

            if (Content.BackHasEvent) OnBack.InvokeAsync();
            else NavigationManager.NavigateTo(Content.BackUrl, false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            if (Content == null) return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-header");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "page-title");

            // A non-empty BackUrl is what shows the back link, so a page that only wants the
            // OnBack callback still needs some BackUrl set.
            if (!string.IsNullOrEmpty(Content.BackUrl)) {
                builder.OpenElement(4, "a");
                builder.AddAttribute(5, "id", "aBack");
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Back_OnClick));
                builder.AddAttribute(7, "class", "color-white border-blue btn-ico ico-back-blue");
                // The non-breaking space gives the icon-only link some content.
                builder.AddContent(8, "\u00A0");
                builder.CloseElement();
            }

            builder.AddContent(9, LeftChildContent);

            builder.OpenElement(10, "div");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "breadcrumbs");
            for (int index = 0; index < Content.BreadCrumbs.Count; index++) {
                var breadCrumb = Content.BreadCrumbs[index];
                builder.OpenComponent<NavLink>(13);
                builder.AddAttribute(14, "href", breadCrumb.Url);
                // The crumb is taken into a local on each pass, so each fragment renders its own
                // crumb's text rather than the last one's.
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(16, breadCrumb.Text)));
                builder.CloseComponent();
                // The separator goes only between crumbs: with three crumbs, indexes 0 and 1 are
                // followed by "/ " and index 2 is not.
                if (index < Content.BreadCrumbs.Count - 1) builder.AddMarkupContent(17, "<span>/ </span>");
            }
            builder.CloseElement();

            builder.OpenElement(18, "h1");
            builder.AddContent(19, Content.PageTitle);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddContent(20, ChildContent);
            builder.CloseElement();

            // The spacer is emitted after the page-header div closes, as its sibling rather than
            // its child.
            builder.AddMarkupContent(21, "<div class=\"page-header-reserved-height\"></div>");
        }
    }
}
