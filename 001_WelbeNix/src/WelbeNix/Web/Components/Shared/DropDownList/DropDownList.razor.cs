/*
 * A searchable drop-down Blazor component that lets the user pick one GenericStringItem from a
 * list. The list is fetched by an HTTP POST to ApiRequestUri the first time the input gets focus,
 * and the typed text filters it. A choice is made by clicking an item, by moving a keyboard
 * highlight with the arrow keys and pressing Enter, or by clicking one of the constant links
 * (clear, empty, none, all). SelectedItem is both a parameter and internal state, and each change
 * is pushed back to the parent through SelectedItemChanged. A JavaScript outside-click handler,
 * registered at initialisation, calls InvokeClickOutside to close the open list.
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

namespace WelbeNix.Web.Components.Shared.DropDownList
{
    public class DropDownList : ComponentBase, IDisposable
    {
        #region Properties
        /// <summary>
        /// Used only to drop focus from the input after Enter commits a highlighted item.
        /// </summary>
        [Inject] private IJavascriptService JavascriptService { get; set; } = null!;
        /// <summary>
        /// Used once, in OnInitializedAsync, to register this instance with the JavaScript
        /// outside-click handler.
        /// </summary>
        [Inject] private IJSRuntime JsRuntime { get; set; } = null!;
        [Inject] private IHttpClientService HttpClientService { get; set; } = null!;
        [Parameter] public EventCallback<FocusEventArgs> OnFocus { get; set; }
        [Parameter] public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }
        [Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }
        [Parameter] public EventCallback<FocusEventArgs> OnBlur { get; set; }
        /// <summary>
        /// Raised only when SetSelectedItemAsync produces a different instance, and it carries the
        /// value after defaults have been applied.
        /// </summary>
        [Parameter] public EventCallback<GenericStringItem?> SelectedItemChanged { get; set; }
        [Parameter] public bool IsInFormGroup { get; set; } = true;
        [Parameter] public string FormGroupCssClass { get; set; } = string.Empty;
        [Parameter] public string LabelText { get; set; } = string.Empty;
        [Parameter] public string PlaceHolder { get; set; } = string.Empty;
        [Parameter] public bool IsRequired { get; set; } = false;
        [Parameter] public string CssClass { get; set; } = string.Empty;
        [Parameter] public string InputCssClass { get; set; } = string.Empty;
        [Parameter] public bool AllowClear { get; set; } = false;
        /// <summary>
        /// AllowEmpty, AllowNone and AllowAll each show a constant link. They also decide whether
        /// IsEmptySelected, IsNoneSelected and IsAllSelected recognise that constant at all. When a
        /// flag is off, an item with the matching Id is treated as an ordinary item and its own
        /// Text is shown.
        /// </summary>
        [Parameter] public bool AllowEmpty { get; set; } = false;
        [Parameter] public bool AllowNone { get; set; } = false;
        [Parameter] public bool AllowAll { get; set; } = false;
        /// <summary>
        /// EmptyDefaultItem, NoneDefaultItem and AllDefaultItem take precedence in that order, and
        /// all of them over DefaultItem, when GetFinalItems replaces a null selection.
        /// </summary>
        [Parameter] public bool EmptyDefaultItem { get; set; } = false;
        [Parameter] public bool NoneDefaultItem { get; set; } = false;
        [Parameter] public bool AllDefaultItem { get; set; } = false;
        /// <summary>
        /// Passed to Constants so that the labels of the constant items can differ by gender.
        /// </summary>
        [Parameter] public GenderEnum Gender { get; set; } = GenderEnum.Male;
        /// <summary>
        /// When this changes after it has once been non-empty, OnParametersSet discards the loaded
        /// items, the error and the selection. The list is then fetched again on the next focus.
        /// </summary>
        [Parameter] public string ApiRequestUri { get; set; } = string.Empty;
        /// <summary>
        /// Permet de définir l'élement par défaut
        /// </summary>
        [Parameter] public GenericStringItem? DefaultItem { get; set; }
        /// <summary>
        /// Permet de définir la liste des elements à afficher
        /// </summary>
        [Parameter] public List<GenericStringItem>? Items { get; set; }
        /// <summary>
        /// Permet de définir l'élement courant sélectionné
        /// </summary>
        [Parameter] public GenericStringItem? SelectedItem { get; set; }
        /// <summary>
        /// Permet d'afficher la CSS d'erreur
        /// </summary>
        [Parameter] public bool HasError { get; set; } = false;
        /// <summary>
        /// When both IsReadOnly and IsDisabled are true, the read-only view is the one rendered.
        /// </summary>
        [Parameter] public bool IsReadOnly { get; set; } = false;
        [Parameter] public bool IsDisabled { get; set; } = false;

        /// <summary>
        /// Set by focus and cleared by CloseResult. While it is true, OnParametersSet leaves
        /// SelectedItem and InputValue alone, so a parent re-render does not overwrite the filter
        /// text the user has typed.
        /// </summary>
        protected bool IsOpen { get; set; } = false;
        /// <summary>
        /// Holds the message from a failed fetch. It is shown only while Items is null.
        /// </summary>
        protected string? ErrorMessage { get; set; }
        /// <summary>
        /// Serves two roles: it is the filter text while the list is open, and the label of the
        /// current selection once the list is closed.
        /// </summary>
        protected string InputValue { get; set; } = string.Empty;
        /// <summary>
        /// Holds the keyboard highlight. When it is non-null it replaces SelectedItem as the
        /// highlighted row, Enter commits it, and CloseResult or any non-navigation key clears it.
        /// </summary>
        protected GenericStringItem? PreSelectedItem { get; set; } = null;

        /// <summary>
        /// Used both as the root element id and as the id that JavaScript callbacks send back, so
        /// each instance on a page reacts only to its own outside clicks.
        /// </summary>
        private string ClickOutsideId { get; set; } = GuidHelper.GenerateWithoutHyphen();
        /// <summary>
        /// Starts empty, so the first OnParametersSet never clears anything. After that it holds
        /// the URI seen on the previous parameter set.
        /// </summary>
        private string CurrentApiRequestUri { get; set; } = string.Empty;
        /// <summary>
        /// Created in OnInitializedAsync and released in Dispose. JavaScript reaches
        /// InvokeClickOutside through it.
        /// </summary>
        private DotNetObjectReference<DropDownList>? dotNetObjectReference;

        #endregion

        #region Event Methods

        /// <summary>
        /// The reference is created before the JavaScript call because the handler keeps it in
        /// order to call InvokeClickOutside later.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            dotNetObjectReference = DotNetObjectReference.Create(this);
            await JsRuntime.InvokeVoidAsync("utils.outsideClickHandler", this.ClickOutsideId, dotNetObjectReference);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Setting the field to null after disposal makes a second call to Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            dotNetObjectReference?.Dispose();
            dotNetObjectReference = null;
        }

        /// <summary>
        /// Example: the URI goes from "a" to "b". CurrentApiRequestUri is "a" and differs from "b",
        /// so Items, ErrorMessage and SelectedItem are reset before "b" is stored. A first call
        /// with "" → "a" clears nothing.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (!string.IsNullOrEmpty(this.CurrentApiRequestUri) && this.CurrentApiRequestUri != this.ApiRequestUri)
            {
                this.Items = null;
                this.ErrorMessage = null;
                this.SelectedItem = null;
            }
            this.CurrentApiRequestUri = this.ApiRequestUri;

            // While the list is closed, a null selection is replaced by the configured default and
            // the input text is rebuilt from the result.
            if (!this.IsOpen)
            {
                this.SelectedItem = GetFinalItems(SelectedItem);
                UpdateInputValue();
            }

            base.OnParametersSet();
        }

        /// <summary>
        /// Called from JavaScript. This is not a Blazor event handler, so the component is not
        /// re-rendered on its own, and StateHasChanged is needed to make the closed state visible.
        /// </summary>
        [JSInvokable]
        public void InvokeClickOutside(string senderClickOutsideId)
        {
            if (senderClickOutsideId == this.ClickOutsideId
                && this.IsOpen)
            {
                CloseResult();
                StateHasChanged();
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Wraps the content in a FormGroup, which receives the label, the required flag and
        /// visibility. Sequence numbers are fixed literals and must stay unique and stable for
        /// Blazor's diffing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<WelbeNix.Web.Components.Shared.FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", this.FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", this.IsRequired);
            builder.AddComponentParameter(3, "LabelText", this.LabelText);
            builder.AddComponentParameter(4, "Visible", this.IsInFormGroup);
            builder.AddComponentParameter(5, "ChildContent", new RenderFragment(BuildFormGroupContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders one of three views: the interactive input with its result panel, a plain
        /// read-only text, or a disabled input. Only the first has event handlers.
        /// </summary>
        private void BuildFormGroupContent(RenderTreeBuilder builder)
        {
            if (!this.IsReadOnly && !this.IsDisabled)
            {
                builder.OpenElement(6, "div");
                // The "open" and "error" classes toggle with IsOpen and HasError. Styling of the
                // result panel depends on them.
                builder.AddAttribute(7, "class", "verticallist dropdownlist " + this.CssClass + " " + (this.IsOpen ? "open" : "") + " " + (this.HasError ? "error" : string.Empty));
                builder.AddAttribute(8, "id", this.ClickOutsideId);

                builder.OpenElement(9, "input");
                builder.AddAttribute(10, "type", "text");
                builder.AddAttribute(11, "placeholder", this.PlaceHolder);
                builder.AddAttribute(12, "class", this.InputCssClass);
                builder.AddAttribute(13, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, FocusAsync));
                builder.AddAttribute(14, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDownAsync));
                builder.AddAttribute(15, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUpAsync));
                builder.AddAttribute(16, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, BlurAsync));
                builder.AddAttribute(17, "value", BindConverter.FormatValue(this.InputValue));
                // This binder writes InputValue on each keystroke. The re-render that follows
                // re-filters the results. SetUpdatesAttributeName marks "value" as changed by the
                // browser, as Blazor's two-way binding expects.
                builder.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder(this, value => this.InputValue = value ?? string.Empty, this.InputValue));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.AddMarkupContent(19, "\r\n            ");

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "result");
                // A null Items means not yet loaded or failed: the loading text or the error is
                // shown. An empty list gets a separate no-data message.
                if (this.Items == null || this.Items.Count == 0)
                {
                    if (this.Items == null)
                    {
                        if (string.IsNullOrWhiteSpace(this.ErrorMessage))
                        {
                            builder.AddMarkupContent(22, "<div class=\"message\">Chargement en cours.</div>");
                        }
                        else
                        {
                            builder.OpenElement(23, "div");
                            builder.AddAttribute(24, "class", "message");
                            builder.AddContent(25, this.ErrorMessage);
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        builder.AddMarkupContent(26, "<div class=\"message\">Aucune donnée à afficher.</div>");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(this.InputValue))
                {
                    // The filter is a case-insensitive substring match on Text. Example: "par"
                    // matches "Paris" and "Compare" but not "Rap".
                    List<GenericStringItem> filteredItems = this.Items.FindAll(x => x.Text.Contains(InputValue, StringComparison.InvariantCultureIgnoreCase));
                    if (filteredItems.Count == 0)
                    {
                        builder.AddMarkupContent(27, "<div class=\"message\">Aucun résultat.</div>");
                    }
                    else
                    {
                        RenderItems(builder, filteredItems);
                    }
                }
                else
                {
                    RenderItems(builder, this.Items);
                }

                // The constant panel appears if any constant is allowed. Clear is offered only
                // when something, a constant included, is selected.
                if (this.AllowEmpty || this.AllowNone || this.AllowAll || (this.AllowClear && HasSelectedItemOrConstantItem()))
                {
                    builder.OpenElement(40, "div");
                    builder.AddAttribute(41, "class", "const-items");
                    if (this.AllowClear && HasSelectedItemOrConstantItem())
                    {
                        builder.OpenElement(42, "a");
                        builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConstantClearItemClickAsync));
                        builder.AddContent(44, "Effacer");
                        builder.CloseElement();
                    }
                    if (this.AllowEmpty)
                    {
                        builder.OpenElement(45, "a");
                        builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConstantEmptyItemClickAsync));
                        builder.AddContent(47, "Sans");
                        builder.CloseElement();
                    }
                    if (this.AllowNone)
                    {
                        builder.OpenElement(48, "a");
                        builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConstantNoneItemClickAsync));
                        builder.AddContent(50, Constants.ToString(Constants.None, this.Gender));
                        builder.CloseElement();
                    }
                    if (this.AllowAll)
                    {
                        builder.OpenElement(51, "a");
                        builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConstantAllItemClickAsync));
                        builder.AddContent(53, Constants.ToString(Constants.All, this.Gender));
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            // In the read-only view the current InputValue is shown, which is the label built by
            // UpdateInputValue.
            if (this.IsReadOnly)
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "verticallist dropdownlist readonly " + this.CssClass + " " + this.InputCssClass);
                builder.AddContent(56, this.InputValue);
                builder.CloseElement();
                return;
            }

            if (this.IsDisabled)
            {
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "verticallist dropdownlist disabled " + this.CssClass);
                builder.OpenElement(59, "input");
                builder.AddAttribute(60, "type", "text");
                builder.AddAttribute(61, "disabled", true);
                builder.AddAttribute(62, "class", this.InputCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Each row captures its own item, because the foreach variable is scoped per iteration.
        /// Clicking a row commits that item.
        /// </summary>
        private void RenderItems(RenderTreeBuilder builder, List<GenericStringItem> items)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "items");
            foreach (GenericStringItem item in items)
            {
                // With no keyboard highlight, the row matching SelectedItem is marked. Once a
                // highlight exists, only the highlighted row is marked.
                bool isSelected = (HasSelectedItem() && item.Id == this.SelectedItem!.Id && this.PreSelectedItem == null)
                    || (this.PreSelectedItem != null && item.Id == this.PreSelectedItem.Id);

                builder.OpenElement(30, "a");
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemClickAsync(item)));
                builder.AddAttribute(32, "class", isSelected ? " selected" : "");
                builder.AddContent(33, item.Text);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        #endregion

        #region Component Methods

        /// <summary>
        /// IsOpen is cleared before UpdateInputValue, so the typed filter text is replaced by the
        /// selection's label. Clearing PreSelectedItem keeps a stale highlight out of the next
        /// opening.
        /// </summary>
        private void CloseResult()
        {
            this.IsOpen = false;
            UpdateInputValue();
            this.PreSelectedItem = null;
        }

        /// <summary>
        /// Constants are checked before HasSelectedItem, so a recognised constant shows its
        /// localised label rather than its Text. With no selection the input becomes empty.
        /// </summary>
        private void UpdateInputValue()
        {
            string newInputValue = string.Empty;
            if (IsEmptySelected())
            {
                newInputValue = Constants.ToString(Constants.Empty, this.Gender);
            }
            else if (IsNoneSelected())
            {
                newInputValue = Constants.ToString(Constants.None, this.Gender);
            }
            else if (IsAllSelected())
            {
                newInputValue = Constants.ToString(Constants.All, this.Gender);
            }
            else if (HasSelectedItem())
            {
                newInputValue = SelectedItem!.Text;
            }

            if (this.InputValue != newInputValue)
            {
                this.InputValue = newInputValue;
            }
        }

        /// <summary>
        /// Clearing InputValue makes the whole list show on opening. Items are fetched only when
        /// Items is null, so after a failed fetch or a URI change each focus tries again. The
        /// parent's OnFocus runs after loading.
        /// </summary>
        protected async Task FocusAsync(FocusEventArgs e)
        {
            this.IsOpen = true;
            this.InputValue = string.Empty;

            if (this.Items == null)
            {
                await GetItemsAsync();
            }

            await this.OnFocus.InvokeAsync(e);
        }

        /// <summary>
        /// The request is a POST with a null body. On failure Items stays null and the message is
        /// stored, which the render turns into the error line instead of the loading text.
        /// </summary>
        private async Task GetItemsAsync()
        {
            this.Items = null;
            this.ErrorMessage = null;

            GenericContentResult<List<GenericStringItem>> getItemsResult = await this.HttpClientService.PostToGenericContentResultAsync<List<GenericStringItem>>(this.ApiRequestUri, null);
            if (getItemsResult.IsOk)
            {
                this.Items = getItemsResult.Content;
                this.ErrorMessage = null;
            }
            else
            {
                this.Items = null;
                this.ErrorMessage = getItemsResult.Message;
            }
        }

        /// <summary>
        /// Escape and Tab close the list. Enter commits the highlight and drops focus. The arrow
        /// keys move the highlight. Any other key clears it, so typing resets navigation. The
        /// parent's OnKeyDown runs at the end, except when an arrow key returns early because Items
        /// is null.
        /// </summary>
        protected async Task KeyDownAsync(KeyboardEventArgs e)
        {
            if (e.Key == "Escape"
                || e.Key == "Tab")
            {
                CloseResult();
            }
            else if (e.Key == "Enter"
                && this.PreSelectedItem != null)
            {
                await ItemClickAsync(this.PreSelectedItem);
                await this.JavascriptService.ClearFocusAsync();
            }
            else if (e.Key == "ArrowDown")
            {
                if (this.Items == null)
                {
                    return;
                }

                // This builds the same filtered list the render shows, so indices match the
                // visible rows.
                List<GenericStringItem> dataList = string.IsNullOrWhiteSpace(InputValue) ? Items : Items.FindAll(x => x.Text.Contains(InputValue, StringComparison.InvariantCultureIgnoreCase));
                if (PreSelectedItem != null)
                {
                    // If the highlighted item is not in the filtered list, the index stays 0.
                    // Example with rows [A,B,C]: highlight B moves to C; highlight C stays on C; a
                    // highlight not found moves to B.
                    int currentIndex = 0;
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        if (dataList[i].Id == PreSelectedItem.Id)
                        {
                            currentIndex = i;
                            break;
                        }
                    }
                    if (dataList.Count > currentIndex + 1)
                    {
                        this.PreSelectedItem = dataList[currentIndex + 1];
                    }
                }
                else
                {
                    // With no highlight, navigation starts from the committed selection. Example
                    // with rows [A,B,C]: selection A highlights B.
                    if (HasSelectedItem())
                    {
                        int currentIndex = 0;
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            if (dataList[i].Id == this.SelectedItem!.Id)
                            {
                                currentIndex = i;
                                break;
                            }
                        }
                        if (dataList.Count > currentIndex + 1)
                        {
                            this.PreSelectedItem = dataList[currentIndex + 1];
                        }
                    }
                    else
                    {
                        // With neither a highlight nor a real selection, ArrowDown highlights the
                        // first visible row.
                        if (dataList.Count > 0)
                        {
                            this.PreSelectedItem = dataList[0];
                        }
                    }
                }
            }
            else if (e.Key == "ArrowUp")
            {
                if (this.Items == null)
                {
                    return;
                }

                List<GenericStringItem> dataList = string.IsNullOrWhiteSpace(InputValue) ? Items : Items.FindAll(x => x.Text.Contains(InputValue, StringComparison.InvariantCultureIgnoreCase));
                if (PreSelectedItem != null)
                {
                    int currentIndex = 0;
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        if (dataList[i].Id == PreSelectedItem.Id)
                        {
                            currentIndex = i;
                            break;
                        }
                    }
                    // At index 0 the highlight stays put. A highlight not found in the list also
                    // resolves to index 0, so it does not move.
                    if (currentIndex > 0)
                    {
                        this.PreSelectedItem = dataList[currentIndex - 1];
                    }
                }
                else
                {
                    // With no highlight and no real selection, ArrowUp highlights nothing.
                    if (HasSelectedItem())
                    {
                        int currentIndex = 0;
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            if (dataList[i].Id == this.SelectedItem!.Id)
                            {
                                currentIndex = i;
                                break;
                            }
                        }
                        if (currentIndex > 0)
                        {
                            this.PreSelectedItem = dataList[currentIndex - 1];
                        }
                    }
                }
            }
            else
            {
                this.PreSelectedItem = null;
            }

            await this.OnKeyDown.InvokeAsync(e);
        }

        protected async Task KeyUpAsync(KeyboardEventArgs e)
        {
            await this.OnKeyUp.InvokeAsync(e);
        }

        protected async Task BlurAsync(FocusEventArgs e)
        {
            await this.OnBlur.InvokeAsync(e);
        }

        /// <summary>
        /// The selection is set before CloseResult, so the closed input shows the newly chosen
        /// item's label.
        /// </summary>
        protected async Task ItemClickAsync(GenericStringItem item)
        {
            await SetSelectedItemAsync(item);
            CloseResult();
        }

        /// <summary>
        /// GetFinalItems runs on the null, so when a default is configured, Clear ends on that
        /// default rather than on no selection.
        /// </summary>
        protected async Task ConstantClearItemClickAsync()
        {
            await SetSelectedItemAsync(null);
            CloseResult();
        }

        protected async Task ConstantEmptyItemClickAsync()
        {
            await SetSelectedItemAsync(Constants.ToGenericStringItem(Constants.Empty, this.Gender));
            CloseResult();
        }

        protected async Task ConstantNoneItemClickAsync()
        {
            await SetSelectedItemAsync(Constants.ToGenericStringItem(Constants.None, this.Gender));
            CloseResult();
        }

        protected async Task ConstantAllItemClickAsync()
        {
            await SetSelectedItemAsync(Constants.ToGenericStringItem(Constants.All, this.Gender));
            CloseResult();
        }

        /// <summary>
        /// These three setters write to parameter properties and re-render at once. A value the
        /// parent passes for the same parameter replaces it on the parent's next render.
        /// </summary>
        public void SetErrorState(bool hasError)
        {
            this.HasError = hasError;
            StateHasChanged();
        }

        public void SetReadOnly(bool isReadOnly)
        {
            this.IsReadOnly = isReadOnly;
            StateHasChanged();
        }

        public void SetDisabled(bool isDisabled)
        {
            this.IsDisabled = isDisabled;
            StateHasChanged();
        }

        /// <summary>
        /// True only when the Empty constant is allowed and the selected Id equals the string form
        /// of Constants.Empty. IsNoneSelected and IsAllSelected follow the same rule.
        /// </summary>
        public bool IsEmptySelected()
        {
            if (this.SelectedItem == null)
            {
                return false;
            }

            if (this.AllowEmpty)
            {
                return this.SelectedItem.Id == Constants.Empty.ToString();
            }

            return false;
        }

        public bool IsNoneSelected()
        {
            if (this.SelectedItem == null)
            {
                return false;
            }

            if (this.AllowNone)
            {
                return this.SelectedItem.Id == Constants.None.ToString();
            }

            return false;
        }

        public bool IsAllSelected()
        {
            if (this.SelectedItem == null)
            {
                return false;
            }

            if (this.AllowAll)
            {
                return this.SelectedItem.Id == Constants.All.ToString();
            }

            return false;
        }

        /// <summary>
        /// A real item is a non-null selection that is not a recognised constant. This is what
        /// decides keyboard starting points and the highlighted row.
        /// </summary>
        public bool HasSelectedItem()
        {
            return this.SelectedItem != null && !IsEmptySelected() && !IsNoneSelected() && !IsAllSelected();
        }

        /// <summary>
        /// Unlike HasSelectedItem, this counts constant selections too. It gates the Clear link.
        /// </summary>
        public bool HasSelectedItemOrConstantItem()
        {
            return this.SelectedItem != null;
        }

        /// <summary>
        /// The comparison is by reference. Passing the current instance again raises no event,
        /// while a different instance with the same Id does raise SelectedItemChanged.
        /// </summary>
        private async Task SetSelectedItemAsync(GenericStringItem? value)
        {
            value = GetFinalItems(value);
            if (!ReferenceEquals(value, this.SelectedItem))
            {
                this.SelectedItem = value;
                await this.SelectedItemChanged.InvokeAsync(this.SelectedItem);
            }
        }

        /// <summary>
        /// Only a null value is replaced. Example: with NoneDefaultItem and AllDefaultItem both
        /// set, null becomes the None constant, and DefaultItem is used only when no flag is set.
        /// </summary>
        private GenericStringItem? GetFinalItems(GenericStringItem? value)
        {
            if (value == null)
            {
                if (this.EmptyDefaultItem)
                {
                    value = Constants.ToGenericStringItem(Constants.Empty, this.Gender);
                }
                else if (NoneDefaultItem)
                {
                    value = Constants.ToGenericStringItem(Constants.None, this.Gender);
                }
                else if (AllDefaultItem)
                {
                    value = Constants.ToGenericStringItem(Constants.All, this.Gender);
                }
                else
                {
                    value = this.DefaultItem;
                }
            }
            return value;
        }
        #endregion
    }
}
