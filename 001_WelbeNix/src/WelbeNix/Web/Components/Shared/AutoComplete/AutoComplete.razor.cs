/*
 * Renders a text input whose dropdown lists suggestions fetched over HTTP, plus optional constant
 * entries to clear the value or pick an empty, none or all value. Typing sets InputValue, whose
 * setter starts GetItemsAsync; that waits 500 ms, checks the text is unchanged, posts to
 * ApiRequestUri with a searchterm parameter and caches the result by typed text. Focus opens the
 * list and blanks the text, while a choice, Escape, Tab or a click outside closes it, and
 * CloseResult then rewrites the text from SelectedItem. SelectedItem passes through GetFinalItems
 * wherever it is set, so null becomes the configured default, and PreSelectedItem holds the
 * keyboard highlight until Enter commits it.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net;

namespace WelbeNix.Web.Components.Shared.AutoComplete
{
    /// <summary>
    /// Implements IDisposable so that the DotNetObjectReference handed to the JavaScript
    /// click-outside handler is released when the component is removed.
    /// </summary>
    public class AutoComplete : ComponentBase, IDisposable
    {
        /// <summary>
        /// Null before OnInitializedAsync runs and again after Dispose.
        /// </summary>
        private DotNetObjectReference<AutoComplete>? dotNetObjectReference;
        #region injections

        [Inject]
        private IJavascriptService JavascriptService { get; set; }
        [Inject]
        private IJSRuntime JsRuntime { get; set; }
        [Inject]
        private IHttpClientService HttpClientService { get; set; }

        #endregion

        #region parameters transmis par appelant

        /// <summary>
        /// Passed to the FormGroup wrapper as Visible; the input itself is rendered either way.
        /// </summary>
        [Parameter]
        public bool IsInFormGroup { get; set; } = true;

        [Parameter]
        public string FormGroupCssClass { get; set; } = string.Empty;

        [Parameter]
        public string LabelText { get; set; } = string.Empty;

        [Parameter]
        public string PlaceHolder { get; set; } = string.Empty;

        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        [Parameter]
        public string InputCssClass { get; set; } = string.Empty;

        /// <summary>
        /// Below this length no request is sent and the panel shows a prompt with this count; with
        /// the default 3, typing "ab" shows the prompt and "abc" starts a search.
        /// </summary>
        [Parameter]
        public int MinimumTextLength { get; set; } = 3;

        [Parameter]
        public EventCallback OnFocus { get; set; }

        [Parameter]
        public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }

        [Parameter]
        public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }

        [Parameter]
        public EventCallback OnBlur { get; set; }

        /// <summary>
        /// Raised by SetSelectedItemAsync only when the chosen item differs by reference from the
        /// current one; the default substitution in OnParametersSet does not raise it.
        /// </summary>
        [Parameter]
        public EventCallback<GenericStringItem> SelectedItemChanged { get; set; }

        /// <summary>
        /// Changing this after it was first set clears Items, CacheItems, ErrorMessage and
        /// SelectedItem in OnParametersSet, so results from the old endpoint are not reused.
        /// </summary>
        [Parameter]
        public string ApiRequestUri { get; set; } = string.Empty;

        [Parameter]
        public bool IsRequired { get; set; }

        [Parameter]
        public bool AllowClear { get; set; }

        /// <summary>
        /// Each Allow flag adds a constant entry under the results and also gates the matching
        /// Is...Selected check, so a constant Id is treated as a normal item when its flag is off.
        /// </summary>
        [Parameter]
        public bool AllowEmpty { get; set; }

        [Parameter]
        public bool AllowNone { get; set; }

        [Parameter]
        public bool AllowAll { get; set; }

        /// <summary>
        /// GetFinalItems applies these in order Empty, None, All and then DefaultItem, so the first
        /// true flag wins when SelectedItem is null.
        /// </summary>
        [Parameter]
        public bool EmptyDefaultItem { get; set; }

        [Parameter]
        public bool NoneDefaultItem { get; set; }

        [Parameter]
        public bool AllDefaultItem { get; set; }

        [Parameter]
        public GenericStringItem DefaultItem { get; set; }

        /// <summary>
        /// Null means nothing to list yet, which renders the prompt, a loading message or
        /// ErrorMessage; an empty list renders the no-result message.
        /// </summary>
        [Parameter]
        public List<GenericStringItem> Items { get; set; }

        [Parameter]
        public GenericStringItem SelectedItem { get; set; }

        [Parameter]
        public GenderEnum Gender { get; set; } = GenderEnum.Male;

        [Parameter]
        public bool HasError { get; set; } = false;

        [Parameter]
        public bool IsReadOnly { get; set; } = false;

        [Parameter]
        public bool IsDisabled { get; set; } = false;

        #endregion

        #region variables internes

        private string inputValue = string.Empty;

        /// <summary>
        /// The setter acts only on a real change and starts GetItemsAsync without awaiting it, so
        /// it returns at once while the delayed search runs on its own.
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
        /// Random id used as the wrapper div id and compared in InvokeClickOutside, so each
        /// instance reacts only to clicks outside its own region.
        /// </summary>
        private string ClickOutsideId { get; set; } = GuidHelper.GenerateWithoutHyphen();

        /// <summary>
        /// Last ApiRequestUri seen by OnParametersSet; it starts empty so the first assignment does
        /// not count as a change.
        /// </summary>
        private string CurrentApiRequestUri { get; set; } = string.Empty;

        protected bool IsOpen { get; set; }

        protected string ErrorMessage { get; set; }

        /// <summary>
        /// While non-null it, not SelectedItem, gets the selected class, and Enter commits it.
        /// </summary>
        protected GenericStringItem PreSelectedItem { get; set; }

        /// <summary>
        /// Keyed by the exact typed text; created on the first successful response and discarded
        /// when ApiRequestUri changes.
        /// </summary>
        protected Dictionary<string, List<GenericStringItem>> CacheItems { get; set; }

        #endregion

        #region methodes Blazor

        protected override async Task OnInitializedAsync()
        {
            // Registers the wrapper div id with the JS handler. The handler calls
            // InvokeClickOutside, which closes the list on a click outside. The
            // DotNetObjectReference created here is disposed in Dispose.
            dotNetObjectReference = DotNetObjectReference.Create(this);
            await JsRuntime.InvokeVoidAsync("utils.outsideClickHandler", ClickOutsideId, dotNetObjectReference);

            await base.OnInitializedAsync();
        }

        public void Dispose()
        {
            dotNetObjectReference?.Dispose();
            dotNetObjectReference = null;
        }

        /// <summary>
        /// When ApiRequestUri moves from "a" to "b", items, cache, error and selection are cleared.
        /// The selection and text are refreshed only while the list is closed, so a parent render
        /// during a search does not overwrite what the user is typing.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (!string.IsNullOrEmpty(CurrentApiRequestUri))
            {
                if (CurrentApiRequestUri != ApiRequestUri)
                {
                    Items = null;
                    CacheItems = null;
                    ErrorMessage = null;
                    SelectedItem = null;
                }
            }

            CurrentApiRequestUri = ApiRequestUri;

            if (!IsOpen)
            {
                SelectedItem = GetFinalItems(SelectedItem);
                UpdateInputValue();
            }

            base.OnParametersSet();
        }
        /// <summary>
        /// Reached from JavaScript with the id of the region the click fell outside of;
        /// StateHasChanged is needed because a call from JavaScript does not trigger a render by
        /// itself.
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
        #endregion

        #region rendu

        /// <summary>
        /// Sequence numbers are fixed constants per element, so the renderer can diff correctly
        /// whichever branch of BuildContent runs.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", IsRequired);
            builder.AddComponentParameter(3, "LabelText", LabelText);
            builder.AddComponentParameter(4, "Visible", IsInFormGroup);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Chooses one of three layouts: the editable input with its result panel when neither flag
        /// is set, plain text when IsReadOnly, and an empty disabled input when only IsDisabled; if
        /// both flags are set the read-only text wins.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            if (!IsReadOnly && !IsDisabled)
            {
                builder.OpenElement(6, "div");
                // The open class is added only while IsOpen, and error only while HasError.
                builder.AddAttribute(7, "class", "verticallist autocomplete " + CssClass + " " + (IsOpen ? "open" : "") + " " + (HasError ? "error" : string.Empty));
                builder.AddAttribute(8, "id", ClickOutsideId);

                builder.OpenElement(9, "input");
                builder.AddAttribute(10, "type", "text");
                builder.AddAttribute(11, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, FocusAsync));
                builder.AddAttribute(12, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDownAsync));
                builder.AddAttribute(13, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUpAsync));
                builder.AddAttribute(14, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, BlurAsync));
                builder.AddAttribute(15, "placeholder", PlaceHolder);
                builder.AddAttribute(16, "class", InputCssClass);
                builder.AddAttribute(17, "value", BindConverter.FormatValue(InputValue));
                // Binding on oninput updates InputValue on every keystroke rather than on change,
                // and SetUpdatesAttributeName tells the renderer this handler keeps value in step.
                builder.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder<string>(this, value => InputValue = value, InputValue));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "result");
                // With MinimumTextLength 3 and no items, "ab" shows the prompt, "abc" with no
                // ErrorMessage shows the loading message, and "abc" after a failed request shows
                // ErrorMessage.
                if (Items == null)
                {
                    if (InputValue.Length < MinimumTextLength)
                    {
                        builder.OpenElement(22, "div");
                        builder.AddAttribute(23, "class", "message");
                        builder.AddContent(24, "Veuillez saisir ");
                        builder.AddContent(25, Int32Extension.Format(MinimumTextLength));
                        builder.AddContent(26, " ");
                        builder.AddContent(27, StringHelper.Plural("caractère", MinimumTextLength));
                        builder.AddContent(28, ".");
                        builder.CloseElement();
                    }
                    else if (string.IsNullOrWhiteSpace(ErrorMessage))
                    {
                        builder.AddMarkupContent(29, "<div class=\"message\">Chargement en cours.</div>");
                    }
                    else
                    {
                        builder.OpenElement(30, "div");
                        builder.AddAttribute(31, "class", "message");
                        builder.AddContent(32, ErrorMessage);
                        builder.CloseElement();
                    }
                }
                else if (Items.Count == 0)
                {
                    builder.AddMarkupContent(33, "<div class=\"message\">Aucun résultat.</div>");
                }
                else
                {
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "items");
                    foreach (GenericStringItem item in Items)
                    {
                        // A keyboard highlight overrides the committed selection: if SelectedItem
                        // has Id 2 and PreSelectedItem has Id 3, only item 3 is marked; with no
                        // highlight, item 2 is marked.
                        bool isSelected = (HasSelectedItem() && item.Id == SelectedItem!.Id && PreSelectedItem == null)
                            || (PreSelectedItem != null && item.Id == PreSelectedItem.Id);

                        builder.OpenElement(36, "a");
                        builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemClickAsync(item)));
                        builder.AddAttribute(38, "class", isSelected ? " selected" : "");
                        builder.AddContent(39, item.Text);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                // The block appears when any constant entry is allowed, or when clearing is
                // allowed and something, constants included, is selected.
                if (AllowEmpty || AllowNone || AllowAll || (AllowClear && HasSelectedItemOrConstantItem()))
                {
                    builder.OpenElement(40, "div");
                    builder.AddAttribute(41, "class", "const-items");
                    if (AllowClear && HasSelectedItemOrConstantItem())
                    {
                        builder.OpenElement(42, "a");
                        builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantClearItemClickAsync()));
                        builder.AddContent(44, "Effacer");
                        builder.CloseElement();
                    }
                    if (AllowEmpty)
                    {
                        builder.OpenElement(45, "a");
                        builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantEmptyItemClickAsync()));
                        builder.AddContent(47, "Sans");
                        builder.CloseElement();
                    }
                    if (AllowNone)
                    {
                        builder.OpenElement(48, "a");
                        builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantNoneItemClickAsync()));
                        builder.AddContent(50, Constants.ToString(Constants.None, Gender));
                        builder.CloseElement();
                    }
                    if (AllowAll)
                    {
                        builder.OpenElement(51, "a");
                        builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantAllItemClickAsync()));
                        builder.AddContent(53, Constants.ToString(Constants.All, Gender));
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
                return;
            }

            if (IsReadOnly)
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "verticallist autocomplete readonly " + CssClass + " " + InputCssClass);
                builder.AddContent(56, InputValue);
                builder.CloseElement();
                return;
            }

            if (IsDisabled)
            {
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "verticallist autocomplete disabled " + CssClass);
                builder.OpenElement(59, "input");
                builder.AddAttribute(60, "type", "text");
                builder.AddAttribute(61, "disabled");
                builder.AddAttribute(62, "class", InputCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        #endregion

        #region methodes internes

        /// <summary>
        /// Resets Items and ErrorMessage first, so the panel falls back to the prompt or loading
        /// message even when no request is made, as when the list is closed or the text is too
        /// short.
        /// </summary>
        private async Task GetItemsAsync()
        {
            Items = null;
            ErrorMessage = null;

            if (IsOpen && InputValue.Length >= MinimumTextLength)
            {
                // dans le cache ?
                if (CacheItems != null && CacheItems.ContainsKey(InputValue))
                {
                    Items = CacheItems[InputValue];
                    ErrorMessage = null;
                    StateHasChanged();
                    return;
                }

                // Typing "abc" then "abcd" within 500 ms starts two calls; the first wakes, finds
                // InputValue is "abcd" rather than its copy "abc", and stops, so only the last
                // text is sent.
                string userInputValue = InputValue;

                await Task.Delay(500); // attendre que l'utilisateur ait fini de saisir
                if (IsOpen && userInputValue == InputValue)
                {
                    string requestUri = ApiRequestUri;
                    // Appends with ? when the URI has no query yet and & otherwise, so "api/x"
                    // becomes "api/x?searchterm=abc" and "api/x?a=1" becomes
                    // "api/x?a=1&searchterm=abc".
                    requestUri += (!requestUri.Contains('?') ? "?" : "&") + "searchterm=";
                    requestUri += WebUtility.UrlEncode(userInputValue);

                    var result = await HttpClientService.PostToGenericContentResultAsync<List<GenericStringItem>>(requestUri, null);
                    // Checked again after the response, because the text may have changed or the
                    // list closed during the request; a stale response is then dropped without
                    // touching Items.
                    if (IsOpen && userInputValue == InputValue)
                    {
                        if (result.IsOk)
                        {
                            Items = result.Content;
                            ErrorMessage = null;

                            if (CacheItems == null)
                            {
                                CacheItems = new Dictionary<string, List<GenericStringItem>>();
                            }
                            // The guard avoids a duplicate-key exception when another call has
                            // already cached the same text.
                            if (!CacheItems.ContainsKey(InputValue))
                            {
                                CacheItems.Add(InputValue, result.Content);
                            }

                        }
                        else
                        {
                            // On failure nothing is cached, so the same text is requested again
                            // next time.
                            Items = null;
                            ErrorMessage = result.Message;
                        }
                        StateHasChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when already closed. IsOpen is cleared before UpdateInputValue, so
        /// rewriting the text only resets Items in GetItemsAsync and sends no request.
        /// </summary>
        private void CloseResult()
        {
            if (!IsOpen)
            {
                return;
            }

            IsOpen = false;

            UpdateInputValue();

            PreSelectedItem = null;
        }

        /// <summary>
        /// Constant selections are checked before HasSelectedItem, so a constant shows its label
        /// rather than its Text; with nothing selected the text becomes empty.
        /// </summary>
        private void UpdateInputValue()
        {
            string value = string.Empty;

            if (IsEmptySelected())
            {
                value = Constants.ToString(Constants.Empty, Gender);
            }
            else if (IsNoneSelected())
            {
                value = Constants.ToString(Constants.None, Gender);
            }
            else if (IsAllSelected())
            {
                value = Constants.ToString(Constants.All, Gender);
            }
            else if (HasSelectedItem())
            {
                value = SelectedItem!.Text;
            }

            if (InputValue != value)
            {
                InputValue = value;
            }
        }
        #endregion

        #region actions

        /// <summary>
        /// Opening before blanking the text lets the setter's GetItemsAsync see the list as open;
        /// blank text stays under MinimumTextLength unless that is zero.
        /// </summary>
        protected async Task FocusAsync(FocusEventArgs e)
        {
            IsOpen = true;
            InputValue = string.Empty;

            await OnFocus.InvokeAsync(e);
        }

        /// <summary>
        /// Escape and Tab close the list, Enter commits the highlight and removes focus, the arrows
        /// move the highlight, and any other key drops it. OnKeyDown is raised for every key except
        /// an arrow pressed while Items is null, which returns early.
        /// </summary>
        protected async Task KeyDownAsync(KeyboardEventArgs e)
        {
            if (e.Key == "Escape" || e.Key == "Tab")
            {
                CloseResult();
            }
            else if (e.Key == "Enter")
            {
                if (PreSelectedItem != null)
                {
                    await ItemClickAsync(PreSelectedItem);
                    await JavascriptService.ClearFocusAsync();
                }
            }
            else if (e.Key == "ArrowDown")
            {
                if (Items == null)
                {
                    return;
                }

                if (PreSelectedItem != null)
                {
                    // on recherche le numero du preselected
                    int currentIndex = 0;
                    for (int itemIndex = 0; itemIndex < Items.Count; itemIndex++)
                    {
                        if (Items[itemIndex].Id == PreSelectedItem!.Id)
                        {
                            currentIndex = itemIndex;
                            break;
                        }
                    }

                    // l'item suivant
                    if (Items.Count > (currentIndex + 1))
                    {
                        PreSelectedItem = Items[currentIndex + 1];
                    }
                }
                else if (HasSelectedItem())
                {
                    // on recherche le numero du selectionné
                    int currentIndex = 0;
                    for (int itemIndex = 0; itemIndex < Items.Count; itemIndex++)
                    {
                        if (Items[itemIndex].Id == SelectedItem!.Id)
                        {
                            currentIndex = itemIndex;
                            break;
                        }
                    }

                    // l'item suivant
                    if (Items.Count > (currentIndex + 1))
                    {
                        PreSelectedItem = Items[currentIndex + 1];
                    }
                }
                else if (Items.Count > 0)
                {
                    PreSelectedItem = Items[0];
                }
            }
            else if (e.Key == "ArrowUp")
            {
                if (Items == null)
                {
                    return;
                }

                if (PreSelectedItem != null)
                {
                    // on recherche le numero du preselected
                    int currentIndex = 0;
                    for (int itemIndex = 0; itemIndex < Items.Count; itemIndex++)
                    {
                        if (Items[itemIndex].Id == PreSelectedItem!.Id)
                        {
                            currentIndex = itemIndex;
                            break;
                        }
                    }
                    // l'item précedent
                    if (currentIndex > 0)
                    {
                        PreSelectedItem = Items[currentIndex - 1];
                    }
                }
                else if (HasSelectedItem())
                {
                    // on recherche le numero du selectionné
                    int currentIndex = 0;
                    for (int itemIndex = 0; itemIndex < Items.Count; itemIndex++)
                    {
                        if (Items[itemIndex].Id == SelectedItem!.Id)
                        {
                            currentIndex = itemIndex;
                            break;
                        }
                    }

                    // l'item précedent
                    if (currentIndex > 0)
                    {
                        PreSelectedItem = Items[currentIndex - 1];
                    }
                }
            }
            else
            {
                PreSelectedItem = null;
            }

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

        /// <summary>
        /// The selection is stored before CloseResult, so the rewritten text shows the new item.
        /// </summary>
        protected async Task ItemClickAsync(GenericStringItem item)
        {
            await SetSelectedItemAsync(item);
            CloseResult();
        }
        protected async Task ConstantClearItemClickAsync()
        {
            // Null goes through GetFinalItems, so clearing yields the default item when one is
            // configured.
            await SetSelectedItemAsync(null!);
            CloseResult();
        }

        protected async Task ConstantEmptyItemClickAsync()
        {
            await SetSelectedItemAsync(Constants.ToGenericStringItem(Constants.Empty, Gender));
            CloseResult();
        }

        protected async Task ConstantNoneItemClickAsync()
        {
            await SetSelectedItemAsync(Constants.ToGenericStringItem(Constants.None, Gender));
            CloseResult();
        }

        protected async Task ConstantAllItemClickAsync()
        {
            await SetSelectedItemAsync(Constants.ToGenericStringItem(Constants.All, Gender));
            CloseResult();
        }
        #endregion

        #region methodes externes

        /// <summary>
        /// Assigns the parameter property directly and renders; a later parent render that passes
        /// HasError replaces the value. The two setters below work the same way.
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
        /// True only when AllowEmpty is set and the Id equals Constants.Empty as a string; None and
        /// All below follow the same rule with their own flags.
        /// </summary>
        public bool IsEmptySelected()
        {
            if (SelectedItem == null)
            {
                return false;
            }
            if (AllowEmpty)
            {
                return SelectedItem!.Id == Constants.Empty.ToString();
            }
            else
            {
                return false;
            }
        }

        public bool IsNoneSelected()
        {
            if (SelectedItem == null)
            {
                return false;
            }
            if (AllowNone)
            {
                return SelectedItem!.Id == Constants.None.ToString();
            }
            else
            {
                return false;
            }
        }

        public bool IsAllSelected()
        {
            if (SelectedItem == null)
            {
                return false;
            }
            if (AllowAll)
            {
                return SelectedItem!.Id == Constants.All.ToString();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only for an item from the list or DefaultItem, not for one of the constant entries.
        /// </summary>
        public bool HasSelectedItem()
        {
            return SelectedItem != null && !IsEmptySelected() && !IsNoneSelected() && !IsAllSelected();
        }
        /// <summary>
        /// Unlike HasSelectedItem, counts constant entries too; it decides whether the clear entry
        /// is shown.
        /// </summary>
        public bool HasSelectedItemOrConstantItem()
        {
            return SelectedItem != null;
        }
        #endregion

        #region  utilitaires

        /// <summary>
        /// The comparison is by reference, so picking the same instance raises no event, while an
        /// equal but new instance, such as a freshly built constant, does.
        /// </summary>
        private async Task SetSelectedItemAsync(GenericStringItem value)
        {
            value = GetFinalItems(value);

            if (value != SelectedItem)
            {
                SelectedItem = value;
                await SelectedItemChanged.InvokeAsync(SelectedItem);
            }
        }

        /// <summary>
        /// Leaves a non-null value untouched; a null value becomes the first configured default,
        /// and stays null if none is set and DefaultItem is null.
        /// </summary>
        private GenericStringItem GetFinalItems(GenericStringItem value)
        {
            if (value == null)
            {
                if (EmptyDefaultItem) value = Constants.ToGenericStringItem(Constants.Empty, Gender);
                else if (NoneDefaultItem) value = Constants.ToGenericStringItem(Constants.None, Gender);
                else if (AllDefaultItem) value = Constants.ToGenericStringItem(Constants.All, Gender);
                else value = DefaultItem;
            }
            return value;
        }
        #endregion
    }
}
