namespace WelbeNix.Web.Models.Layout
{
    /// <summary>
    /// One breadcrumb step; Url is nullable so a step can have no link, unlike the default
    /// constructor which sets an empty string.
    /// </summary>
    public class PageHeaderBreadCrumb
    {
        public string Text { get; set; }
        public string? Url { get; set; }

        /// <summary>
        /// Default constructor that initializes Text and Url to empty strings.
        /// </summary>
        public PageHeaderBreadCrumb()
        {
            Text = string.Empty;
            Url = string.Empty;
        }

        /// <summary>
        /// Parameterized constructor to create a page header breadcrumb with a specific name and URL.
        /// </summary>
        /// <param name="text">The name of the breadcrumb.</param>
        /// <param name="url">The URL to which the breadcrumb links.</param>
        public PageHeaderBreadCrumb(string text, string url)
        {
            // No null checks here, so a null url passed in stays null in Url.
            Text = text;
            Url = url;
        }
    }
}
