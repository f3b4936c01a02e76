/*
 * A Blazor component that displays the rows and paging held in ListingData. Row actions, sorting,
 * page changes and result-per-page changes are not applied here; they are passed to the parent
 * through EventCallbacks. Checkbox selection is the exception: it edits ListingData.CheckedValues
 * in place. On initialization the component registers with a JavaScript outside-click handler,
 * which later calls InvokeClickOutside to close the result-per-page panel, and Dispose releases
 * the object reference that handler holds.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.ToolTip;

namespace WelbeNix.Web.Components.Shared.Listing
{
    public partial class Listing : IDisposable
    {
        public Listing()
        {
            ListingData = null;
            CssClass = string.Empty;
            IsReadOnly = false;

            ResultPerPageIsVisible = false;
            // Each instance gets its own hyphen-free id for its result-per-page panel, so
            // InvokeClickOutside can tell its own panel apart from those of other listings on the
            // page.
            ResultPerPageClickOutsideId = GuidHelper.GenerateWithoutHyphen();
        }

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Parameter]
        public EventCallback<OnListingActionClickArgs> OnListingActionClick { get; set; }

        [Parameter]
        public EventCallback<OnListingSortClickArgs> OnListingSortClick { get; set; }

        [Parameter]
        public EventCallback<OnListingGotoPageClickArgs> OnListingGotoPageClick { get; set; }

        [Parameter]
        public EventCallback<OnListingSetResultPerPageClickArgs> OnListingSetResultPerPageClick { get; set; }

        [Parameter]
        public ListingData ListingData { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public bool IsReadOnly { get; set; }

        protected bool ResultPerPageIsVisible { get; set; }
        protected string ResultPerPageClickOutsideId { get; set; }
        private DotNetObjectReference<Listing>? dotNetObjectReference;
        protected override async Task OnInitializedAsync()
        {
            // The reference must exist before the JavaScript call, because the handler uses it to
            // call InvokeClickOutside on this instance.
            dotNetObjectReference = DotNetObjectReference.Create(this);
            await JsRuntime.InvokeVoidAsync("utils.outsideClickHandler", ResultPerPageClickOutsideId, dotNetObjectReference);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Setting the field to null after disposing makes a second Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            dotNetObjectReference?.Dispose();
            dotNetObjectReference = null;
        }
        /// <summary>
        /// Called from JavaScript rather than through a Blazor event, so the component does not
        /// re-render by itself and StateHasChanged is needed after the panel is closed.
        /// </summary>
        [JSInvokable]
        public void InvokeClickOutside(string senderClickOutsideId)
        {
            // The panel closes only when the click belongs to this panel's id and the panel is
            // open; any other id is ignored.
            if ((senderClickOutsideId == ResultPerPageClickOutsideId) && ResultPerPageIsVisible)
            {
                ResultPerPageIsVisible = false;
                StateHasChanged();
            }
        }
        /// <summary>
        /// The default action is wrapped in a ListingAction built with two empty strings and then
        /// follows the same path as any other action.
        /// </summary>
        protected async Task DefaultActionClick(string RowIdentifierValue)
        {
            await ActionClick(new ListingAction(ListingData.DefaultAction, string.Empty, string.Empty), RowIdentifierValue);
        }
        protected async Task ActionClick(ListingAction action, string RowIdentifierValue)
        {
            // The event is awaited, so an error in the parent's handler reaches the renderer.
            await OnListingActionClick.InvokeAsync(new OnListingActionClickArgs()
            {
                Action = action,
                RowIdentifierValue = RowIdentifierValue,
            });
        }
        protected async Task SortClick(string columnName, SortDirectionEnum sortDirection)
        {
            await OnListingSortClick.InvokeAsync(new OnListingSortClickArgs()
            {
                ColumnName = columnName,
                SortDirection = sortDirection
            });
        }
        protected async Task GotoPageClick(int pageIndex)
        {
            await OnListingGotoPageClick.InvokeAsync(new OnListingGotoPageClickArgs()
            {
                PageIndex = pageIndex
            });
        }
        protected async Task SetResultPerPageClick(ResultPerPageEnum resultPerPage)
        {
            // The panel closes whether or not the value changes; choosing the size already in use
            // raises no event.
            ResultPerPageIsVisible = false;
            if (ListingData.Paging.ResultPerPage != resultPerPage)
            {
                await OnListingSetResultPerPageClick.InvokeAsync(new OnListingSetResultPerPageClickArgs()
                {
                    ResultPerPage = resultPerPage
                });
            }
        }
        protected async Task ToggleResultPerPageClickAsync()
        {
            await Task.Delay(100); //Rajouter delay pour laisser le temps au mauvais click du ListingToolSelect de firer pour le MonoSelect de la tool, sinon il réouvre le listing toolsaprès que le outsideClickHandler eu fermé le panel de la tool
            // Each call flips visibility, so the same button both opens and closes the panel.
            ResultPerPageIsVisible = BooleanExtension.Reverse(ResultPerPageIsVisible);
        }
        public void SetReadOnly(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
        }
        /// <summary>
        /// checkValue must be a boolean or the cast throws. Clearing first means checking selects
        /// exactly the current rows, and unchecking leaves the list empty.
        /// </summary>
        public void CheckAll(object checkValue)
        {
            var isChecked= (bool)checkValue;
            ListingData.CheckedValues.Clear();
            if (isChecked)
            {
                ListingData.CheckedValues.AddRange(ListingData.Rows.ConvertAll(x => x.RowIdentifierValue));
            }
        }
        /// <summary>
        /// Add and remove are guarded, so CheckedValues never holds a duplicate; for example,
        /// checking row "7" twice leaves one entry.
        /// </summary>
        public void CheckRow(ChangeEventArgs e, string rowIdentifierValue)
        {
            var isChecked = (bool)e.Value;
            if (isChecked && !ListingData.CheckedValues.Contains(rowIdentifierValue))
            {
                ListingData.CheckedValues.Add(rowIdentifierValue);
            }
            else if (!isChecked && ListingData.CheckedValues.Contains(rowIdentifierValue))
            {
                ListingData.CheckedValues.Remove(rowIdentifierValue);
            }
        }
    }
}
