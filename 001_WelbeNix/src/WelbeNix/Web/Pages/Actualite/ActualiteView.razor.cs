/*
 * Shows a single news item whose id comes from the route, inside the portal layout. On first load
 * the page makes sure a user session exists: it tries an automatic sign-in, or sends the user to
 * logout if that fails. It then builds the page header and fetches the item from the news service.
 * The hand-written render tree shows the header first. The body (banner, content, publication date
 * and resource link) appears only once both the session and the item are present. Clicking the
 * resource link opens the photo viewer or the PDF viewer, or starts a download, depending on the
 * file extension.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Actualite;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.PdfViewer;
using WelbeNix.Web.Components.Shared.PhotoViewer;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Actualite;
using WelbeNix.Web.Services.Authentication;
using Enums = GaldeZa.Enums;

namespace WelbeNix.Web.Pages.Actualite;

/// <summary>
/// The guid constraint means only a well-formed guid segment matches this route and binds to
/// ActualiteUid.
/// </summary>
[Route("/actualite/view/{ActualiteUid:guid}")]
public class ActualiteView : ComponentBase
{
    [Inject] private IJavascriptService JavascriptService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IAppSettingsService AppSettingsService { get; set; } = null!;
    [Inject] private IActualiteService ActualiteService { get; set; } = null!;
    [Inject] private IAuthenticationService AuthenticationService { get; set; } = null!;

    /// <summary>
    /// Null here means no session was cascaded; OnInitializedAsync then fills it through automatic
    /// sign-in.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
    /// <summary>
    /// Used to hand a session obtained by automatic sign-in back to whoever cascades it, so other
    /// components see it too.
    /// </summary>
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")] public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    [Parameter] public Guid ActualiteUid { get; set; } = Guid.Empty;

    protected PageHeaderContent? PageHeaderContent { get; set; }
    protected ActualitePortailViewDto? ActualiteViewDto { get; set; }
    /// <summary>
    /// Two-way bound to PhotoViewer through PhotoUrl/PhotoUrlChanged: ShowDocumentActualiteAsync
    /// sets it and the viewer's change callback writes back the value it reports.
    /// </summary>
    protected string PhotoViewerImageUrl { get; set; }
    /// <summary>
    /// Same two-way binding for PdfViewer; PdfViewerUserFileName is passed alongside it as the
    /// PDF's file name.
    /// </summary>
    protected string PdfViewerUrl { get; set; } = string.Empty;
    protected string PdfViewerUserFileName { get; set; } = string.Empty;

    protected override async Task OnInitializedAsync()
    {
        if (CurrentUtilisateurSessionDto is null)
        {
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
            if (CurrentUtilisateurSessionDto is not null)
            {
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                // The return skips the header and data load, so both stay null and
                // BuildLayoutContent adds nothing inside the layout.
                NavigationManager.NavigateTo("authentication/logout/", forceLoad: false);
                return;
            }
        }

        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Actualité",
            BackUrl = "actualite/list/",
            BreadCrumbs =
            [
                new PageHeaderBreadCrumb("Accueil", "home/"),
                new PageHeaderBreadCrumb("Actualités", "actualite/list/")
            ]
        };

        // The header is set before this await, so the render Blazor performs while initialization
        // is pending shows the header without the body.
        await ShowAsync();

        await base.OnInitializedAsync();
    }

    protected async Task ShowAsync()
    {
        await ShowActualiteViewAsync();
    }

    private async Task ShowActualiteViewAsync()
    {
        // Cleared before the fetch so a repeated call never leaves a previous item on screen while
        // the request is pending or after it fails.
        ActualiteViewDto = null;
        GenericContentResult<ActualitePortailViewDto> dataGenericContentResult = await ActualiteService.GetPortailViewDtoAsync(ActualiteUid);
        if (!dataGenericContentResult.IsOk)
        {
            // On failure the service's message is shown as an error notification; the ! assumes a
            // failed result always carries a message.
            await JavascriptService.ShowNotificationAsync(dataGenericContentResult.Message!, "Erreur", GaldeZa.Enums.NotificationIconEnum.Error, GaldeZa.Enums.NotificationColorEnum.OrangeLight);
            ActualiteViewDto = null;
            return;
        }

        ActualiteViewDto = dataGenericContentResult.Content!;
    }

    protected async Task ShowDocumentActualiteAsync()
    {
        if (ActualiteViewDto is null)
        {
            return;
        }

        // The photo list is checked first, so an extension present in both lists opens the photo
        // viewer.
        if (GaldeZa.Enums.FileFormat.GetExtensions(GaldeZa.Enums.FileFormatEnum.Photo).Contains(ActualiteViewDto.ActualiteDocumentFichierExtension))
        {
            // Photo paths go through GetFinalUrl, while the PDF branch below passes the stored
            // path unchanged.
            PhotoViewerImageUrl = GetFinalUrl(ActualiteViewDto.ActualiteDocumentFichierPath);
        }
        else if (GaldeZa.Enums.FileFormat.GetExtensions(GaldeZa.Enums.FileFormatEnum.Pdf).Contains(ActualiteViewDto.ActualiteDocumentFichierExtension))
        {
            PdfViewerUrl = ActualiteViewDto.ActualiteDocumentFichierPath;
            // The suggested name is the document name, a space, today's date as dd-MM-yyyy, then
            // .pdf, run through FileHelper.Format with "_" as the replacement character.
            PdfViewerUserFileName = FileHelper.Format($"{ActualiteViewDto.ActualiteDocumentFichierNom} {DateTime.Today.ToString("dd-MM-yyyy")}.pdf", replacementCharacter: "_");
        }
        else
        {
            // Any other extension is downloaded directly, named after the news title rather than
            // the document name.
            await JavascriptService.DownloadFileAsync(ActualiteViewDto.ActualiteDocumentFichierPath, FileHelper.Format(ActualiteViewDto.ActualiteNom, replacementCharacter: "_"));
            return;
        }
    }

    /// <summary>
    /// Blank input gives an empty string; data URIs and URLs that ValidationWebHelper does not
    /// treat as local come back unchanged; local paths get the API base URL prepended.
    /// </summary>
    protected string GetFinalUrl(string fileUrl)
    {
        if (string.IsNullOrWhiteSpace(fileUrl))
        {
            return string.Empty;
        }

        // Inline data URIs carry their own content, so prefixing them with the API URL would break
        // them.
        if (fileUrl.StartsWith("data:"))
        {
            return fileUrl;
        }

        if (!ValidationWebHelper.IsLocalUrl(fileUrl))
        {
            return fileUrl;
        }

        // Plain concatenation with no slash handling: the base URL and the path must agree on the
        // separator between them.
        return AppSettingsService.Application!.ApiUrl + fileUrl;
    }

    /// <summary>
    /// Sequence numbers are fixed literals that Blazor's diffing matches between renders, so each
    /// call must keep its number when the markup is edited.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PortailLayout>(0);
        // BuildLayoutContent is passed as PortailLayout's ChildContent, so everything below
        // renders inside the layout.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildLayoutContent);
        builder.CloseComponent();
    }

    private void BuildLayoutContent(RenderTreeBuilder builder)
    {
        if (PageHeaderContent != null)
        {
            string pageTitle = PageHeaderContent.PageTitle;
            builder.OpenComponent<PageTitle>(2);
            // The title is copied to a local so the fragment lambda captures a string, not the
            // header object.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(4, pageTitle)));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n        ");
            builder.OpenComponent<PageHeader>(6);
            builder.AddComponentParameter(7, "Content", PageHeaderContent);
            builder.CloseComponent();
        }

        // After a failed load or a redirect to logout, only the header (if set) is rendered.
        if (CurrentUtilisateurSessionDto is null || ActualiteViewDto is null)
        {
            return;
        }

        // Both viewers stay in the tree whenever an item is loaded; what they show depends only on
        // the URL values bound to them.
        builder.OpenComponent<PhotoViewer>(8);
        builder.AddComponentParameter(9, "PhotoUrl", PhotoViewerImageUrl);
        builder.AddComponentParameter(10, "PhotoUrlChanged", EventCallback.Factory.Create<string>(this, value => PhotoViewerImageUrl = value));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n        ");
        builder.OpenComponent<PdfViewer>(12);
        builder.AddComponentParameter(13, "PdfUserFileName", PdfViewerUserFileName);
        builder.AddComponentParameter(14, "PdfUrl", PdfViewerUrl);
        builder.AddComponentParameter(15, "PdfUrlChanged", EventCallback.Factory.Create<string>(this, value => PdfViewerUrl = value));
        builder.CloseComponent();

        builder.OpenElement(16, "section");
        builder.AddAttribute(17, "class", "row utilisateur-actualite-view mb-15");
        builder.OpenElement(18, "article");
        builder.AddAttribute(19, "class", "col-12");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "title-box");
        // An item without an illustration path gets an empty url('') background.
        builder.AddAttribute(22, "style", $"background-image: url('{GetFinalUrl(ActualiteViewDto.ActualiteIllustrationFichierPath)}')");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "title");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "mb-10");
        builder.AddContent(27, ActualiteViewDto.ActualiteNom);
        builder.CloseElement();
        // The tag badge appears only when the flag is set, and its colour comes from the
        // predefined colour id via ToHtml.
        if (ActualiteViewDto.ActualiteTagIs)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "btn btn-tag");
            builder.AddAttribute(30, "style", "background-color:" + WelbeNix.Common.Enums.PredefinedColor.PredefinedColor.ToHtml(ActualiteViewDto.ActualiteTagPredefinedColorId));
            builder.AddContent(31, ActualiteViewDto.ActualiteTagValeur);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(32, "section");
        builder.AddAttribute(33, "class", "row utilisateur-actualite-view");
        builder.AddMarkupContent(34, "<article class=\"col-2 \"></article>\r\n            ");
        builder.OpenElement(35, "article");
        builder.AddAttribute(36, "class", "col-6 card");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "card-body");
        // MarkupString inserts the content as raw HTML instead of encoding it as text.
        builder.AddContent(39, new MarkupString(ActualiteViewDto.ActualiteContent));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(40, "\r\n            ");
        builder.OpenElement(41, "article");
        builder.AddAttribute(42, "class", "col-2 ");
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "card");
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "card-body info-container");
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "info");
        builder.AddMarkupContent(49, "<div class=\"icon ico-calendar-grey\"></div>\r\n                            ");
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "content");
        builder.AddMarkupContent(52, "\r\n                                Date de parution :<br>\r\n                                ");
        builder.OpenElement(53, "span");
        builder.AddAttribute(54, "class", "color-blue-light");
        builder.AddContent(55, DateExtension.FormatDate(ActualiteViewDto.ActualiteDate));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // The resource entry appears only when a document name exists; with an extension stored as
        // ".pdf" the link text reads "ressource.pdf".
        if (!string.IsNullOrEmpty(ActualiteViewDto.ActualiteDocumentFichierNom))
        {
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "info");
            builder.AddMarkupContent(58, "<div class=\"icon ico-link-grey\"></div>\r\n                                ");
            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "content");
            builder.AddMarkupContent(61, "\r\n                                    Ressource :<br>\r\n                                    ");
            builder.OpenElement(62, "a");
            builder.AddAttribute(63, "class", "color-blue-light");
            // Because this component is the callback's receiver, it re-renders after the handler
            // completes, so viewer URLs set by the click take effect.
            builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowDocumentActualiteAsync));
            builder.AddContent(65, "ressource" + ActualiteViewDto.ActualiteDocumentFichierExtension);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(66, "\r\n            <article class=\"col-2 \"></article>");
        builder.CloseElement();
    }
}
