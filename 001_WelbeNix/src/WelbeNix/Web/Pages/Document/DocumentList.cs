/*
 * Shows a portal page for browsing document folders and files. On load it makes sure a user
 * session exists, restores a saved search filter from the browser, and loads the current folder.
 * Folder cards and breadcrumb links reload DocumentListPortailDto through SetFolderAsync. The
 * search box and buttons go through ShowDocumentAsync(string), which saves the filter before it
 * queries. Clicking a file picks a viewer by type and extension, fetches the file's URL and stores
 * it in PhotoViewerImageUrl, PdfViewerUrl or YoutubeViewerVideoUrl, which the hand-built render
 * tree binds to viewer components.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using WelbeNix.Common.Dto.Document;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.TypeDocumentFichier;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.PdfViewer;
using WelbeNix.Web.Components.Shared.PhotoViewer;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Components.Shared.YoutubeViewer;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Document;

namespace WelbeNix.Web.Pages.Document;

[Route("/document/list/")]
public class DocumentList : ComponentBase
{
    [Inject]
    IJavascriptService JavascriptService { get; set; } = null!;

    [Inject]
    NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    IDocumentService DocumentService { get; set; } = null!;

    [Inject]
    IDocumentFichierService DocumentFichierService { get; set; } = null!;

    [Inject]
    IAppSettingsService AppSettingsService { get; set; } = null!;

    [Inject]
    IAuthenticationService AuthenticationService { get; set; } = null!;

    /// <summary>
    /// Comes from an ancestor as a cascading value; OnInitializedAsync overwrites it locally after
    /// auto sign-in and reports the new session upward through OnUtilisateurSessionChanged.
    /// </summary>
    [CascadingParameter(Name ="CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = null!;

    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    /// <summary>
    /// Stays null until OnInitializedAsync gets past the session check; BuildLayoutContent skips
    /// the title and header while it is null.
    /// </summary>
    protected PageHeaderContent PageHeaderContent { get; set; } = null!;

    /// <summary>
    /// PdfViewerUrl and PdfViewerUserFileName are set together by ShowDocumentFichierPdfAsync and
    /// passed to PdfViewer, which can clear the URL through PdfUrlChanged.
    /// </summary>
    protected string PdfViewerUrl { get; set; } = string.Empty;

    protected string PdfViewerUserFileName { get; set; } = string.Empty;

    /// <summary>
    /// Result of the last folder or search request; it is null while a request is pending and after
    /// a failed one, and then nothing below the header is rendered.
    /// </summary>
    protected DocumentListPortailDto? DocumentListPortailDto { get; set; } = null;

    /// <summary>
    /// Search filter bound to the search box, restored from and saved to browser storage under the
    /// key "DocumentListRequestPortailDto".
    /// </summary>
    protected DocumentListRequestPortailDto? DocumentListRequestPortailDto { get; set; } = null;

    /// <summary>
    /// Folder currently shown; the first ShowFolderAsync call sends Guid.Empty, and SetFolderAsync
    /// replaces it when a folder or breadcrumb is clicked.
    /// </summary>
    protected Guid DocumentDossierUid { get; set; } = Guid.Empty;

    /// <summary>
    /// These start as null rather than empty and are only filled when a file is opened, so the
    /// viewers first receive null.
    /// </summary>
    protected string YoutubeViewerVideoUrl { get; set; } = null!;

    protected string PhotoViewerImageUrl { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // Initiatilze
        if (CurrentUtilisateurSessionDto == null)
        {
            // With no cascaded session, automatic sign-in is tried; on success the parent is told
            // about the session, otherwise the user is sent to the logout route and the rest of
            // initialisation is skipped, leaving PageHeaderContent and the lists null.
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
            if (CurrentUtilisateurSessionDto != null)
            {
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
        }

        // Configure page header
        PageHeaderContent = new PageHeaderContent()
        {
            PageTitle = "Documents",
            BackUrl = "home/",
            BreadCrumbs = new List<PageHeaderBreadCrumb>() { new PageHeaderBreadCrumb("Accueil", "home/") }
        };

        // From session
        DocumentListRequestPortailDto = await JavascriptService.HandleFilterHistoryAsync<DocumentListRequestPortailDto>("DocumentListRequestPortailDto");
        // When nothing was restored, start from an empty filter so that later code can dereference
        // DocumentListRequestPortailDto with the null-forgiving operator.
        if (DocumentListRequestPortailDto == null)
            ResetDocumentFilter();

        // The first load shows the folder for DocumentDossierUid (Guid.Empty here) via
        // ShowFolderAsync; a restored search term stays in the box but is not sent until the user
        // searches.
        await ShowAsync();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Entry point for the initial load; it delegates to ShowFolderAsync only.
    /// </summary>
    protected async Task ShowAsync()
    {
        await ShowFolderAsync();
    }

    private void ResetDocumentFilter()
    {
        // Sender and SearchTerm become empty strings; other request fields keep their defaults.
        DocumentListRequestPortailDto = new DocumentListRequestPortailDto()
        {
            Sender = string.Empty,
            SearchTerm = string.Empty,
        };
    }

    /// <summary>
    /// Méthode pour aller chercher les documents
    /// </summary>
    private async Task ShowDocumentAsync(string sender = "")
    {
        // The filter controls pass "search" or "show"; an empty sender keeps the previous Sender
        // value. Example: reset clears Sender through ResetDocumentFilter, then this call sets it
        // to "show".
        if (!string.IsNullOrEmpty(sender))
        {
            DocumentListRequestPortailDto!.Sender = sender;
        }

        // Save to session
        await JavascriptService.SaveFilterHistoryAsync<DocumentListRequestPortailDto>("DocumentListRequestPortailDto", DocumentListRequestPortailDto!);

        // Request data
        DocumentListPortailDto = null;
        // DocumentListPortailDto was cleared just above, so any render during this await shows
        // only the header.
        GenericContentResult<DocumentListPortailDto> documentListPortailDtoResult = await DocumentService.GetDocumentListPortailAsync(DocumentListRequestPortailDto!);
        if (!documentListPortailDtoResult.IsOk)
        {
            // On failure the message appears as a notification and the list stays null, so the
            // page keeps only its header until another request succeeds.
            await JavascriptService.ShowNotificationAsync(documentListPortailDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            DocumentListPortailDto = null;
            return;
        }

        // BuildLayoutContent reads the folder, file and breadcrumb collections of this content
        // without null checks.
        DocumentListPortailDto = documentListPortailDtoResult.Content;
    }

    /// <summary>
    /// Loads one folder by DocumentDossierUid with the same clear, request, notify-on-failure steps
    /// as the search method, but without saving the filter.
    /// </summary>
    private async Task ShowFolderAsync()
    {
        // Request data
        DocumentListPortailDto = null;
        GenericContentResult<DocumentListPortailDto> documentListPortailDtoResult = await DocumentService.GetFolderPortailAsync(DocumentDossierUid);
        if (!documentListPortailDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(documentListPortailDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            DocumentListPortailDto = null;
            return;
        }

        DocumentListPortailDto = documentListPortailDtoResult.Content;
    }

    /// <summary>
    /// Méthode pour ouvrir un dossier
    /// </summary>
    private async Task SetFolderAsync(Guid documentDossierUid)
    {
        // The field is set before loading, so later renders and calls see the chosen folder even
        // if the request fails.
        DocumentDossierUid = documentDossierUid;
        await ShowFolderAsync();
    }

    /// <summary>
    /// Méthode pour afficher le fichier en fonction de la configuration d'affichage
    /// </summary>
    protected async Task ShowDocumentAsync(DocumentFichierPortailDto documentFichierPortailDto)
    {
        // Only the Document type goes through the extension checks; every other type is opened as
        // a YouTube video.
        if (documentFichierPortailDto.TypeDocumentFichierId == TypeDocumentFichierEnum.Document)
        {
            // Images (the Photo format's extensions) open in the photo viewer. PDFs open in the
            // PDF viewer and everything else is downloaded.
            if (FileFormat.GetExtensions(FileFormatEnum.Photo).Contains(documentFichierPortailDto.DocumentFichierFichierExtension))
                await ShowDocumentFichierImageAsync(documentFichierPortailDto.DocumentFichierUid);
            else if (FileFormat.GetExtensions(FileFormatEnum.Pdf).Contains(documentFichierPortailDto.DocumentFichierFichierExtension))
                await ShowDocumentFichierPdfAsync(documentFichierPortailDto);
            else
                await DownloadDocumentFichierAsync(documentFichierPortailDto);
        }
        else
        {
            await ShowDocumentFichierYoutubeVideoAsync(documentFichierPortailDto);
        }
    }

    /// <summary>
    /// Méthode pour afficher l'image en fonction d'une URL
    /// </summary>
    protected async Task ShowDocumentFichierImageAsync(Guid documentUid)
    {
        // Requête des données
        var documentFichierUrlResult = await DocumentFichierService.GetDocumentFichierUrlAsync(documentUid);
        // On failure a notification is shown and the photo URL is emptied; on success the URL goes
        // through GetFinalUrl, which only this method applies.
        if (!documentFichierUrlResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(documentFichierUrlResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            PhotoViewerImageUrl = string.Empty;
            return;
        }

        PhotoViewerImageUrl = GetFinalUrl(documentFichierUrlResult.Content!);
    }

    /// <summary>
    /// Méthode pour afficher le PDF en fonction d'un nom de fichier destination
    /// </summary>
    protected async Task ShowDocumentFichierPdfAsync(DocumentFichierPortailDto documentFichierPortailDto)
    {
        // Requête des données
        var documentFichierUrlResult = await DocumentFichierService.GetDocumentFichierUrlAsync(documentFichierPortailDto.DocumentFichierUid);
        if (!documentFichierUrlResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(documentFichierUrlResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            PhotoViewerImageUrl = string.Empty;
            return;
        }

        PdfViewerUrl = documentFichierUrlResult.Content!;
        // The download name is the document name, a space, today's date as dd-MM-yyyy and ".pdf",
        // passed through FileHelper.Format with "_". Example: "Rapport" becomes "Rapport
        // dd-MM-yyyy.pdf" with today's values before formatting.
        PdfViewerUserFileName = FileHelper.Format(documentFichierPortailDto.DocumentFichierNom + " " + DateTime.Today.ToString("dd-MM-yyyy") + ".pdf", "_");
    }

    /// <summary>
    /// Méthode pour télécharger le fichier en fonction d'une URL
    /// </summary>
    protected async Task DownloadDocumentFichierAsync(DocumentFichierPortailDto documentFichierPortailDto)
    {
        // Requête des données
        var documentFichierUrlResult = await DocumentFichierService.GetDocumentFichierUrlAsync(documentFichierPortailDto.DocumentFichierUid);
        if (!documentFichierUrlResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(documentFichierUrlResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            PhotoViewerImageUrl = string.Empty;
            return;
        }

        // The browser download uses the returned URL unchanged and the document name through
        // FileHelper.Format with "_"; no extension is appended here.
        await JavascriptService.DownloadFileAsync(documentFichierUrlResult.Content!, FileHelper.Format(documentFichierPortailDto.DocumentFichierNom, "_"));
    }

    /// <summary>
    /// Méthode pour afficher la vidéo youtube en fonction d'une URL
    /// </summary>
    protected async Task ShowDocumentFichierYoutubeVideoAsync(DocumentFichierPortailDto documentFichierPortailDto)
    {
        // Requête des données
        var documentFichierUrlResult = await DocumentFichierService.GetDocumentFichierUrlAsync(documentFichierPortailDto.DocumentFichierUid);
        if (!documentFichierUrlResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(documentFichierUrlResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            PhotoViewerImageUrl = string.Empty;
            return;
        }

        // Stored for YoutubeViewer exactly as returned, without the API prefix that GetFinalUrl
        // would add.
        YoutubeViewerVideoUrl = documentFichierUrlResult.Content!;
    }

    protected string GetFinalUrl(string fileUrl)
    {
        if (string.IsNullOrWhiteSpace(fileUrl))
            return string.Empty;

        //Blob requis par safari
        if (fileUrl.StartsWith("data:"))
            return fileUrl;

        //URL externe requise par safari
        if (fileUrl.StartsWith("https://"))
            return fileUrl;

        return AppSettingsService.Application.ApiUrl + fileUrl;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The page content is passed to PortailLayout as its ChildContent fragment, with HomeIs
        // false.
        builder.OpenComponent<PortailLayout>(0);
        builder.AddComponentParameter(1, "HomeIs", false);
        builder.AddAttribute(2, "ChildContent", new RenderFragment(BuildLayoutContent));
        builder.CloseComponent();
    }

    private void BuildLayoutContent(RenderTreeBuilder builder)
    {
        // En-tête de page
        if (PageHeaderContent != null)
        {
            // Sequence numbers are fixed literals per call site, which Blazor's diffing uses to
            // match frames between renders; the loops below reuse theirs for every item.
            builder.OpenComponent<PageTitle>(3);
            builder.AddAttribute(4, "ChildContent", new RenderFragment(titleBuilder => titleBuilder.AddContent(5, PageHeaderContent.PageTitle)));
            builder.CloseComponent();

            builder.OpenComponent<PageHeader>(6);
            builder.AddComponentParameter(7, "Content", PageHeaderContent);
            builder.CloseComponent();
        }

        // Rendering stops after the header when there is no session or no loaded list, such as
        // after a failed request or while one is pending.
        if (CurrentUtilisateurSessionDto == null || DocumentListPortailDto == null)
            return;

        // Visionneuses
        builder.OpenComponent<PhotoViewer>(8);
        // Each viewer gets its URL plus a Changed callback that writes back into the field, so the
        // viewer can update or clear the URL it shows.
        builder.AddComponentParameter(9, "PhotoUrl", PhotoViewerImageUrl);
        builder.AddComponentParameter(10, "PhotoUrlChanged", EventCallback.Factory.Create<string>(this, value => PhotoViewerImageUrl = value));
        builder.CloseComponent();

        builder.OpenComponent<YoutubeViewer>(11);
        builder.AddComponentParameter(12, "VideoUrl", YoutubeViewerVideoUrl);
        builder.AddComponentParameter(13, "VideoUrlChanged", EventCallback.Factory.Create<string>(this, value => YoutubeViewerVideoUrl = value));
        builder.CloseComponent();

        builder.OpenComponent<PdfViewer>(14);
        builder.AddComponentParameter(15, "PdfUserFileName", PdfViewerUserFileName);
        builder.AddComponentParameter(16, "PdfUrl", PdfViewerUrl);
        builder.AddComponentParameter(17, "PdfUrlChanged", EventCallback.Factory.Create<string>(this, value => PdfViewerUrl = value));
        builder.CloseComponent();

        // Filtre
        builder.OpenElement(18, "section");
        // Card holding the search filter; the filter is only built when a request object exists,
        // which OnInitializedAsync ensures on its normal path.
        builder.AddAttribute(19, "class", "row");
        builder.OpenElement(20, "article");
        builder.AddAttribute(21, "class", "col-12 card");
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "card-body");
        if (DocumentListRequestPortailDto != null)
            BuildFilter(builder, DocumentListRequestPortailDto);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Breadcrumbs are always rendered; folders and files only when their lists have entries,
        // so an empty folder shows breadcrumbs alone.
        BuildBreadcrumbs(builder, DocumentListPortailDto);

        if (DocumentListPortailDto.DocumentDossierPortailDtos.Count > 0)
            BuildFolders(builder, DocumentListPortailDto);

        if (DocumentListPortailDto.DocumentFichierPortailDtos.Count > 0)
            BuildFiles(builder, DocumentListPortailDto);
    }

    /// <summary>
    /// Search box, reset button and search button in one row. Typing updates SearchTerm through
    /// ValueChanged, and Enter and the Rechercher button both run ShowDocumentAsync with "search".
    /// </summary>
    private void BuildFilter(RenderTreeBuilder builder, DocumentListRequestPortailDto documentListRequestPortailDto)
    {
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "row margin-none");

        builder.OpenComponent<InputString>(32);
        builder.AddComponentParameter(33, "FormGroupCssClass", "col");
        builder.AddComponentParameter(34, "Placeholder", "Rechercher");
        builder.AddComponentParameter(35, "MaxLength", 100);
        builder.AddComponentParameter(36, "CssClass", "ico-search-black");
        // The handler ignores the key event and returns the Task from ShowDocumentAsync, so the
        // component re-renders after the search completes.
        builder.AddComponentParameter(37, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => ShowDocumentAsync("search")));
        builder.AddComponentParameter(38, "Value", documentListRequestPortailDto.SearchTerm);
        builder.AddComponentParameter(39, "ValueChanged", EventCallback.Factory.Create<string>(this, value => documentListRequestPortailDto.SearchTerm = value));
        builder.CloseComponent();

        builder.OpenComponent<ToolTip>(40);
        builder.AddComponentParameter(41, "Text", "Réinitialiser le filtre");
        builder.AddAttribute(42, "ChildContent", new RenderFragment(resetBuilder =>
        {
            resetBuilder.OpenElement(43, "a");
            resetBuilder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                // Reset rebuilds the filter, then reloads with Sender "show", so the filter saved
                // to browser storage is the emptied one.
                ResetDocumentFilter();
                await ShowDocumentAsync("show");
            }));
            resetBuilder.AddAttribute(45, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
            resetBuilder.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenElement(46, "a");
        builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ShowDocumentAsync("search")));
        builder.AddAttribute(48, "class", "btn margin-none bg-orange-light");
        builder.AddContent(49, "Rechercher");
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildBreadcrumbs(RenderTreeBuilder builder, DocumentListPortailDto documentListPortailDto)
    {
        builder.OpenElement(50, "section");
        builder.AddAttribute(51, "class", "row");
        builder.OpenElement(52, "article");
        builder.AddAttribute(53, "class", "col-12 document-dossier-list");
        builder.OpenElement(54, "div");
        builder.AddAttribute(55, "class", "breadcrumbs");

        int breadcrumbCount = documentListPortailDto.Breadcrumbs.Count;
        for (int x = 0; x < breadcrumbCount; x++)
        {
            // The Id is converted with GuidExtension.ToGuid and copied into a local so each click
            // handler keeps its own folder; capturing x instead would make every handler read the
            // loop's final index.
            Guid folderUid = GuidExtension.ToGuid(documentListPortailDto.Breadcrumbs[x].Id);

            builder.OpenElement(56, "a");
            builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetFolderAsync(folderUid)));
            builder.AddContent(58, documentListPortailDto.Breadcrumbs[x].Text);
            builder.CloseElement();

            // A separator follows every crumb except the last. Example: three crumbs give "A > B >
            // C", with separators after x = 0 and x = 1.
            if (breadcrumbCount > 1 && x < breadcrumbCount - 1)
                builder.AddMarkupContent(59, "<span>&gt; </span>");
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildFolders(RenderTreeBuilder builder, DocumentListPortailDto documentListPortailDto)
    {
        builder.OpenElement(60, "section");
        builder.AddAttribute(61, "class", "utilisateur-document mb-10 ml-10");

        // Each folder card opens its folder on click; the foreach variable is per-iteration, so
        // each lambda captures its own folder.
        foreach (DocumentDossierPortailDto documentDossierPortailDto in documentListPortailDto.DocumentDossierPortailDtos)
        {
            builder.OpenElement(62, "article");
            builder.AddAttribute(63, "class", "container folder");
            builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetFolderAsync(documentDossierPortailDto.DocumentDossierUid)));
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "content");
            builder.AddMarkupContent(67, "<div class=\"icon-container\"></div>");
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "title");
            builder.AddAttribute(70, "title", documentDossierPortailDto.DocumentDossierNom);
            builder.AddContent(71, documentDossierPortailDto.DocumentDossierNom);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void BuildFiles(RenderTreeBuilder builder, DocumentListPortailDto documentListPortailDto)
    {
        builder.OpenElement(80, "section");
        builder.AddAttribute(81, "class", "row");
        builder.OpenElement(82, "article");
        builder.AddAttribute(83, "class", "col-12 card");
        builder.OpenElement(84, "div");
        builder.AddAttribute(85, "class", "card-body");
        builder.OpenElement(86, "div");
        builder.AddAttribute(87, "class", "utilisateur-document mb-10");

        foreach (DocumentFichierPortailDto documentFichierPortailDto in documentListPortailDto.DocumentFichierPortailDtos)
        {
            string extension = documentFichierPortailDto.DocumentFichierFichierExtension;
            bool hasExtension = !string.IsNullOrEmpty(extension);
            bool hasThumbnail = !string.IsNullOrEmpty(documentFichierPortailDto.DocumentFichierFichierMiniatureNom);
            bool isFichier = documentFichierPortailDto.TypeDocumentFichierId == TypeDocumentFichierEnum.Document;

            builder.OpenElement(88, "article");
            // The class adds the two characters after the extension's first one (".pdf" gives
            // "pd"), plus "no-thumbnail" when no thumbnail name is set; otherwise the thumbnail
            // URL becomes an inline background image.
            builder.AddAttribute(89, "class", "container file " + (hasExtension ? extension.Substring(1, 2) : "") + " " + (hasThumbnail ? "" : "no-thumbnail"));
            builder.AddAttribute(90, "style", hasThumbnail ? "background-image: url(" + documentFichierPortailDto.DocumentFichierFichierMiniatureUrl + ");" : "");
            // Clicking a file card goes through ShowDocumentAsync(DocumentFichierPortailDto) to
            // the matching viewer or to a download.
            builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowDocumentAsync(documentFichierPortailDto)));

            builder.OpenElement(92, "div");
            builder.AddAttribute(93, "class", "content");
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "container-titles");
            builder.OpenElement(96, "div");

            // Icône
            builder.OpenElement(97, "div");
            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", "icon-container");
            // Document files show their extension as text (".pdf" splits to "pdf" and shows
            // "PDF"); other types get a fixed YouTube icon.
            if (isFichier)
            {
                builder.OpenElement(100, "div");
                builder.AddAttribute(101, "class", "icon-file");
                builder.OpenElement(102, "div");
                builder.AddAttribute(103, "class", "extension");
                builder.AddContent(104, hasExtension ? extension.Split('.')[1].ToUpper() : "");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(105, "<div class=\"icon-file youtube\"></div>");
            }
            builder.CloseElement();
            builder.CloseElement();

            // Titres
            builder.OpenElement(106, "div");
            // Leaves 60px beside the icon for the title block.
            builder.AddAttribute(107, "style", "width: calc(100% - 60px);");
            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", "title");
            builder.AddContent(110, documentFichierPortailDto.DocumentFichierNom);
            builder.CloseElement();
            // File size is shown only for Document files, formatted by FileHelper.FormatSize from
            // DocumentFichierPoids.
            if (isFichier)
            {
                builder.OpenElement(111, "div");
                builder.AddAttribute(112, "class", "subtitle");
                builder.AddContent(113, FileHelper.FormatSize(documentFichierPortailDto.DocumentFichierPoids));
                builder.CloseElement();
            }
            builder.CloseElement();

            // Closes, in order, the unstyled wrapper div, container-titles, content and the file's
            // article.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes the inner list div, card-body, the card article and the section.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
