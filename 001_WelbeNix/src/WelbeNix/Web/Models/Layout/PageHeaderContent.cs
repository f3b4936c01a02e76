/*
 * Carries a page header's title, back URL, BackHasEvent flag and ordered breadcrumb list, all
 * non-null by default.
 */
using System.Collections.Generic;

using WelbeNix.Web.Models.Layout;

namespace WelbeNix.Web.Models.Layout
{
    public class PageHeaderContent
    {
        public bool BackHasEvent { get; set; } = false;

        public string PageTitle { get; set; } = string.Empty;

        public string BackUrl { get; set; } = string.Empty;

        public List<PageHeaderBreadCrumb> BreadCrumbs { get; set; } = new List<PageHeaderBreadCrumb>();
    }
}
