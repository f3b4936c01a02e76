/*
 * Shows a full-screen overlay with an embedded player whenever EmbedVideoUrl is non-blank, and
 * rebuilds that URL from VideoUrl through VideoHelper.ToYouTubeIframe on each parameter update.
 * The close link and the Escape key both clear the two URLs and then notify the parent through
 * VideoUrlChanged and OnClose, so the next render draws nothing.
 */
using GaldeZa.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace WelbeNix.Web.Components.Shared.YoutubeViewer
{
    public class YoutubeViewer : ComponentBase
    {
        [Parameter]
        public EventCallback OnClose { get; set; }

        [Parameter]
        public string VideoUrl { get; set; } = string.Empty;

        [Parameter]
        public string EmbedVideoUrl { get; set; } = string.Empty;

        [Parameter]
        public EventCallback<string> VideoUrlChanged { get; set; }

        /// <summary>
        /// When VideoUrl is null or empty, EmbedVideoUrl keeps whatever value the parent passed, so
        /// a parent can supply an embed URL directly.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (string.IsNullOrEmpty(VideoUrl) == false)
                EmbedVideoUrl = VideoHelper.ToYouTubeIframe(VideoUrl);

            base.OnParametersSet();
        }

        /// <summary>
        /// Clears local state before raising the callbacks, so a re-render triggered by them finds
        /// a blank embed URL and drops the overlay.
        /// </summary>
        protected void Close()
        {
            VideoUrl = string.Empty;
            EmbedVideoUrl = string.Empty;

            VideoUrlChanged.InvokeAsync();
            OnClose.InvokeAsync();
        }

        /// <summary>
        /// Any key other than Escape is ignored. Unlike Close, this passes the keyboard event args
        /// on to OnClose.
        /// </summary>
        protected void KeyDown(KeyboardEventArgs e)
        {
            if (e.Key == "Escape")
            {
                VideoUrl = string.Empty;
                EmbedVideoUrl = string.Empty;
                VideoUrlChanged.InvokeAsync();
                OnClose.InvokeAsync(e);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Null, empty or whitespace embed URL means no markup at all, which is how clearing
            // the URLs hides the viewer.
            if (string.IsNullOrWhiteSpace(EmbedVideoUrl))
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "youtubeviewer-overlay");
            builder.AddAttribute(2, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDown));
            // A tabindex of 0 makes the overlay div focusable, which it must be to receive the
            // keydown events handled by KeyDown.
            builder.AddAttribute(3, "tabindex", "0");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "holder");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "content");

            builder.OpenElement(8, "a");
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddAttribute(10, "class", "close");
            // The non-breaking space gives the close link a text node instead of leaving it empty.
            builder.AddContent(11, "\u00A0");
            builder.CloseElement();

            builder.OpenElement(12, "iframe");
            builder.AddAttribute(13, "type", "text/html");
            builder.AddAttribute(14, "style", "width: calc(100vw - 50px);height: calc(100vh - 75px);");
            builder.AddAttribute(15, "src", EmbedVideoUrl);
            builder.AddAttribute(16, "frameborder", "0");
            builder.AddAttribute(17, "allowfullscreen", true);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
