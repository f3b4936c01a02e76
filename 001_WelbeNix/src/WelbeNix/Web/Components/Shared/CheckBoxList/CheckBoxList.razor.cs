using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace WelbeNix.Web.Components.Shared.CheckBoxList
{
    /// <summary>
    /// A list of toggle links whose items are loaded by a POST to ApiRequestUri. The selection is
    /// held in SelectedItems and reported through SelectedItemsChanged. Items are matched by Id,
    /// ignoring case.
    /// </summary>
    public class CheckBoxList : ComponentBase
    {
        #region DI
        /// <summary>
        /// Le service du client HTTP
        /// </summary>
        [Inject]
        private IHttpClientService HttpClientService { get; set; }
        #endregion

        #region EventCallback
        /// <summary>
        /// EventCallback pour notifier le composant parent du changement de valeur
        /// </summary>
        [Parameter]
        public EventCallback<List<GenericStringItem>> SelectedItemsChanged { get; set; }
        #endregion

        #region JS
        /// <summary>
        /// True si le contrôle doit être affiché dans un FormGroup, sinon false
        /// </summary>
        [Parameter]
        public bool IsInFormGroup { get; set; } = true;

        /// <summary>
        /// Permet de spécifier un cssClass au formGroup.
        /// </summary>
        [Parameter]
        public string FormGroupCssClass { get; set; } = "mb-0";

        /// <summary>
        /// Le libellé du contrôle
        /// </summary>
        [Parameter]
        public string LabelText { get; set; } = string.Empty;

        /// <summary>
        /// True si la valeur du contrôle est obligatoire, sinon false.
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Permet de spécifier un cssClass au contrôle d'édition
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        /// <summary>
        /// La liste des items de la liste de sélection
        /// </summary>
        [Parameter]
        public List<GenericStringItem> Items { get; set; }

        /// <summary>
        /// La valeur de la liste de sélection
        /// </summary>
        [Parameter]
        public List<GenericStringItem> SelectedItems { get; set; } = new List<GenericStringItem>();

        /// <summary>
        /// True si la liste de sélection doit afficher un état d'erreur, sinon false.
        /// </summary>
        [Parameter]
        public bool HasError { get; set; }

        /// <summary>
        /// True si la liste de sélection est en mode lecture seulement, sinon false.
        /// </summary>
        [Parameter]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// True si la liste de sélection est désactivée, sinon false.
        /// </summary>
        [Parameter]
        public bool IsDisabled { get; set; }

        /// <summary>
        /// True si la liste de sélection doit avoir au moins un item sélectionné, sinon false.
        /// </summary>
        [Parameter]
        public bool CheckAtLeastOneItem { get; set; }

        /// <summary>
        /// L'URI d'appel API
        /// </summary>
        [Parameter]
        public string ApiRequestUri { get; set; } = string.Empty;

        /// <summary>
        /// Propriété pour conserver l'URI d'appel API
        /// </summary>
        private string CurrentApiRequestUri { get; set; } = string.Empty;

        /// <summary>
        /// True si les paramètres ont déjà été reçus une première fois, sinon false
        /// </summary>
        private bool HasParametersBeenSet { get; set; }

        /// <summary>
        /// Recharger les items lorsque l'URI d'appel API change.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // On the first call CurrentApiRequestUri is empty, so items load unless ApiRequestUri
            // is empty too. In that case Items stays as the parent passed it.
            if (this.CurrentApiRequestUri != this.ApiRequestUri)
            {
                await this.GetItemsAsync();
                // The selection is cleared only on later URI changes, so a SelectedItems passed by
                // the parent survives the first load. The empty list is sent to the parent so a
                // bound value matches what is shown.
                if (this.HasParametersBeenSet)
                {
                    this.SelectedItems = new List<GenericStringItem>();
                    await this.SelectedItemsChanged.InvokeAsync(this.SelectedItems);
                }
            }
            // The URI is recorded after the load, so an unchanged URI never triggers a second
            // request.
            this.CurrentApiRequestUri = this.ApiRequestUri;
            this.HasParametersBeenSet = true;

            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// Effectuer l'appel API pour récupérer les items
        /// </summary>
        private async Task GetItemsAsync()
        {
            GenericContentResult<List<GenericStringItem>> result = await this.HttpClientService.PostToGenericContentResultAsync<List<GenericStringItem>>(this.ApiRequestUri);

            // A result that is not ok sets Items to null, which renders the loading indicator, not
            // the empty-data message.
            this.Items = result.IsOk ? result.Content : null;
        }

        /// <summary>
        /// Un item a été cliqué.
        /// </summary>
        /// <param name="item">
        /// L'item qui a été cliqué
        /// </param>
        /// <returns>
        /// Une tâche asynchrone
        /// </returns>
        protected async Task ItemClickAsync(GenericStringItem item)
        {
            // A parent may bind null, so the list is created on the first click before Find and
            // Add use it.
            this.SelectedItems ??= new List<GenericStringItem>();

            // A click toggles. An item already selected under the same Id, ignoring case ("ab"
            // matches "AB"), is removed; otherwise the clicked item is added.
            GenericStringItem itemToRemove = this.SelectedItems.Find((x) => x.Id.Equals(item.Id, StringComparison.InvariantCultureIgnoreCase));
            if (itemToRemove != null)
            {
                this.SelectedItems.Remove(itemToRemove);

                // With CheckAtLeastOneItem, removing the last selection puts Items[0] back, so a
                // click never leaves the selection empty. Example: with Items = [A, B] and only B
                // selected, clicking B leaves [A].
                if (this.CheckAtLeastOneItem && (this.SelectedItems.Count == 0) && (this.Items.Count > 0))
                {
                    this.SelectedItems.Add(this.Items[0]);
                }
            }
            else
            {
                this.SelectedItems.Add(item);
            }

            // The same list instance the parent passed is sent back, changed in place.
            await this.SelectedItemsChanged.InvokeAsync(this.SelectedItems);
        }
        #endregion

        #region Rendu
        /// <summary>
        /// Construire le rendu du composant.
        /// </summary>
        /// <param name="builder">
        /// Le constructeur de l'arbre de rendu
        /// </param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", this.FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", this.IsRequired);
            builder.AddComponentParameter(3, "LabelText", this.LabelText);
            builder.AddComponentParameter(4, "Visible", this.IsInFormGroup);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenElement(6, "div");
                childBuilder.AddAttribute(7, "class", $"buttonlist-holder checkboxlist {this.CssClass} {(this.HasError ? "error" : string.Empty)}");

                // Null means the items are not loaded yet or the call failed, and shows a spinner.
                // An empty list shows a message instead.
                if ((this.Items == null) || (this.Items.Count == 0))
                {
                    if (this.Items == null)
                    {
                        childBuilder.OpenComponent<ContentLoading.ContentLoading>(8);
                        childBuilder.AddComponentParameter(9, "CssClass", "grey");
                        childBuilder.CloseComponent();
                    }
                    else
                    {
                        childBuilder.AddMarkupContent(10, "<div class=\"message\">Aucune donnée à afficher.</div>");
                    }
                }
                else
                {
                    List<GenericStringItem> items = this.Items;

                    // Selected items absent from Items are appended so they are still shown and
                    // can be deselected.
                    if (this.SelectedItems != null)
                    {
                        foreach (GenericStringItem selectedItem in this.SelectedItems)
                        {
                            if (this.Items.Find((x) => x.Id.Equals(selectedItem.Id, StringComparison.InvariantCultureIgnoreCase)) == null)
                            {
                                items.Add(selectedItem);
                            }
                        }
                    }

                    foreach (GenericStringItem item in items)
                    {
                        // Selection is matched by Id ignoring case, the same rule ItemClickAsync
                        // uses.
                        bool isSelected = (this.SelectedItems != null) && (this.SelectedItems.Find((x) => x.Id.Equals(item.Id, StringComparison.InvariantCultureIgnoreCase)) != null);

                        if (!this.IsReadOnly && !this.IsDisabled)
                        {
                            childBuilder.OpenElement(11, "a");
                            // Each iteration of a foreach has its own item variable, so each
                            // link's lambda toggles its own item.
                            childBuilder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.ItemClickAsync(item)));
                            childBuilder.AddAttribute(13, "class", isSelected ? " selected" : string.Empty);
                            childBuilder.AddContent(14, item.Text);
                            childBuilder.CloseElement();
                        }
                        else if (this.IsReadOnly)
                        {
                            // Read-only mode shows only the selected items. Disabled mode shows
                            // all of them, without click handlers.
                            if (isSelected)
                            {
                                childBuilder.OpenElement(15, "a");
                                childBuilder.AddAttribute(16, "class", "selected");
                                childBuilder.AddContent(17, item.Text);
                                childBuilder.CloseElement();
                            }
                        }
                        else if (this.IsDisabled)
                        {
                            childBuilder.OpenElement(18, "a");
                            childBuilder.AddAttribute(19, "class", isSelected ? " selected" : string.Empty);
                            childBuilder.AddContent(20, item.Text);
                            childBuilder.CloseElement();
                        }
                    }
                }

                childBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Méthodes accessibles de l'extérieur
        /// <summary>
        /// Modifier l'aspect de la liste de sélection si elle doit être en état d'erreur ou non
        /// </summary>
        /// <param name="hasError">True si la liste de sélection doit se mettre en état d'erreur, false si elle doit en sortir</param>
        public void SetErrorState(bool hasError)
        {
            this.HasError = hasError;
            this.StateHasChanged();
        }

        /// <summary>
        /// Modifier l'aspect de la liste de sélection si elle doit être en état lecture seulement ou non
        /// </summary>
        /// <param name="isReadOnly">True si la liste de sélection doit se mettre en état lecture seulement, false si elle doit en sortir</param>
        public void SetReadOnly(bool isReadOnly)
        {
            this.IsReadOnly = isReadOnly;
            this.StateHasChanged();
        }

        /// <summary>
        /// Modifier l'aspect de la liste de sélection si elle doit être désactivée ou non
        /// </summary>
        /// <param name="isDisabled">True si la liste de sélection doit se mettre en état désactivé, false si elle doit en sortir</param>
        public void SetDisabled(bool isDisabled)
        {
            this.IsDisabled = isDisabled;
            this.StateHasChanged();
        }

        /// <summary>
        /// Méthode pour savoir si la liste des items sélectionnés contient des items
        /// </summary>
        /// <returns>
        /// True si la liste des items sélectionnés contient des items, sinon false
        /// </returns>
        public bool HasSelectedItem()
        {
            // A null list and an empty list both count as no selection.
            return ((this.SelectedItems != null) && (this.SelectedItems.Count > 0));
        }
        #endregion
    }
}
