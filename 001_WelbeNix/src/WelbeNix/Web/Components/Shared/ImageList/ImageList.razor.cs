/*
 * Renders a selectable strip of images inside a FormGroup wrapper, where each item's Text is the
 * image source and its Id is the selection value. In editable mode a click on an image stores its
 * Id in SelectedId and raises SelectedIdChanged only when the value actually changes, so a parent
 * can bind to the selection two ways. Parent code holding a reference can switch the error,
 * read-only and disabled states through the public setters, each of which triggers a re-render. A
 * null Items list shows a loading indicator and an empty list shows a message.
 */
using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace WelbeNix.Web.Components.Shared.ImageList
{
    public class ImageList : ComponentBase
    {
        [Parameter]
        public bool IsInFormGroup { get; set; } = true;

        [Parameter]
        public string FormGroupCssClass { get; set; } = string.Empty;

        [Parameter]
        public string LabelText { get; set; } = string.Empty;

        [Parameter]
        public bool IsRequired { get; set; } = false;

        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        [Parameter]
        public List<GenericStringItem>? Items { get; set; }

        [Parameter]
        public bool HasError { get; set; } = false;

        [Parameter]
        public bool IsReadOnly { get; set; } = false;

        [Parameter]
        public bool IsDisabled { get; set; } = false;

        [Parameter]
        public EventCallback<string> SelectedIdChanged { get; set; } = new EventCallback<string>();

        [Parameter]
        public string? SelectedId { get; set; } = null;

        /// <summary>
        /// Reached only from the onclick callback that BuildHolder attaches in editable mode.
        /// </summary>
        protected async Task ItemClickAsync(GenericStringItem item)
        {
            await SetSelectedIdAsync(item.Id);
        }

        /// <summary>
        /// These setters write parameter properties directly, so a later parent render that passes
        /// the same parameter sets it again.
        /// </summary>
        public void SetErrorState(bool hasError)
        {
            this.HasError = hasError;
            StateHasChanged();
        }

        public void SetReadOnly(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
            StateHasChanged();
        }

        public void SetDisabled(bool isDisabled)
        {
            IsDisabled = isDisabled;
            StateHasChanged();
        }

        public bool HasSelectedId()
        {
            return SelectedId != null;
        }

        /// <summary>
        /// Clicking the already selected image, e.g. Id "a" while SelectedId is "a", changes
        /// nothing and raises no callback.
        /// </summary>
        private async Task SetSelectedIdAsync(string value)
        {
            if (value != SelectedId)
            {
                SelectedId = value;
                await SelectedIdChanged.InvokeAsync(SelectedId);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", IsRequired);
            builder.AddComponentParameter(3, "LabelText", LabelText);
            builder.AddComponentParameter(4, "Visible", IsInFormGroup);
            // BuildHolder is passed as the FormGroup's child content, and its sequence numbers
            // continue from 6 so they stay distinct within this component.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildHolder);
            builder.CloseComponent();
        }

        private void BuildHolder(RenderTreeBuilder builder)
        {
            builder.OpenElement(6, "div");
            // The class string keeps its separating spaces even when CssClass is empty or there is
            // no error.
            builder.AddAttribute(7, "class", "imagelist-holder " + CssClass + " " + (HasError ? "error" : string.Empty));

            // A null list is treated as still loading, unlike an empty list.
            if (Items == null)
            {
                builder.OpenComponent<ContentLoading.ContentLoading>(8);
                builder.AddComponentParameter(9, "CssClass", "grey");
                builder.CloseComponent();
            }
            else if (Items.Count == 0)
            {
                builder.AddMarkupContent(10, "<div class=\"message\">Aucune donnée à afficher.</div>");
            }
            else
            {
                foreach (GenericStringItem item in Items)
                {
                    // A null SelectedId never matches, so no image is marked when nothing is
                    // selected.
                    bool isSelected = HasSelectedId() && item.Id == SelectedId;

                    // If both IsReadOnly and IsDisabled are true, the read-only branch wins and
                    // only the selected image is shown.
                    if (!IsReadOnly && !IsDisabled)
                    {
                        builder.OpenElement(11, "img");
                        builder.AddAttribute(12, "src", item.Text);
                        // The lambda captures the loop's item, so each image reports its own Id.
                        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemClickAsync(item)));
                        builder.AddAttribute(14, "class", isSelected ? " selected" : "");
                        builder.CloseElement();
                    }
                    else if (IsReadOnly)
                    {
                        // With no selection, read-only mode renders an empty holder.
                        if (isSelected)
                        {
                            builder.OpenElement(15, "img");
                            builder.AddAttribute(16, "src", item.Text);
                            builder.AddAttribute(17, "class", "selected");
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        builder.OpenElement(18, "img");
                        builder.AddAttribute(19, "src", item.Text);
                        builder.AddAttribute(20, "class", isSelected ? " selected" : "");
                        builder.CloseElement();
                    }
                }
            }

            builder.CloseElement();
        }
    }
}
