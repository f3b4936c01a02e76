namespace WelbeNix.Web.Models.Layout
{
    /// <summary>
    /// Popup content class to represent popup content with IsVisible, Title, Size and Allowclose and dynamic Content type
    /// </summary>
    public class PopupContent<T>
    {
        /// <summary>
        /// Property to show whether we should show the popup
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Popup title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Popup size
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// Allow close event
        /// </summary>
        public bool AllowClose { get; set; }

        /// <summary>
        /// Content type
        /// </summary>
        public T Content { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PopupContent()
        {
            // The default instance is hidden and cannot be closed, so it is a placeholder until
            // replaced.
            IsVisible = false;
            Title = string.Empty;
            Size = string.Empty;
            AllowClose = false;
            // default! silences nullability: for reference types T, Content is null here despite
            // the non-nullable declaration.
            Content = default!;
        }

        /// <summary>
        /// Constructor with arguments
        /// </summary>
        public PopupContent(T content, string title, string size = "col-4", bool allowClose = true)
        {
            // Building with content always makes the popup visible immediately; by default it is
            // closable and sized with the "col-4" class.
            IsVisible = true;
            Title = title;
            Size = size;
            AllowClose = allowClose;
            Content = content;
        }
    }
}
