/*
 * Full-screen photo view driven by its parent: closing, by the close action or the Escape key,
 * clears PhotoUrl and raises PhotoUrlChanged and OnClose, while previous and next only forward to
 * the parent's callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace WelbeNix.Web.Components.Shared.PhotoViewer
{
    public partial class PhotoViewer
    {
        [Parameter]
        public string PhotoUrl { get; set; } = string.Empty;

        [Parameter]
        public EventCallback OnClose { get; set; }

        [Parameter]
        public EventCallback<string> PhotoUrlChanged { get; set; }

        [Parameter]
        public EventCallback OnPrevious { get; set; }

        [Parameter]
        public EventCallback OnNext { get; set; }

        [Parameter]
        public bool ShowPrevious { get; set; }

        [Parameter]
        public bool ShowNext { get; set; }
        #region [Events]
        protected void Close()
        {
            PhotoUrl = string.Empty;
            PhotoUrlChanged.InvokeAsync();

            OnClose.InvokeAsync();
        }

        /// <summary>
        /// Only the Escape key closes the viewer and every other key is ignored; unlike Close, the
        /// keyboard event is passed on to OnClose.
        /// </summary>
        protected void KeyDown(KeyboardEventArgs e)
        {
            if (e.Key == "Escape")
            {
                PhotoUrl = string.Empty;
                PhotoUrlChanged.InvokeAsync();

                OnClose.InvokeAsync(e);
            }
        }

        protected void Previous()
        {
            OnPrevious.InvokeAsync();
        }

        protected void Next()
        {
            OnNext.InvokeAsync();
        }
        #endregion
    }

}
