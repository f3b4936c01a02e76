/*
 * Admin-only Blazor page that shows a drill-down report of document file history, filtered by a
 * date range, a user and a parent folder, and can export that report to Excel. OnInitializedAsync
 * first secures a session: it auto-signs in when none is cascaded, and sends anyone without a
 * session or without admin rights to logout. It then builds the header and restores the last
 * filter saved through the JavaScript service, or resets it to defaults, and loads the data. The
 * filter DTO is shared state that the render-tree callbacks mutate in place. Showing results saves
 * that filter and refetches, and expanding a row swaps in the whole updated data object.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.DrillDown;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Reporting;

namespace WelbeNix.Web.Pages.Configuration.Reporting;

/// <summary>
/// ReportingDocumentFichierHistorique
/// </summary>
[Route("/configuration/reporting/historique-document/")]
public class ReportingDocumentFichierHistorique : ComponentBase
{
    /// <summary>
    /// Injected by the framework before OnInitializedAsync runs, so the null! initializers only
    /// silence nullable warnings.
    /// </summary>
    [Inject]
    private IJavascriptService JavascriptService { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IReportingDocumentFichierHistoriqueService ReportingDocumentFichierHistoriqueService { get; set; } = null!;

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; } = null!;

    /// <summary>
    /// Null when the page is opened without a signed-in ancestor; OnInitializedAsync then fills it
    /// by auto sign-in, and rendering stays empty below the header until it is set.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = null!;

    /// <summary>
    /// Lets this page hand a freshly auto-signed session back to the ancestor that cascades
    /// CurrentUtilisateurSessionDto.
    /// </summary>
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; } = new();

    /// <summary>
    /// Stays null until initialization passes the sign-in checks; rendering and the Excel file name
    /// both read it.
    /// </summary>
    protected PageHeaderContent? PageHeaderContent { get; set; } = null!;

    /// <summary>
    /// Filter state that the checkbox, date picker, autocomplete and dropdown callbacks write into
    /// directly. It is saved and restored under its own nameof key.
    /// </summary>
    protected ReportingDocumentFichierHistoriqueDrillDownRequestDto? ReportingDocumentFichierHistoriqueDrillDownRequestDto { get; set; } = null;

    /// <summary>
    /// Null means "not loaded yet": rendering then shows ContentLoading instead of the DrillDown
    /// grid.
    /// </summary>
    protected DrillDownData? ReportingDocumentFichierHistoriqueDrillDownData { get; set; } = null;

    protected override async Task OnInitializedAsync()
    {
        #region SignIn

        // Only when no session was cascaded; a cascaded session skips straight to the admin check.
        if (CurrentUtilisateurSessionDto is null)
        {
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
            if (CurrentUtilisateurSessionDto is not null)
            {
                // Propagate the new session so the ancestor can share it with other components.
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                // No session could be obtained, so leave for logout; the return stops the code
                // below from using a null session.
                NavigationManager.NavigateTo($"authentication/logout/");
                return;
            }
        }

        // A valid session is not enough: non-administrators are also sent to logout.
        if (CurrentUtilisateurSessionDto.IsAdministrateur() is false)
        {
            NavigationManager.NavigateTo($"authentication/logout/");
            return;
        }

        #endregion

        // Supplies the browser title, the PageHeader component and, later, the base of the
        // exported Excel file name.
        PageHeaderContent = new()
        {
            PageTitle = $"Reporting - Consultation des documents",
            BackUrl = $"home/",
            BreadCrumbs = [
                new("Accueil", $"home/")
            ]
        };

        // The key is nameof(...), the same key SaveFilterHistoryAsync uses, so the filter applied
        // last is what comes back here.
        ReportingDocumentFichierHistoriqueDrillDownRequestDto = await JavascriptService.HandleFilterHistoryAsync<ReportingDocumentFichierHistoriqueDrillDownRequestDto>(nameof(ReportingDocumentFichierHistoriqueDrillDownRequestDto));
        if (ReportingDocumentFichierHistoriqueDrillDownRequestDto is null)
        {
            // Nothing was saved, so fall back to the defaults; without this the guard in ShowAsync
            // would report a validation error.
            ResetReportingDocumentFichierHistoriqueFilter();
        }

        // First load happens immediately, so the page opens with results for the restored or
        // default filter.
        await ShowAsync();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Default filter for a current year Y: from 1 January Y to 31 December Y, both bounds enabled,
    /// with every user and every folder.
    /// </summary>
    private void ResetReportingDocumentFichierHistoriqueFilter()
    {
        ReportingDocumentFichierHistoriqueDrillDownRequestDto = new()
        {
            DocumentFichierHistoriqueDateDuIs = true,
            DocumentFichierHistoriqueDateDuValeur = new DateTime(DateTime.Today.Year, 1, 1),
            DocumentFichierHistoriqueDateAuIs = true,
            DocumentFichierHistoriqueDateAuValeur = new DateTime(DateTime.Today.Year, 12, 31),
            DocumentDossierSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Male),
            UtilisateurSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Male),
        };
    }

    /// <summary>
    /// Shared guard for showing and exporting; it returns false and shows an error notification
    /// only when the filter object is missing.
    /// </summary>
    private async Task<bool> CheckShowReportingDocumentFichierHistoriqueAsync()
    {
        if (ReportingDocumentFichierHistoriqueDrillDownRequestDto is null)
        {
            await JavascriptService.ShowNotificationAsync("Une erreur de validation s'est produite, veuillez ressayer.", "", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        return true;
    }

    protected async Task ShowAsync()
    {
        await ShowReportingDocumentFichierHistoriqueAsync();
    }

    /// <summary>
    /// Saves the current filter, then replaces the report data with a fresh fetch; it runs both on
    /// first load and on the "Afficher les résultats" button.
    /// </summary>
    private async Task ShowReportingDocumentFichierHistoriqueAsync()
    {
        if (await CheckShowReportingDocumentFichierHistoriqueAsync() is false)
        {
            return;
        }

        // Saving happens before fetching, so the filter is kept even if the fetch below fails.
        await JavascriptService.SaveFilterHistoryAsync(nameof(ReportingDocumentFichierHistoriqueDrillDownRequestDto), ReportingDocumentFichierHistoriqueDrillDownRequestDto);
        // Clearing the data first makes a render during the await show the loading spinner instead
        // of stale results.
        ReportingDocumentFichierHistoriqueDrillDownData = null;
        ReportingDocumentFichierHistoriqueDrillDownData = await ReportingDocumentFichierHistoriqueService.GetDrillDownAsync(ReportingDocumentFichierHistoriqueDrillDownRequestDto!);
    }

    /// <summary>
    /// Called by DrillDown when a row is expanded. The service gets the current data, the filter
    /// and the row, and returns data that replaces the whole object.
    /// </summary>
    private async Task ReportingDocumentFichierHistoriqueGetSubRowsAsync(DrillDownRow row)
    {
        // The null-forgiving operators hold because DrillDown, the only caller, is rendered only
        // when the data is non-null, and the filter is set during initialization.
        ReportingDocumentFichierHistoriqueDrillDownData = await ReportingDocumentFichierHistoriqueService.GetDrillDownSubRowsAsync(ReportingDocumentFichierHistoriqueDrillDownData!, ReportingDocumentFichierHistoriqueDrillDownRequestDto!, row);
    }

    // @---------------------------------------------------Buttons and Commands------------------------------------------------------@ //

    protected async Task DownloadReportingDocumentFichierHistoriqueToExcelAsync()
    {
        // Same guard as showing, so export uses exactly the filter the form currently holds, even
        // if it has not been applied with the button.
        if (await CheckShowReportingDocumentFichierHistoriqueAsync() is false)
        {
            return;
        }

        // Export is generated from the filter request alone, not from the rows currently expanded
        // in the grid.
        var result = await ReportingDocumentFichierHistoriqueService.DownloadDrillDownToExcelAsync(ReportingDocumentFichierHistoriqueDrillDownRequestDto!);
        if (result.IsOk)
        {
            // The file name is the page title plus ".xlsx", e.g. "Reporting - Consultation des
            // documents.xlsx", passed through FileHelper.Format with "_".
            await JavascriptService.DownloadFileAsync(result.Content!, FileHelper.Format($"{PageHeaderContent!.PageTitle}.xlsx", "_"));
        }
        else
        {
            // On failure the service's message is shown to the user as an error notification.
            await JavascriptService.ShowNotificationAsync(result.Message!, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
        }
    }

    // @---------------------------------------------------Rendering------------------------------------------------------@ //

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The render tree is written by hand; each sequence number is a fixed literal in
        // increasing order, so editing must keep them unique and stable for Blazor's diffing.
        builder.OpenComponent<ConfigurationLayout>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            // Header and title appear only once initialization has built PageHeaderContent.
            if (PageHeaderContent is not null)
            {
                content.OpenComponent<PageTitle>(2);
                content.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(4, PageHeaderContent!.PageTitle)));
                content.CloseComponent();

                content.OpenComponent<PageHeader>(6);
                content.AddComponentParameter(7, "Content", PageHeaderContent);
                content.CloseComponent();
            }

            // Until a session exists (during auto sign-in or after a logout redirect), only the
            // header is drawn.
            if (CurrentUtilisateurSessionDto is null)
            {
                return;
            }

            content.OpenElement(8, "section");
            content.AddAttribute(9, "class", "row");

            content.OpenElement(10, "article");
            content.AddAttribute(11, "class", "col-10 card");
            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "card-body");

            // The filter form needs the DTO, which is null only before initialization assigns it.
            if (ReportingDocumentFichierHistoriqueDrillDownRequestDto is not null)
            {
                content.OpenElement(14, "section");
                content.AddAttribute(15, "class", "row margin-none col-4-child-pr-0 align-bottom");

                content.OpenElement(16, "div");
                content.AddAttribute(17, "class", "form-group col-12 mb-0");
                content.AddMarkupContent(18, "<label>Date de consultation</label>");
                content.OpenElement(19, "div");
                content.AddAttribute(20, "class", "row mr-0");

                content.OpenElement(21, "div");
                content.AddAttribute(22, "class", "mr-10 mb-10");
                content.OpenComponent<CheckBox>(23);
                content.AddComponentParameter(24, "Text", "Du");
                content.AddComponentParameter(25, "HorizontalAlignment", HorizontalAlignmentEnum.Left);
                // Checking "Du" enables the start bound; the picker beneath is disabled whenever
                // the checkbox is unchecked.
                content.AddComponentParameter(26, "Checked", ReportingDocumentFichierHistoriqueDrillDownRequestDto.DocumentFichierHistoriqueDateDuIs);
                content.AddComponentParameter(27, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => ReportingDocumentFichierHistoriqueDrillDownRequestDto!.DocumentFichierHistoriqueDateDuIs = value));
                content.CloseComponent();
                content.OpenComponent<InputDatePicker>(29);
                content.AddComponentParameter(30, "IsInFormGroup", false);
                // BooleanExtension.Reverse turns "bound enabled" into "picker disabled", so an
                // unchecked bound keeps its date but greys it out.
                content.AddComponentParameter(31, "IsDisabled", BooleanExtension.Reverse(ReportingDocumentFichierHistoriqueDrillDownRequestDto.DocumentFichierHistoriqueDateDuIs));
                content.AddComponentParameter(32, "Value", ReportingDocumentFichierHistoriqueDrillDownRequestDto.DocumentFichierHistoriqueDateDuValeur);
                content.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => ReportingDocumentFichierHistoriqueDrillDownRequestDto!.DocumentFichierHistoriqueDateDuValeur = value));
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(35, "div");
                content.AddAttribute(36, "class", "mb-10");
                content.OpenComponent<CheckBox>(37);
                content.AddComponentParameter(38, "Text", "Au");
                content.AddComponentParameter(39, "HorizontalAlignment", HorizontalAlignmentEnum.Left);
                // Same pattern as "Du", for the end bound.
                content.AddComponentParameter(40, "Checked", ReportingDocumentFichierHistoriqueDrillDownRequestDto.DocumentFichierHistoriqueDateAuIs);
                content.AddComponentParameter(41, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => ReportingDocumentFichierHistoriqueDrillDownRequestDto!.DocumentFichierHistoriqueDateAuIs = value));
                content.CloseComponent();
                content.OpenComponent<InputDatePicker>(43);
                content.AddComponentParameter(44, "IsInFormGroup", false);
                content.AddComponentParameter(45, "IsDisabled", BooleanExtension.Reverse(ReportingDocumentFichierHistoriqueDrillDownRequestDto.DocumentFichierHistoriqueDateAuIs));
                content.AddComponentParameter(46, "Value", ReportingDocumentFichierHistoriqueDrillDownRequestDto.DocumentFichierHistoriqueDateAuValeur);
                content.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => ReportingDocumentFichierHistoriqueDrillDownRequestDto!.DocumentFichierHistoriqueDateAuValeur = value));
                content.CloseComponent();
                content.CloseElement();

                content.CloseElement();
                content.CloseElement();

                // User filter, searched through the "Utilisateur/Search" endpoint; AllDefaultItem
                // matches the "All" item the reset puts in UtilisateurSelectedItem.
                content.OpenComponent<AutoComplete>(49);
                content.AddComponentParameter(50, "LabelText", "Utilisateur");
                content.AddComponentParameter(51, "AllowAll", true);
                content.AddComponentParameter(52, "Gender", GenderEnum.Male);
                content.AddComponentParameter(53, "AllDefaultItem", true);
                content.AddComponentParameter(54, "FormGroupCssClass", "col-4");
                content.AddComponentParameter(55, "ApiRequestUri", "Utilisateur/Search");
                content.AddComponentParameter(56, "SelectedItem", ReportingDocumentFichierHistoriqueDrillDownRequestDto.UtilisateurSelectedItem);
                content.AddComponentParameter(57, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ReportingDocumentFichierHistoriqueDrillDownRequestDto!.UtilisateurSelectedItem = value));
                content.CloseComponent();

                // Parent folder filter, listed from "DocumentDossier/GetListOfGenericString" and
                // bound to DocumentDossierSelectedItem.
                content.OpenComponent<DropDownList>(59);
                content.AddComponentParameter(60, "LabelText", "Dossier parent");
                content.AddComponentParameter(61, "AllowAll", true);
                content.AddComponentParameter(62, "Gender", GenderEnum.Male);
                content.AddComponentParameter(63, "AllDefaultItem", true);
                content.AddComponentParameter(64, "FormGroupCssClass", "col-4");
                content.AddComponentParameter(65, "ApiRequestUri", "DocumentDossier/GetListOfGenericString");
                content.AddComponentParameter(66, "SelectedItem", ReportingDocumentFichierHistoriqueDrillDownRequestDto.DocumentDossierSelectedItem);
                content.AddComponentParameter(67, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ReportingDocumentFichierHistoriqueDrillDownRequestDto!.DocumentDossierSelectedItem = value));
                content.CloseComponent();

                content.OpenElement(69, "article");
                content.AddAttribute(70, "class", "col-4 txt-right");
                content.OpenElement(71, "div");
                content.AddAttribute(72, "class", "row margin-none justify-right align-bottom");
                content.OpenElement(73, "a");
                // Only this button applies filter changes; the other controls just edit the DTO,
                // and the mouse arguments are ignored.
                content.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => ShowReportingDocumentFichierHistoriqueAsync()));
                content.AddAttribute(75, "class", "btn mr-0 bg-orange-light");
                content.AddMarkupContent(76, "Afficher les résultats");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }

            // Closes the card body and the col-10 article; the outer row section stays open so the
            // export column sits beside the form.
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(78, "article");
            content.AddAttribute(79, "class", "col-2");
            content.OpenElement(80, "div");
            content.AddAttribute(81, "class", "card");
            content.OpenElement(82, "div");
            content.AddAttribute(83, "class", "card-body");
            content.OpenElement(84, "a");
            content.AddAttribute(85, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
            // Export is rendered whenever a session exists, even if the filter form is not; its
            // own guard handles a missing filter.
            content.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadReportingDocumentFichierHistoriqueToExcelAsync));
            content.AddContent(87, "Exporter vers Excel");
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            // Closes the row section opened for the form and export columns.
            content.CloseElement();

            content.OpenElement(88, "section");
            content.AddAttribute(89, "class", "row");
            content.OpenElement(90, "article");
            content.AddAttribute(91, "class", "col-12");
            // The spinner covers the initial load, any reload (which clears the data first) and a
            // service that returns null.
            if (ReportingDocumentFichierHistoriqueDrillDownData is not null)
            {
                content.OpenComponent<DrillDown>(92);
                content.AddComponentParameter(93, "CssClass", "mb-10");
                // Expanding a row fetches sub-rows through the service rather than inside the
                // component.
                content.AddComponentParameter(94, "GetSubRows", EventCallback.Factory.Create<DrillDownRow>(this, ReportingDocumentFichierHistoriqueGetSubRowsAsync));
                content.AddComponentParameter(95, "DrillDownData", ReportingDocumentFichierHistoriqueDrillDownData);
                // Lets DrillDown hand back modified data, for example after collapsing, which
                // replaces the page's copy.
                content.AddComponentParameter(96, "DrillDownDataChanged", EventCallback.Factory.Create<DrillDownData>(this, value => ReportingDocumentFichierHistoriqueDrillDownData = value));
                content.CloseComponent();
            }
            else
            {
                content.OpenComponent<ContentLoading>(97);
                content.AddComponentParameter(98, "CssClass", "grey");
                content.CloseComponent();
            }
            content.CloseElement();
            content.CloseElement();
        }));
        // Closes ConfigurationLayout; all page content above is its ChildContent.
        builder.CloseComponent();
    }
}
