/*
 * Multi-select autocomplete Blazor component. Typed text that reaches MinimumTextLength characters
 * triggers a debounced POST to ApiRequestUri with a searchterm query parameter, and the returned
 * items are cached per search text and listed as results. Clicking a result, or pressing Enter on
 * the arrow-key highlighted one, adds it to SelectedItems unless an item with the same Id is
 * already there, and each change to that list is reported through SelectedItemsChanged. Every
 * keystroke goes through the InputValue setter, which starts GetItemsAsync, while IsOpen gates
 * both the fetch and the checks that discard late responses. A script outside-click handler
 * registered at initialization calls InvokeClickOutside to close the list, and rendering switches
 * between editable, read-only and disabled layouts.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using System.Net;

namespace WelbeNix.Web.Components.Shared.MultiComplete;

/// <summary>
/// Implements IDisposable so that Dispose can release the DotNetObjectReference handed to script in
/// OnInitializedAsync.
/// </summary>
public class MultiComplete : ComponentBase, IDisposable
{
    #region Properties & Variables

    [Inject] private IJavascriptService JavascriptService { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private IHttpClientService HttpClientService { get; set; }

    [Parameter] public bool IsInFormGroup { get; set; } = true;
    [Parameter] public string FormGroupCssClass { get; set; } = string.Empty;
    [Parameter] public string LabelText { get; set; } = string.Empty;
    [Parameter] public string PlaceHolder { get; set; } = string.Empty;
    [Parameter] public string CssClass { get; set; } = string.Empty;
    [Parameter] public string InputCssClass { get; set; } = string.Empty;
    /// <summary>
    /// Below this many characters no request is sent and the results area asks for more text;
    /// defaults to 3.
    /// </summary>
    [Parameter] public int MinimumTextLength { get; set; } = 3;

    [Parameter] public EventCallback OnFocus{ get; set; }
    [Parameter] public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }
    [Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }
    [Parameter] public EventCallback OnBlur { get; set; }

    /// <summary>
    /// Receives the same SelectedItems list instance that the component mutates in place, not a
    /// copy.
    /// </summary>
    [Parameter] public EventCallback<List<GenericStringItem>> SelectedItemsChanged { get; set; }
    [Parameter] public bool IsRequired { get; set; }
    [Parameter] public bool AllowClear { get; set; }
    [Parameter] public bool AllowEmpty { get; set; }
    [Parameter] public bool AllowNone { get; set; }
    [Parameter] public bool AllowAll { get; set; }
    [Parameter] public bool HasError { get; set; }
    [Parameter] public bool IsReadOnly { get; set; }
    [Parameter] public bool IsDisabled { get; set; }
    [Parameter] public GenderEnum Gender { get; set; } = GenderEnum.Male;

    /// <summary>
    /// Mutated directly by add, remove and clear, and replaced by a new empty list when
    /// OnParametersSet sees a different ApiRequestUri.
    /// </summary>
    [Parameter] public List<GenericStringItem> SelectedItems { get; set; } = new List<GenericStringItem>();
    /// <summary>
    /// Null means nothing is loaded, and the results area then shows a prompt, a loading text or
    /// ErrorMessage; an empty list shows the no-result message instead.
    /// </summary>
    [Parameter] public List<GenericStringItem>? Items { get; set; }
    [Parameter] public string ApiRequestUri { get; set; } = string.Empty;

    /// <summary>
    /// The setter reacts only to a real change and starts GetItemsAsync without awaiting it, so it
    /// returns at once while the search finishes in the background and re-renders itself.
    /// </summary>
    protected string InputValue
    {
        get => inputValue;
        set
        {
            if (value != inputValue)
            {
                inputValue = value;

                GetItemsAsync();
            }
        }
    }
    /// <summary>
    /// True from focus until CloseResult; GetItemsAsync checks it before the delay, after the delay
    /// and after the response.
    /// </summary>
    protected bool IsOpen { get; set; }
    protected string? ErrorMessage { get; set; }
    protected GenericStringItem? PreSelectedItem { get; set; }
    /// <summary>
    /// Keyed by the exact search text with the default case-sensitive comparer, so "Abc" and "abc"
    /// are fetched and stored separately.
    /// </summary>
    protected Dictionary<string, List<GenericStringItem>>? CacheItems { get; set; }

    private string inputValue = string.Empty;
    /// <summary>
    /// Set as the id of the editable root div and passed to script, so an outside-click callback
    /// can be matched to this instance.
    /// </summary>
    private string ClickOutsideId { get; set; } = GuidHelper.GenerateWithoutHyphen();
    /// <summary>
    /// Holds the URI seen at the previous OnParametersSet so that a change of endpoint can be
    /// detected.
    /// </summary>
    private string CurrentApiRequestUri { get; set; } = string.Empty;
    private DotNetObjectReference<MultiComplete>? dotNetObjectReference;

    #endregion

    #region OnParametersSet, OnInitialized & InvokeClickOutside

    /// <summary>
    /// On the first call CurrentApiRequestUri is still empty, so nothing is reset. Later, a switch
    /// from "api/a" to "api/b" clears results, cache, error and selections, because they belong to
    /// the old endpoint.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Si le current est rempli, que les valeurs ont été reçues donc le chargement traité et surtout que l'url est différente
        if (!string.IsNullOrEmpty(CurrentApiRequestUri) && CurrentApiRequestUri != ApiRequestUri)
        {
            Items = null;
            CacheItems = null;
            ErrorMessage = null;
            SelectedItems = new List<GenericStringItem>();
        }

        // Recorded after the comparison, so the next call compares against this value.
        CurrentApiRequestUri = ApiRequestUri;

        base.OnParametersSet();
    }

    protected async override Task OnInitializedAsync()
    {
        dotNetObjectReference = DotNetObjectReference.Create(this);
        // Passes the root div id and the object reference, so the script can call
        // InvokeClickOutside back with that id.
        await JsRuntime.InvokeVoidAsync("utils.outsideClickHandler", ClickOutsideId, dotNetObjectReference);

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Called from script. It acts only when the id matches and the list is open, and
    /// StateHasChanged is needed because the call does not come through a Blazor event handler.
    /// </summary>
    [JSInvokable]
    public void InvokeClickOutside(string senderClickOutsideId)
    {
        if (senderClickOutsideId == ClickOutsideId && IsOpen)
        {
            CloseResult();

            StateHasChanged();
        }
    }

    public void Dispose()
    {
        // Nulling the field makes a second Dispose call do nothing.
        dotNetObjectReference?.Dispose();
        dotNetObjectReference = null;
    }

    #endregion

    #region GetItems, CloseResult

    private async Task GetItemsAsync()
    {
        // Clearing Items first makes the results area show the prompt or loading message while the
        // search runs.
        Items = null;
        ErrorMessage = null;

        if (IsOpen && InputValue.Length >= MinimumTextLength)
        {
            // Si les items ont déjà été récupérés pour se searchterm,on les récupère dans le cache
            if (CacheItems != null && CacheItems.ContainsKey(InputValue))
            {
                // A cache hit returns before any delay or request.
                Items = CacheItems[InputValue];
                ErrorMessage = null;

                StateHasChanged();

                return;
            }

            string userInputValue = InputValue;

            // Debounce: after 500 ms the request goes out only if the text is unchanged. Typing
            // "abc" then "abcd" 200 ms later makes the first call wake, see "abcd", and stop; the
            // second call then sends "abcd" after its own delay.
            await Task.Delay(500);

            if (IsOpen && userInputValue == InputValue)
            {
                string uri = ApiRequestUri;
                // Appends with "?" or "&" depending on whether the URI already has a query string.
                // The term is URL-encoded, so "api/x?type=1" with "a b" becomes
                // "api/x?type=1&searchterm=a+b".
                uri += !uri.Contains('?') ? "?searchterm=" : "&searchterm=";
                uri += WebUtility.UrlEncode(userInputValue);

                // POST with a null body; the search term travels only in the query string.
                var response = await HttpClientService.PostToGenericContentResultAsync<List<GenericStringItem>>(uri, null);

                // Rechecked after the response: if the user typed on or closed the list during the
                // request, the response is neither shown nor cached.
                if (IsOpen && userInputValue == InputValue)
                {
                    if (response.IsOk)
                    {
                        Items = response.Content;
                        ErrorMessage = null;

                        if (CacheItems == null) CacheItems = new Dictionary<string, List<GenericStringItem>>();
                        // Only successful responses are cached, and an existing entry is kept.
                        // Failures are not stored, so the same text is requested again next time.
                        if (!CacheItems.ContainsKey(InputValue)) CacheItems.Add(InputValue, response.Content!);
                    }
                    else
                    {
                        Items = null;
                        ErrorMessage = response.Message;
                    }

                    StateHasChanged();
                }
            }
        }
    }

    private void CloseResult()
    {
        // Returns at once when already closed.
        if (!IsOpen) return;

        // IsOpen is cleared before InputValue is reset, so the setter's GetItemsAsync only clears
        // Items and ErrorMessage instead of fetching.
        IsOpen = false;
        InputValue = string.Empty;
        PreSelectedItem = null;
    }

    #endregion

    #region All Events

    protected async Task FocusAsync(FocusEventArgs e)
    {
        // The list opens before the text is cleared, so any fetch the setter starts already sees
        // IsOpen as true.
        IsOpen = true;
        InputValue = string.Empty;

        await OnFocus.InvokeAsync(e);
    }

    protected async Task KeyDownAsync(KeyboardEventArgs e)
    {
        // Escape and Tab close the list without selecting anything.
        if (e.Key == "Escape" || e.Key == "Tab")
        {
            CloseResult();
        }
        else if (e.Key == "Enter" && PreSelectedItem != null)
        {
            // Enter commits the highlighted item and then drops input focus through
            // JavascriptService. Enter with no highlight falls through to the final else.
            await ItemClickAsync(PreSelectedItem);
            await JavascriptService.ClearFocusAsync();
        }
        else if (e.Key == "ArrowDown")
        {
            // This early return also skips the OnKeyDown callback for this key.
            if (Items == null) return;

            if (PreSelectedItem != null)
            {
                // Lookup by Id. If the highlighted item is missing from Items, the index stays 0
                // and ArrowDown jumps to the second item. With 3 items, a highlight at index 2
                // stays on the last item, and no highlight moves to the first.
                var currentIndex = 0;

                // On get l'item présélectionné dans la liste des items
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Id == PreSelectedItem.Id)
                    {
                        currentIndex = i;
                        break;
                    }
                }

                // On selectionne l'item suivant dans la liste des items
                if (Items.Count > (currentIndex + 1)) PreSelectedItem = Items[currentIndex + 1];
            }
            else if (Items.Count > 0) PreSelectedItem = Items[0];
        }
        else if (e.Key == "ArrowUp")
        {
            if (Items == null) return;

            if (PreSelectedItem != null)
            {
                // ArrowUp stops at the first item and does not start a highlight when none exists.
                var currentIndex = 0;

                // On get l'item présélectionné dans la liste des items
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Id == PreSelectedItem.Id)
                    {
                        currentIndex = i; break;
                    }
                }

                // On selectionne l'item précédent dans la liste des items
                if (currentIndex > 0) PreSelectedItem = Items[currentIndex - 1];
            }
        }
        else PreSelectedItem = null;

        // Each key that gets here is forwarded to the parent after local handling; any key not
        // handled above has already cleared the highlight.
        await OnKeyDown.InvokeAsync(e);
    }

    protected async Task KeyUpAsync(KeyboardEventArgs e)
    {
        await OnKeyUp.InvokeAsync(e);
    }

    protected async Task BlurAsync(FocusEventArgs e)
    {
        await OnBlur.InvokeAsync(e);
    }

    protected async Task ItemClickAsync(GenericStringItem item)
    {
        // Adds the item before closing, and closing then clears the text and the highlight.
        await AddSelectedItemAsync(item);

        CloseResult();
    }

    protected async Task RemoveSelectedItemClickAsync(GenericStringItem item)
    {
        // List.Remove relies on GenericStringItem's equality. The list stays open and the same
        // list instance is passed to the callback.
        SelectedItems.Remove(item);
        await SelectedItemsChanged.InvokeAsync(SelectedItems);
    }

    protected async Task ConstantClearItemClickAsync()
    {
        // Clears all selections in place, constants included, then closes the list.
        SelectedItems.Clear();
        await SelectedItemsChanged.InvokeAsync(SelectedItems);

        CloseResult();
    }

    protected async Task ConstantEmptyItemClickAsync()
    {
        // The item's Id comes from Constants.Empty and its text "Sans" matches the link label, so
        // the duplicate check stops it from being added twice.
        await AddSelectedItemAsync(new GenericStringItem(Constants.Empty.ToString(), "Sans"));

        CloseResult();
    }

    protected async Task ConstantNoneItemClickAsync()
    {
        // The None and All items get Gender-dependent text, the same text the matching link shows.
        await AddSelectedItemAsync(Constants.ToGenericStringItem(Constants.None, Gender));

        CloseResult();
    }

    protected async Task ConstantAllItemClickAsync()
    {
        await AddSelectedItemAsync(Constants.ToGenericStringItem(Constants.All, Gender));

        CloseResult();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// These three setters re-render at once through StateHasChanged.
    /// </summary>
    public void SetErrorState(bool hasError)
    {
        HasError = hasError;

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

    /// <summary>
    /// No re-render and no cache reset here. The next request uses the new URI, but text already in
    /// CacheItems is still served from the cache.
    /// </summary>
    public void SetApiRequestUri(string apiRequestUri)
    {
        ApiRequestUri = apiRequestUri;
    }

    /// <summary>
    /// Like the other Allow setters, it does not re-render, so the constant links change only at
    /// the next render.
    /// </summary>
    public void SetClearAllowed(bool isAllowed)
    {
        AllowClear = isAllowed;
    }

    public void SetEmptyAllowed(bool isAllowed)
    {
        AllowEmpty = isAllowed;
    }

    public void SetNoneAllowed(bool isAllowed)
    {
        AllowNone = isAllowed;
    }

    public void SetAllAllowed(bool isAllowed)
    {
        AllowAll = isAllowed;
    }

    /// <summary>
    /// Constant items share SelectedItems with normal ones, so a single count covers both.
    /// </summary>
    public bool HasSelectedItemOrConstantItem()
    {
        return SelectedItems.Count > 0;
    }
    #endregion

    #region Private Methods

    private async Task AddSelectedItemAsync(GenericStringItem item)
    {
        // Ids are compared case-insensitively, so "abc" and "ABC" count as one entry. A duplicate
        // returns without raising SelectedItemsChanged.
        if (SelectedItems.Find(x => x.Id.Equals(item.Id, StringComparison.InvariantCultureIgnoreCase)) != null) return;

        SelectedItems.Add(item);
        await SelectedItemsChanged.InvokeAsync(SelectedItems);
    }

    #endregion

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Wraps the content in FormGroup, passing Visible from IsInFormGroup and the content as
        // its ChildContent.
        builder.OpenComponent<FormGroup.FormGroup>(0);
        builder.AddComponentParameter(1, "CssClass", FormGroupCssClass);
        builder.AddComponentParameter(2, "IsRequired", IsRequired);
        builder.AddComponentParameter(3, "LabelText", LabelText);
        builder.AddComponentParameter(4, "Visible", IsInFormGroup);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        // Editable only when neither flag is set. When both are set, the read-only layout wins.
        if (!IsReadOnly && !IsDisabled)
        {
            builder.OpenElement(6, "div");
            // Adds "open" while IsOpen is true and "error" while HasError is true to the caller's
            // CssClass.
            builder.AddAttribute(7, "class", $"verticallist multicomplete {CssClass} {(IsOpen ? "open" : "")} {(HasError ? "error" : string.Empty)}");
            builder.AddAttribute(8, "id", ClickOutsideId);

            // Items sélectionnés
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "selected-items");
            foreach (var selectedItem in SelectedItems)
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "item");
                builder.OpenElement(13, "div");
                builder.AddContent(14, selectedItem.Text);
                builder.CloseElement();
                builder.AddMarkupContent(15, "\r\n                        ");
                builder.OpenElement(16, "a");
                // Each remove link captures its own iteration's selectedItem.
                builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveSelectedItemClickAsync(selectedItem)));
                builder.AddContent(18, "x");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(19, "\r\n\r\n            ");

            // Zone de recherche
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "search-holder");
            builder.OpenElement(22, "input");
            builder.AddAttribute(23, "type", "text");
            builder.AddAttribute(24, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, FocusAsync));
            builder.AddAttribute(25, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDownAsync));
            builder.AddAttribute(26, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUpAsync));
            builder.AddAttribute(27, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, BlurAsync));
            builder.AddAttribute(28, "placeholder", PlaceHolder);
            builder.AddAttribute(29, "class", InputCssClass);
            builder.AddAttribute(30, "value", BindConverter.FormatValue(InputValue));
            // Every input event assigns InputValue, which starts the debounced search.
            // SetUpdatesAttributeName marks "value" as the attribute the browser updates.
            builder.AddAttribute(31, "oninput", EventCallback.Factory.CreateBinder(this, value => InputValue = value, InputValue));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(32, "\r\n\r\n                ");

            // Résultats
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "result");
            // With Items null: a prompt if the text is too short, else "loading" if there is no
            // error, else the error text.
            if (Items == null)
            {
                if (InputValue.Length < MinimumTextLength)
                {
                    builder.OpenElement(35, "div");
                    builder.AddAttribute(36, "class", "message");
                    builder.AddContent(37, "Veuillez saisir ");
                    // The count is formatted by Int32Extension.Format and the word is passed with
                    // the same count to StringHelper.Plural.
                    builder.AddContent(38, Int32Extension.Format(MinimumTextLength));
                    builder.AddContent(39, " ");
                    builder.AddContent(40, StringHelper.Plural("caractère", MinimumTextLength));
                    builder.AddContent(41, ".");
                    builder.CloseElement();
                }
                else if (string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    builder.AddMarkupContent(42, "<div class=\"message\">Chargement en cours.</div>");
                }
                else
                {
                    builder.OpenElement(43, "div");
                    builder.AddAttribute(44, "class", "message");
                    builder.AddContent(45, ErrorMessage);
                    builder.CloseElement();
                }
            }
            else if (Items.Count == 0)
            {
                builder.AddMarkupContent(46, "<div class=\"message\">Aucun résultat.</div>");
            }
            else
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "items");
                foreach (var item in Items)
                {
                    builder.OpenElement(49, "a");
                    builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemClickAsync(item)));
                    builder.AddContent(51, item.Text);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Items constants
            if (AllowEmpty || AllowNone || AllowAll || AllowClear)
            {
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "const-items");
                if (AllowClear)
                {
                    builder.OpenElement(54, "a");
                    builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantClearItemClickAsync()));
                    builder.AddContent(56, "Effacer");
                    builder.CloseElement();
                }
                if (AllowEmpty)
                {
                    builder.OpenElement(57, "a");
                    builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantEmptyItemClickAsync()));
                    builder.AddContent(59, "Sans");
                    builder.CloseElement();
                }
                if (AllowNone)
                {
                    builder.OpenElement(60, "a");
                    builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantNoneItemClickAsync()));
                    builder.AddContent(62, Constants.ToString(Constants.None, Gender));
                    builder.CloseElement();
                }
                if (AllowAll)
                {
                    builder.OpenElement(63, "a");
                    builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantAllItemClickAsync()));
                    builder.AddContent(65, Constants.ToString(Constants.All, Gender));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Closes the result div, the search-holder and the root div, so results and constant
            // links sit inside search-holder.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        if (IsReadOnly)
        {
            builder.OpenElement(66, "div");
            // The read-only div carries both CssClass and InputCssClass; its text is the selected
            // texts joined with ", ", and is empty when nothing is selected.
            builder.AddAttribute(67, "class", $"verticallist multicomplete readonly {CssClass} {InputCssClass}");
            // In read-only mode the selected entries are shown as text.
            builder.AddContent(68, string.Join(", ", SelectedItems.ConvertAll(x => x.Text)));
            builder.CloseElement();
            return;
        }

        if (IsDisabled)
        {
            // The disabled layout shows only an empty disabled input. Selections are not shown and
            // the root carries no ClickOutsideId.
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", $"verticallist multicomplete disabled {CssClass}");
            builder.OpenElement(71, "input");
            builder.AddAttribute(72, "type", "text");
            builder.AddAttribute(73, "disabled");
            builder.AddAttribute(74, "class", InputCssClass);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    #endregion
}
