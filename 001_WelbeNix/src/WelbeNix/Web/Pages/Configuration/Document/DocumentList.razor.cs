/*
 * Shows administrators a browsable tree of document folders and files, with search, reordering,
 * deletion and add/edit popups. OnInitializedAsync first makes sure a session exists and belongs
 * to an administrator, then restores the saved filter and loads the folder held in
 * DocumentDossierUid. The page uses two loading paths: ShowFolderAsync loads one folder by uid for
 * navigation, moves, deletes and popup saves, and ShowDocumentAsync runs the filtered search. Both
 * write DocumentListDto and rebuild DocumentDossierParent from its breadcrumbs, and the add popups
 * take that item as the parent. The markup is built by hand in BuildRenderTree using fixed
 * sequence numbers and per-row keys.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Document;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums;
using WelbeNix.Web.Components.Configuration.Document;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Document;

namespace WelbeNix.Web.Pages.Configuration.Document;

/// <summary>
/// The optional {Add} segment fills the Add parameter; any non-empty value opens the add-document
/// popup after the first folder load and after a search that passes an empty sender.
/// </summary>
[Route("/configuration/document/list/{Add?}")]
public class DocumentList: ComponentBase
{
    #region Injects

    [Inject] private IJavascriptService JavascriptService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IDocumentService DocumentService { get; set; }
    [Inject] private IDocumentDossierService DocumentDossierService { get; set; }
    [Inject] private IDocumentFichierService DocumentFichierService { get; set; }
    [Inject] private IAuthenticationService AuthenticationService { get; set; }

    #endregion

    #region Cascading Parameters

    /// <summary>
    /// The session is shared by an ancestor under this name; when it is missing, the page signs in
    /// on its own and hands the new session back through OnUtilisateurSessionChanged.
    /// </summary>
    [CascadingParameter(Name = nameof(CurrentUtilisateurSessionDto))]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

    [CascadingParameter(Name = nameof(OnUtilisateurSessionChanged))]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    #endregion

    #region Parameters

    [Parameter]
    public string? Add { get; set; }

    #endregion

    #region Properties

    protected PageHeaderContent? PageHeaderContent { get; set; }
    /// <summary>
    /// The current search filter, saved to and restored from browser history under the key
    /// "DocumentListRequestDto". The search box edits it in place.
    /// </summary>
    protected DocumentListRequestDto? DocumentListRequestDto { get; set; }
    /// <summary>
    /// Content of the current listing: breadcrumbs, folders and files. It is null while a request
    /// runs or after one fails, and the page then shows the empty-data note.
    /// </summary>
    protected DocumentListDto? DocumentListDto { get; set; }

    protected PopupContent<DocumentDossierEditDto>? DocumentDossierEditPopupContent { get; set; }
    protected PopupContent<DocumentFichierEditDto>? DocumentFichierEditPopupContent { get; set; }

    /// <summary>
    /// Item for the current folder, built from the breadcrumbs after each load; every add popup is
    /// prefilled with it as the parent.
    /// </summary>
    protected GenericStringItem? DocumentDossierParent { get; set; }
    /// <summary>
    /// Folder loaded by ShowFolderAsync; Guid.Empty is the root, both at start and after a filter
    /// reset.
    /// </summary>
    protected Guid DocumentDossierUid { get; set; } = Guid.Empty;

    #endregion

    #region Initialize

    /// <summary>
    /// The order matters: sign-in and the administrator check run before any data is loaded, and
    /// the add popup opens only after ShowAsync has set DocumentDossierParent.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        //Signing
        if (CurrentUtilisateurSessionDto is null)
        {
            // A null result means auto sign-in failed, so the user is sent to logout and nothing
            // else runs.
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
            if (CurrentUtilisateurSessionDto is not null) 
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            else
            {
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
        }
        
        // At this point the session is non-null because it was either cascaded or returned by auto
        // sign-in. Sessions that fail IsAdministrateur are sent to logout before the header or
        // data is built.
        if (!CurrentUtilisateurSessionDto!.IsAdministrateur())
        {
            NavigationManager.NavigateTo("authentication/logout/");
            return;
        }
        
        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Documents",
            BackUrl = "home/",
            BreadCrumbs = new List<PageHeaderBreadCrumb>
            {
                new("Accueil", "home/")
            }
        };
        
        //Restoration du filtre si besoin
        DocumentListRequestDto = await JavascriptService.HandleFilterHistoryAsync<DocumentListRequestDto>(nameof(DocumentListRequestDto));
        // No saved filter in history, so start with an empty sender and an empty search term.
        if(DocumentListRequestDto is null)
            ResetDocumentFilter();
        
        // The first load uses the folder path, so the current folder is shown. The restored search
        // term only fills the search box until a search is run.
        await ShowAsync();
        // The {Add} segment opens the add-document popup in the folder just loaded.
        if (!string.IsNullOrEmpty(Add))
            DocumentFichierAdd();
        await base.OnInitializedAsync();
    }
    
    /// <summary>
    /// This is the reload used after a popup save. It goes through ShowFolderAsync, so a save shows
    /// the current folder again instead of repeating a search.
    /// </summary>
    protected async Task ShowAsync()
    {
        await ShowFolderAsync();
    }
    
    #endregion

    #region Filtering action

    /// <summary>
    /// The filter gets empty strings rather than nulls, so the search box and the request always
    /// receive a value.
    /// </summary>
    private void ResetDocumentFilter()
    {
        DocumentListRequestDto = new DocumentListRequestDto
        {
            Sender = string.Empty,
            SearchTerm = string.Empty
        };
        // After a reset the root is the current folder, for the add popups and the reload after a save.
        DocumentDossierUid = Guid.Empty;
    }

    /// <summary>
    /// Runs the filtered search. A non-empty sender is stored on the filter, so the reset button
    /// sends "show" and the search box and button send "search".
    /// </summary>
    private async Task ShowDocumentAsync(string sender = "")
    {
        // A non-empty sender also clears Add. Because every caller shown passes a sender, a search
        // never reopens the add popup that the route asked for.
        if (!string.IsNullOrEmpty(sender))
        {
            Add = null;
            DocumentListRequestDto!.Sender = sender;
        }
        
        // The filter is saved before the request, so it survives a failed search and is restored
        // by OnInitializedAsync on the next visit.
        await JavascriptService.SaveFilterHistoryAsync(nameof(DocumentListRequestDto), DocumentListRequestDto);
        
        // Clearing the list first makes any render during the request show the empty-data note
        // instead of stale rows.
        DocumentListDto = null;
        
        var result = await DocumentService.GetListAsync(DocumentListRequestDto);
        if (!result.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            DocumentListDto = null;
            return;
        }

        DocumentListDto = result.Content;
        // The search does not change DocumentDossierUid, so the item still carries the current
        // folder uid while its text comes from the returned breadcrumbs.
        DocumentDossierParent = SetCurrentBreadcrumbToGenericStringItem(DocumentDossierUid);

        if (!string.IsNullOrEmpty(Add))
        {
            DocumentFichierAdd();
        }
    }
    
    #endregion

    #region Folder Action

    /// <summary>
    /// Loads the contents of DocumentDossierUid. On failure it shows the service message and leaves
    /// the list null, which renders the empty-data note and no breadcrumbs.
    /// </summary>
    private async Task ShowFolderAsync()
    {
        DocumentListDto = null;
        var result = await DocumentService.GetFolderAsync(DocumentDossierUid);
        if (!result.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            DocumentListDto = null;
            return;
        }
        
        DocumentListDto = result.Content;
        // This must follow the assignment above, because the breadcrumb item reads
        // DocumentListDto.Breadcrumbs.
        DocumentDossierParent = SetCurrentBreadcrumbToGenericStringItem(DocumentDossierUid);
    }
    
    /// <summary>
    /// Opens a blank folder popup whose parent is the current folder item.
    /// </summary>
    protected void DocumentDossierAdd()
    {
        DocumentDossierEditPopupContent = new PopupContent<DocumentDossierEditDto>(new DocumentDossierEditDto { DocumentDossierParent = DocumentDossierParent }, "Ajouter un dossier", "col-4", true);
    }

    protected async Task AfterSubmitDocumentDossierEditAsync()
    {
        await ShowAsync();
    }
    
    /// <summary>
    /// The edit popup is opened only when the service returns the folder's data. Otherwise the
    /// existing popup state is left alone and a notification shows the message.
    /// </summary>
    protected async Task GetDocumentDossierEditDtoAsync(Guid documentDossierUid)
    {
        var result = await DocumentDossierService.GetEditDtoAsync(documentDossierUid);
        if (result.IsOk)
        {
            DocumentDossierEditPopupContent = new PopupContent<DocumentDossierEditDto>(result.Content!, "Modifier un dossier", "col-4", true);
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }
    
    /// <summary>
    /// After a successful move the current folder is reloaded, so the table shows the order the
    /// service stored.
    /// </summary>
    protected async Task DocumentDossierMoveUpAsync(Guid documentDossierUid)
    {
        var result = await DocumentDossierService.MoveUpAsync(documentDossierUid);
        if (result.IsOk)
        {
            await ShowFolderAsync();
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }

    protected async Task DocumentDossierMoveDownAsync(Guid documentDossierUid)
    {
        var result = await DocumentDossierService.MoveDownAsync(documentDossierUid);
        if (result.IsOk)
        {
            await ShowFolderAsync();
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }

    /// <summary>
    /// Nothing is sent unless the user confirms. A successful delete reloads the folder, and a
    /// failure is reported under "Erreur de suppression".
    /// </summary>
    protected async Task DocumentDossierDeleteAsync(Guid documentDossierUid)
    {
        if(!await JavascriptService.ConfirmDeleteAsync()) return;

        var result = await DocumentDossierService.DeleteAsync(documentDossierUid);
        if (result.IsOk)
        {
            await ShowFolderAsync();
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }

    /// <summary>
    /// The uid must be set before loading, because ShowFolderAsync and the breadcrumb item both
    /// read it.
    /// </summary>
    private async Task SetFolderAsync(Guid documentDossierUid)
    {
        DocumentDossierUid = documentDossierUid;
        await ShowFolderAsync();
    }

    /// <summary>
    /// Joins the breadcrumb texts after the first one with " - " and pairs the result with the
    /// given uid. For example, breadcrumbs [Root, A, B] give "A - B", and a single breadcrumb gives
    /// "". DocumentListDto must already be non-null.
    /// </summary>
    private GenericStringItem? SetCurrentBreadcrumbToGenericStringItem(Guid documentDossierUid)
    {
        var text = string.Empty;
        for (var x = 0; x < DocumentListDto.Breadcrumbs.Count; x++)
        {
            if (x > 0)
            {
                text += DocumentListDto.Breadcrumbs[x].Text;
                // The index test alone limits the separator to positions between items, so none
                // follows the last text.
                if (DocumentListDto.Breadcrumbs.Count > 1 && x < DocumentListDto.Breadcrumbs.Count - 1)
                    text += " - ";
            }
        }

        return new GenericStringItem(documentDossierUid.ToString(), text);
    }
    
    #endregion

    #region Document Action

    /// <summary>
    /// Opens a blank document popup whose parent is the current folder item. It is reached from the
    /// side button, from the {Add} route segment, and after a search with Add still set.
    /// </summary>
    protected void DocumentFichierAdd()
    {
        DocumentFichierEditPopupContent = new PopupContent<DocumentFichierEditDto>(new DocumentFichierEditDto { DocumentDossierParent = DocumentDossierParent }, "Ajouter un document", "col-4", true);
    }

    /// <summary>
    /// Clicking any data cell of a file row calls this, which is why file rows have no edit icon.
    /// </summary>
    protected async Task GetDocumentFichierEditDtoAsync(Guid documentFichierUid)
    {
        var result = await DocumentFichierService.GetEditDtoAsync(documentFichierUid);
        if (result.IsOk)
        {
            DocumentFichierEditPopupContent = new PopupContent<DocumentFichierEditDto>(result.Content!, "Modifier un fichier", "col-4", true);
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }

    protected async Task AfterSubmitDocumentFichierEditAsync()
    {
        await ShowAsync();
    }
    
    /// <summary>
    /// Like the folder moves, a successful file move reloads the current folder to show the stored
    /// order.
    /// </summary>
    protected async Task DocumentFichierMoveUpAsync(Guid documentFichierUid)
    {
        var result = await DocumentFichierService.MoveUpAsync(documentFichierUid);
        if (result.IsOk)
        {
            await ShowFolderAsync();
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }

    protected async Task DocumentFichierMoveDownAsync(Guid documentFichierUid)
    {
        var result = await DocumentFichierService.MoveDownAsync(documentFichierUid);
        if (result.IsOk)
        {
            await ShowFolderAsync();
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }
    
    /// <summary>
    /// The delete asks for confirmation first, and a success reloads the folder.
    /// </summary>
    protected async Task DocumentFichierDeleteAsync(Guid documentFichierUid)
    {
        if(!await JavascriptService.ConfirmDeleteAsync()) return;

        var result = await DocumentFichierService.DeleteAsync(documentFichierUid);
        if (result.IsOk)
        {
            await ShowFolderAsync();
            return;
        }
        
        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
    }
    
    #endregion

    #region Render

    /// <summary>
    /// All page content is passed to ConfigurationLayout as its ChildContent fragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfigurationLayout>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(RenderContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers are fixed literals, so Blazor's diff matches frames by position on each
    /// render. Any new frame needs a number not already used in this method.
    /// </summary>
    private void RenderContent(RenderTreeBuilder builder)
    {
        if (PageHeaderContent is not null)
        {
            // The title is copied to a local so the fragment captures the string and not the
            // property.
            var pageTitle = PageHeaderContent.PageTitle;
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(title => title.AddContent(0, pageTitle)));
            builder.CloseComponent();

            builder.OpenComponent<PageHeader>(2);
            builder.AddComponentParameter(3, "Content", PageHeaderContent);
            builder.CloseComponent();
        }

        // When there is no session, only the header renders. OnInitializedAsync leaves it null
        // only after redirecting to logout.
        if (CurrentUtilisateurSessionDto is null)
            return;

        var isAdministrateur = CurrentUtilisateurSessionDto.IsAdministrateur();

        //Filtre et actions
        builder.OpenElement(4, "section");
        builder.AddAttribute(5, "class", "row");

        builder.OpenElement(6, "article");
        // For administrators the filter card takes ten columns and the action card at 406 takes
        // the other two. Otherwise the filter card fills the row.
        builder.AddAttribute(7, "class", (isAdministrateur ? "col-10" : "col-12") + " card");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "card-body");
        // The filter row waits for the filter to exist, because the input binds straight to its
        // SearchTerm.
        if (DocumentListRequestDto is not null)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row margin-none");

            builder.OpenComponent<InputString>(12);
            builder.AddComponentParameter(13, "FormGroupCssClass", "col");
            builder.AddComponentParameter(14, "Placeholder", "Rechercher");
            builder.AddComponentParameter(15, "MaxLength", 100);
            builder.AddComponentParameter(16, "CssClass", "ico-search-black");
            // Pressing Enter searches with the SearchTerm that ValueChanged has already written
            // into the filter.
            builder.AddComponentParameter(17, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, _ => ShowDocumentAsync("search")));
            builder.AddComponentParameter(18, "Value", DocumentListRequestDto.SearchTerm);
            builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DocumentListRequestDto!.SearchTerm = value));
            builder.CloseComponent();

            builder.OpenComponent<ToolTip>(20);
            builder.AddComponentParameter(21, "Text", "Réinitialiser le filtre");
            builder.AddAttribute(22, "ChildContent", new RenderFragment(tooltip =>
            {
                tooltip.OpenElement(0, "a");
                // The reset clears the term and returns to the root folder before requesting, so
                // the request is sent with an empty search term.
                tooltip.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    ResetDocumentFilter();
                    await ShowDocumentAsync("show");
                }));
                tooltip.AddAttribute(2, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
                tooltip.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenElement(23, "a");
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => ShowDocumentAsync("search")));
            builder.AddAttribute(25, "class", "btn margin-none bg-orange-light");
            builder.AddContent(26, "Rechercher");
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        if (isAdministrateur)
        {
            builder.OpenElement(27, "article");
            builder.AddAttribute(28, "class", "col-2");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "card");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "card-body");

            builder.OpenComponent<NavLink>(33);
            // These links only open the add popups through their onclick callbacks.
            builder.AddComponentParameter(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DocumentDossierAdd));
            builder.AddComponentParameter(35, "class", "btn-small bg-white border-grey ico-folder-black");
            builder.AddAttribute(36, "ChildContent", new RenderFragment(link => link.AddContent(0, "Ajouter un dossier")));
            builder.CloseComponent();

            builder.OpenComponent<NavLink>(37);
            builder.AddComponentParameter(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DocumentFichierAdd));
            builder.AddComponentParameter(39, "class", "btn-small bg-white border-grey ico-add-square-black");
            builder.AddAttribute(40, "ChildContent", new RenderFragment(link => link.AddContent(0, "Ajouter un document")));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        // This closes the filter-and-actions section opened above.
        builder.CloseElement();

        //Liste des dossiers et documents
        builder.OpenElement(41, "section");
        builder.AddAttribute(42, "class", "row document-dossier-list");

        if (DocumentListDto is not null)
        {
            builder.OpenElement(43, "article");
            builder.AddAttribute(44, "class", "col-12");
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "breadcrumbs");
            // Every breadcrumb is clickable. folderUid is copied per iteration so each closure
            // navigates to its own folder.
            for (var x = 0; x < DocumentListDto.Breadcrumbs.Count; x++)
            {
                var folderUid = DocumentListDto.Breadcrumbs[x].Id.ToGuid();
                builder.OpenElement(47, "a");
                builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetFolderAsync(folderUid)));
                builder.AddContent(49, DocumentListDto.Breadcrumbs[x].Text);
                builder.CloseElement();
                // A separator goes between breadcrumbs only, never after the last one.
                if (DocumentListDto.Breadcrumbs.Count > 1 && x < DocumentListDto.Breadcrumbs.Count - 1)
                    builder.AddMarkupContent(50, "<span>/ </span>");
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        // The table is drawn only when there is at least one folder or file. An empty result, a
        // pending load or a failed load all fall to the note at 580.
        if (DocumentListDto is not null && (DocumentListDto.DocumentDossierDtos.Count > 0 || DocumentListDto.DocumentFichierDtos.Count > 0))
        {
            builder.OpenElement(51, "article");
            builder.AddAttribute(52, "class", "col-12");
            builder.OpenElement(53, "table");
            builder.AddAttribute(54, "class", "table-listing sticky");
            // The header is one static markup frame, and its nine columns match the nine cells
            // that each row emits.
            builder.AddMarkupContent(55, "<thead><tr>"
                + "<th style=\"width: 35px;min-width: 35px\">&nbsp;</th>"
                + "<th style=\"width: 30%;\">Nom</th>"
                + "<th style=\"width: 10%;\">Type<span>de document</span></th>"
                + "<th style=\"width: 15%;\">Date<span>de mise en ligne</span></th>"
                + "<th style=\"width: 15%;\">Modifié le</th>"
                + "<th style=\"width: 10%;\" class=\"txt-right\">Poids</th>"
                + "<th style=\"width: 10%;\" class=\"txt-right\">Nombre<span>de consultations</span></th>"
                + "<th style=\"width: 10%;\" class=\"txt-center\">Visible sur le portail</th>"
                + "<th style=\"width: 120px;min-width: 120px\" class=\"action\">&nbsp;</th>"
                + "</tr></thead>");
            builder.OpenElement(56, "tbody");

            // Folders are listed before files, each in the order the service returned.
            foreach (var documentDossierDto in DocumentListDto.DocumentDossierDtos)
            {
                var documentDossierUid = documentDossierDto.DocumentDossierUid;
                // One delegate serves every clickable cell of the row. The uid is copied to a
                // local so later iterations cannot change it.
                Func<Task> openFolder = () => SetFolderAsync(documentDossierUid);

                builder.OpenElement(60, "tr");
                // Keying the row by uid lets the diff keep each row tied to its item when a move
                // or delete reorders the list.
                builder.SetKey(documentDossierUid);

                // OpenClickableCell uses sequence, sequence+1 and sequence+2, and the cell content
                // takes sequence+3, which is why cell sequences step by four.
                OpenClickableCell(builder, 61, "default-action action", openFolder);
                builder.AddMarkupContent(64, "<a class=\"ico-folder-black\"></a>");
                builder.CloseElement();

                OpenClickableCell(builder, 65, "default-action", openFolder);
                builder.AddContent(68, documentDossierDto.DocumentDossierNom);
                builder.CloseElement();

                OpenClickableCell(builder, 69, "default-action", openFolder);
                builder.AddContent(72, "Dossier");
                builder.CloseElement();

                OpenClickableCell(builder, 73, "default-action", openFolder);
                builder.AddContent(76, documentDossierDto.DocumentDossierValiditeCreationDate.FormatDate());
                builder.CloseElement();

                OpenClickableCell(builder, 77, "default-action", openFolder);
                builder.AddContent(80, documentDossierDto.DocumentDossierValiditeModificationDate.FormatDate());
                builder.CloseElement();

                // The weight and consultation-count cells stay empty for folders but remain
                // clickable.
                OpenClickableCell(builder, 81, "default-action", openFolder);
                builder.CloseElement();

                OpenClickableCell(builder, 84, "default-action", openFolder);
                builder.CloseElement();

                // " export-check-1" is appended when the folder is visible; the doubled space is
                // harmless in a class list.
                OpenClickableCell(builder, 87, "default-action txt-center " + (documentDossierDto.DocumentDossierVisibleIs ? " export-check-1" : ""), openFolder);
                builder.CloseElement();

                builder.OpenElement(90, "td");
                builder.AddAttribute(91, "class", "action row margin-none justify-right pr-10");
                // AddActionIcon uses three sequence numbers per icon, which is why these step by
                // three.
                AddActionIcon(builder, 92, "Modifier", "ico-edit-black", () => GetDocumentDossierEditDtoAsync(documentDossierUid));
                AddActionIcon(builder, 95, "Monter", "ico-arrow-outline-up-black", () => DocumentDossierMoveUpAsync(documentDossierUid));
                AddActionIcon(builder, 98, "Descendre", "ico-arrow-outline-down-black", () => DocumentDossierMoveDownAsync(documentDossierUid));
                AddActionIcon(builder, 101, "Supprimer", "ico-cross-black", () => DocumentDossierDeleteAsync(documentDossierUid));
                builder.CloseElement();

                builder.CloseElement();
            }

            foreach (var documentFichierDto in DocumentListDto.DocumentFichierDtos)
            {
                var documentFichierUid = documentFichierDto.DocumentFichierUid;
                Func<Task> openFichier = () => GetDocumentFichierEditDtoAsync(documentFichierUid);

                builder.OpenElement(110, "tr");
                builder.SetKey(documentFichierUid);

                OpenClickableCell(builder, 111, "default-action action", openFichier);
                builder.AddMarkupContent(114, "<a class=\"ico-file-black\"></a>");
                builder.CloseElement();

                OpenClickableCell(builder, 115, "default-action", openFichier);
                builder.AddContent(118, documentFichierDto.DocumentFichierNom);
                builder.CloseElement();

                OpenClickableCell(builder, 119, "default-action", openFichier);
                builder.AddContent(122, documentFichierDto.DocumentFichierFichierExtension);
                builder.CloseElement();

                OpenClickableCell(builder, 123, "default-action", openFichier);
                builder.AddContent(126, documentFichierDto.DocumentFichierValiditeCreationDate.FormatDate());
                builder.CloseElement();

                OpenClickableCell(builder, 127, "default-action", openFichier);
                builder.AddContent(130, documentFichierDto.DocumentFichierValiditeModificationDate.FormatDate());
                builder.CloseElement();

                OpenClickableCell(builder, 131, "default-action txt-right", openFichier);
                // A size is printed only for the Document type, and other file types leave the
                // cell empty.
                if (documentFichierDto.TypeDocumentFichierId == WelbeNix.Common.Enums.TypeDocumentFichier.TypeDocumentFichierEnum.Document)
                    builder.AddContent(134, FileHelper.FormatSize(documentFichierDto.DocumentFichierPoids));
                builder.CloseElement();

                OpenClickableCell(builder, 135, "default-action txt-right", openFichier);
                builder.AddContent(138, documentFichierDto.DocumentFichierHistoriqueNb.Format());
                builder.CloseElement();

                OpenClickableCell(builder, 139, "default-action txt-center " + (documentFichierDto.DocumentFichierVisibleIs ? " export-check-1" : ""), openFichier);
                builder.CloseElement();

                builder.OpenElement(142, "td");
                builder.AddAttribute(143, "class", "action row margin-none justify-right pr-10");
                AddActionIcon(builder, 144, "Monter", "ico-arrow-outline-up-black", () => DocumentFichierMoveUpAsync(documentFichierUid));
                AddActionIcon(builder, 147, "Descendre", "ico-arrow-outline-down-black", () => DocumentFichierMoveDownAsync(documentFichierUid));
                AddActionIcon(builder, 150, "Supprimer", "ico-cross-black", () => DocumentFichierDeleteAsync(documentFichierUid));
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            // This note also appears while DocumentListDto is null during a load or after a
            // failure.
            builder.AddMarkupContent(160, "<article class=\"col-12\"><div class=\"note block txt-center mb-10\">Aucune donnée à afficher.</div></article>");
        }

        builder.CloseElement();

        //Popups d'edition
        builder.OpenComponent<DocumentDossierEdit>(161);
        // After a successful save the current folder is reloaded and the page re-renders with the
        // new list.
        builder.AddComponentParameter(162, "OnAfterSubmit", EventCallback.Factory.Create<DocumentDossierEditDto>(this, async () =>
        {
            await AfterSubmitDocumentDossierEditAsync();
            StateHasChanged();
        }));
        builder.AddComponentParameter(163, "PopupContent", DocumentDossierEditPopupContent);
        // Writing back the child's PopupContent keeps this page's copy in step with the popup, for
        // two-way binding.
        builder.AddComponentParameter(164, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<DocumentDossierEditDto>>(this, value => DocumentDossierEditPopupContent = value));
        builder.CloseComponent();

        builder.OpenComponent<DocumentFichierEdit>(165);
        builder.AddComponentParameter(166, "OnAfterSubmit", EventCallback.Factory.Create<DocumentFichierEditDto>(this, async () =>
        {
            await AfterSubmitDocumentFichierEditAsync();
            StateHasChanged();
        }));
        builder.AddComponentParameter(167, "PopupContent", DocumentFichierEditPopupContent);
        builder.AddComponentParameter(168, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<DocumentFichierEditDto>>(this, value => DocumentFichierEditPopupContent = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// This leaves the td open. The caller adds content at sequence+3 and closes the element
    /// itself.
    /// </summary>
    private void OpenClickableCell(RenderTreeBuilder builder, int sequence, string cssClass, Func<Task> onClick)
    {
        builder.OpenElement(sequence, "td");
        builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.AddAttribute(sequence + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
    }

    /// <summary>
    /// Wraps a clickable icon in a ToolTip that shows the given text. The icon's own frames live
    /// inside the fragment, so they number from zero there.
    /// </summary>
    private void AddActionIcon(RenderTreeBuilder builder, int sequence, string text, string iconCssClass, Func<Task> onClick)
    {
        builder.OpenComponent<ToolTip>(sequence);
        builder.AddComponentParameter(sequence + 1, "Text", text);
        builder.AddAttribute(sequence + 2, "ChildContent", new RenderFragment(tooltip =>
        {
            tooltip.OpenElement(0, "a");
            tooltip.AddAttribute(1, "class", iconCssClass);
            tooltip.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            tooltip.CloseElement();
        }));
        builder.CloseComponent();
    }

    #endregion
}
