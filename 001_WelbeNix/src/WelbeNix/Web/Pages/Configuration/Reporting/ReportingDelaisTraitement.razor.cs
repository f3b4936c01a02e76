/*
 * Admin-only page that reports how long access requests to applications take to process, split
 * between the production and test environments, as a bar chart and a table. On initialization it
 * checks the session, trying an automatic sign-in first. It then restores the last saved filter
 * from the JavaScript service's filter history, or builds a default one, and loads the report.
 * ShowReportingDelaisTraitementAsync saves the filter, clears earlier results, calls the reporting
 * service and turns each returned row into one bar in each of two parallel datasets of the nested
 * chart model. The filter DTO is shared state: the render tree's drop-downs write into it,
 * SocieteOnSelectedItemChanged adjusts the agency list source, and the Excel export and the
 * per-application user popup both read it.
 */
#nullable disable
#pragma warning disable 1591
using GaldeZa.Constants;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.Chart;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Dto.Reporting;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Reporting;

namespace WelbeNix.Web.Pages.Configuration.Reporting
{
    [Microsoft.AspNetCore.Components.Route("/configuration/reporting/delais-traitement/")]
    public partial class ReportingDelaisTraitement : ComponentBase
    {
        [Inject] private IJavascriptService JavascriptService { get; set; } = null!;
        [Inject] private Microsoft.AspNetCore.Components.NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private IReportingDelaisTraitementService ReportingDelaisTraitementService { get; set; } = null!;
        [Inject] private IAuthenticationService AuthenticationService { get; set; } = null!;
        /// <summary>
        /// Cascaded by an ancestor under this name. It can be null on arrival, in which case
        /// OnInitializedAsync tries an automatic sign-in and passes the resulting session upward
        /// through OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
        [CascadingParameter(Name = "OnUtilisateurSessionChanged")] public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        protected PageHeaderContent? PageHeaderContent { get; set; } = null;
        /// <summary>
        /// Holds the last successful service result. It is null while nothing has loaded or after a
        /// failed load, and the table card shows its loading placeholder in that state.
        /// </summary>
        protected ReportingDelaisTraitementDto? ReportingDelaisTraitementDto { get; set; }
        /// <summary>
        /// The current search filter. Each drop-down in the render tree writes its selected item
        /// straight into this object, and it is saved to filter history every time the report is
        /// displayed.
        /// </summary>
        protected ReportingDelaisTraitementRequestDto? ReportingDelaisTraitementRequestDto { get; set; }
        /// <summary>
        /// Data source URI for the agency drop-down. It starts unfiltered and is narrowed with a
        /// societeUid query parameter when a valid company is selected.
        /// </summary>
        protected string SocieteAgenceApiRequestUri { get; set; } = string.Empty;
        /// <summary>
        /// Rebuilt on each load that returns rows. It stays null after an empty or failed load, so
        /// the chart card never shows stale bars.
        /// </summary>
        protected ChartReportingDelaisTraitement? ChartReportingDelaisTraitementDatas { get; set; }
        protected ReportingDelaisTraitementUtilisateurListingRequestDto? ReportingDelaisTraitementUtilisateurListingRequestDto { get; set; }
        protected ListingData? ReportingDelaisTraitementUtilisateurListingData { get; set; }
        /// <summary>
        /// A non-null value is passed to the user-list component as its PopupContent parameter. It
        /// is set by ShowReportingDelaisTraitementUtilisateurAsync and written back by that
        /// component through PopupContentChanged.
        /// </summary>
        protected PopupContent<ReportingDelaisTraitementUtilisateurListingDto>? ReportingDelaisTraitementUtilisateurListingPopupContent { get; set; }

        /// <summary>
        /// The security block must run first. Both of its redirects return immediately, so no
        /// header, filter or report is built for a missing or non-administrator session.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            #region Security
            // Si l'utilisateur n'est pas connecté.
            if (this.CurrentUtilisateurSessionDto == null)
            {
                // Only reached when no session was cascaded. A null result means no session could
                // be obtained.
                this.CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                // On vérifie de nouveau l'intégrité de l'utilisateur.
                if (this.CurrentUtilisateurSessionDto != null)
                {
                    // Hands the new session to the ancestor that owns the cascading value, so the
                    // rest of the app sees it too.
                    await this.OnUtilisateurSessionChanged.InvokeAsync(this.CurrentUtilisateurSessionDto);
                }
                else
                {
                    // Returning here matters: the administrator check below would dereference the
                    // still-null session.
                    this.NavigationManager.NavigateTo("authentication/logout/");
                    return;
                }
            }
            // Si l'utilisateur possède des droits insuffisants pour consulter ce contenu.
            if (this.CurrentUtilisateurSessionDto.IsAdministrateur() != true)
            {
                this.NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
            #endregion

            // Besides the title and header, PageTitle is reused to build the Excel file name in
            // DownloadReportingDelaisTraitementToExcelAsync, so this must be set before an export
            // can run.
            this.PageHeaderContent = new PageHeaderContent()
            {
                PageTitle = "Reporting - Délais traitement accès aux applications",
                BackUrl = "home/",
                BreadCrumbs = new List<PageHeaderBreadCrumb>() { new PageHeaderBreadCrumb("Accueil", "home/") }
            };

            // Unfiltered agency list by default. SocieteOnSelectedItemChanged replaces it when the
            // company selection changes.
            this.SocieteAgenceApiRequestUri = "SocieteAgence/GetListOfGenericString";

            // Reads back the filter that ShowReportingDelaisTraitementAsync stores under the same
            // key. A null result falls through to the default filter.
            this.ReportingDelaisTraitementRequestDto = await JavascriptService.HandleFilterHistoryAsync<ReportingDelaisTraitementRequestDto>("ReportingDelaisTraitementRequestDto");
            if (this.ReportingDelaisTraitementRequestDto == null)
            {
                // Vérifie si le dernier filtre de recherche a déjà été persisté.
                this.ResetReportingDelaisTraitementFilter();
            }

            // Loads the report straight away with the restored or default filter, so the page
            // opens with results.
            await this.ShowAsync();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Default filter: every criterion is the "all" item except the year, which is the current
        /// year as a string for both id and text. The gender argument follows the grammatical
        /// gender of each field's French label (Société, Agence: female; Département, Mois: male).
        /// </summary>
        private void ResetReportingDelaisTraitementFilter()
        {
            this.ReportingDelaisTraitementRequestDto = new ReportingDelaisTraitementRequestDto()
            {
                SocieteSelectedItem = GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.All, GenderEnum.Female),
                SocieteAgenceSelectedItem = GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.All, GenderEnum.Female),
                DepartementSelectedItem = GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.All, GenderEnum.Male),
                AnneeSelectedItem = new GenericStringItem(DateTime.Today.Year.ToString(), DateTime.Today.Year.ToString()),
                MoisSelectedItem = GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.All, GenderEnum.Male),
            };
        }

        /// <summary>
        /// Shared guard for display and export. A null filter shows an error notification and
        /// returns false, and callers then stop without calling the service.
        /// </summary>
        private async Task<bool> CheckShowReportingDelaisTraitementAsync()
        {
            if (this.ReportingDelaisTraitementRequestDto == null)
            {
                await JavascriptService.ShowNotificationAsync("Une erreur de validation s'est produite, veuillez ressayer.", "", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Entry point used at the end of initialization. It only delegates to the report loader.
        /// </summary>
        protected async Task ShowAsync()
        {
            await this.ShowReportingDelaisTraitementAsync();
        }

        /// <summary>
        /// Order is guard, save filter, clear old results, fetch, then build the chart. Saving
        /// before the fetch means a failed request still keeps the user's last criteria.
        /// </summary>
        private async Task ShowReportingDelaisTraitementAsync()
        {
            if (await this.CheckShowReportingDelaisTraitementAsync() == false)
            {
                return;
            }

            // Persiste le filtre de recherche.
            await JavascriptService.SaveFilterHistoryAsync<ReportingDelaisTraitementRequestDto>("ReportingDelaisTraitementRequestDto", this.ReportingDelaisTraitementRequestDto!);

            // Old results are dropped before the request. After a failure the chart model and DTO
            // both stay null, so the chart card shows the no-data note and the table card its
            // loading placeholder, instead of stale figures.
            this.ChartReportingDelaisTraitementDatas = null;

            this.ReportingDelaisTraitementDto = null;
            this.ReportingDelaisTraitementUtilisateurListingRequestDto = null;
            this.ReportingDelaisTraitementUtilisateurListingData = null;

            var reportingDelaisTraitementResult = await this.ReportingDelaisTraitementService.GetReportingDelaisTraitementDtoAsync(this.ReportingDelaisTraitementRequestDto!);
            // Anything other than IsOk == true counts as failure, and the service's message is
            // shown in a notification.
            if (reportingDelaisTraitementResult.IsOk != true)
            {
                await JavascriptService.ShowNotificationAsync(reportingDelaisTraitementResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                this.ChartReportingDelaisTraitementDatas = null;
                return;
            }
            this.ReportingDelaisTraitementDto = reportingDelaisTraitementResult.Content;
            // An empty report builds no chart model. The render tree then shows its no-data note
            // in both cards.
            if (this.ReportingDelaisTraitementDto != null && this.ReportingDelaisTraitementDto.ReportingDelaisTraitementDatas.Count == 0)
            {
                return;
            }

            // Each row appends one label and one value, colour, border colour and border width to
            // each dataset, keeping all these lists the same length and in row order. Example:
            // rows for applications A and B give labels [A, B], production data [prod A, prod B]
            // and test data [test A, test B].
            this.ChartReportingDelaisTraitementDatas = new ChartReportingDelaisTraitement();
            var index = 0;
            foreach (var reportingDelaisTraitementData in this.ReportingDelaisTraitementDto!.ReportingDelaisTraitementDatas)
            {
                this.ChartReportingDelaisTraitementDatas.data.labels.Add(reportingDelaisTraitementData.Application.Text);
                // Dataset 0 is production and dataset 1 is test, matching the order in which the
                // ChartReportingDelaisTraitement constructor adds them. The label is reassigned to
                // the same text on every pass.
                this.ChartReportingDelaisTraitementDatas.data.datasets[0].label = $"Environnement {EnvironnementApplication.ToString(EnvironnementApplicationEnum.Production)}";
                // Production bars use one fixed colour with zero border width. Test bars below use
                // another.
                this.ChartReportingDelaisTraitementDatas.data.datasets[0].data.Add(reportingDelaisTraitementData.DelaisTraitementProduction);
                this.ChartReportingDelaisTraitementDatas.data.datasets[0].backgroundColor.Add("#09367a");
                this.ChartReportingDelaisTraitementDatas.data.datasets[0].borderColor.Add("#09367a");
                this.ChartReportingDelaisTraitementDatas.data.datasets[0].borderWidth.Add(0);
                this.ChartReportingDelaisTraitementDatas.data.datasets[1].label = $"Environnement {EnvironnementApplication.ToString(EnvironnementApplicationEnum.Test)}";
                this.ChartReportingDelaisTraitementDatas.data.datasets[1].data.Add(reportingDelaisTraitementData.DelaisTraitementTest);
                this.ChartReportingDelaisTraitementDatas.data.datasets[1].backgroundColor.Add("#e5eef8");
                this.ChartReportingDelaisTraitementDatas.data.datasets[1].borderColor.Add("#e5eef8");
                this.ChartReportingDelaisTraitementDatas.data.datasets[1].borderWidth.Add(0);
                index++;
            }
        }

        /// <summary>
        /// Runs the same filter guard as display, then asks the service for the export using the
        /// current filter rather than the last displayed one. On success the returned content is
        /// handed to the browser download, named from the page title and the selected year text
        /// passed through FileHelper.Format with "_". Otherwise the service's message is shown.
        /// </summary>
        protected async Task DownloadReportingDelaisTraitementToExcelAsync()
        {
            if (await this.CheckShowReportingDelaisTraitementAsync() == false)
            {
                return;
            }

            var downloadReportingDelaisTraitementToExcelResult = await this.ReportingDelaisTraitementService.DownloadReportingDelaisTraitementToExcelAsync(this.ReportingDelaisTraitementRequestDto!);
            if (downloadReportingDelaisTraitementToExcelResult.IsOk == true)
            {
                // Relies on PageHeaderContent being set by initialization and on a non-null
                // AnneeSelectedItem, which the default filter provides and the year drop-down (no
                // "all" option) keeps filled.
                await JavascriptService.DownloadFileAsync(downloadReportingDelaisTraitementToExcelResult.Content!, FileHelper.Format($"{this.PageHeaderContent!.PageTitle} - {this.ReportingDelaisTraitementRequestDto!.AnneeSelectedItem!.Text}.xlsx", "_"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(downloadReportingDelaisTraitementToExcelResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }

        /// <summary>
        /// Called from the company drop-down after it has stored the new selection. A selection
        /// with a valid, non-empty GUID id narrows the agency source to that company. Anything
        /// else, such as null or the "all" item, restores the unfiltered source.
        /// </summary>
        protected void SocieteOnSelectedItemChanged()
        {
            if (this.ReportingDelaisTraitementRequestDto == null)
            {
                return;
            }

            if (this.ReportingDelaisTraitementRequestDto.SocieteSelectedItem != null && this.ReportingDelaisTraitementRequestDto.SocieteSelectedItem.IsValidAndNotEmptyGuid() == true)
            {
                this.SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString?societeUid={this.ReportingDelaisTraitementRequestDto.SocieteSelectedItem!.Id.ToGuid()}";
                // The agency choice is reset to "all" in both branches, because an agency picked
                // earlier may not belong to the newly selected company.
                this.ReportingDelaisTraitementRequestDto.SocieteAgenceSelectedItem = GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.All, GenderEnum.Female);
            }
            else
            {
                this.SocieteAgenceApiRequestUri = "SocieteAgence/GetListOfGenericString";
                this.ReportingDelaisTraitementRequestDto.SocieteAgenceSelectedItem = GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.All, GenderEnum.Female);
            }
        }

        /// <summary>
        /// Opens the user list for one clicked application. It copies all five filter criteria plus
        /// that application into a listing request and fetches the listing with a paging request
        /// that only sets the sort. The sort string expands to "UtilisateurNom, UtilisateurPrenom,
        /// UtilisateurMatriculeCode". It then wraps the listing and the request together as popup
        /// content. It does nothing when the filter is null.
        /// </summary>
        private async Task ShowReportingDelaisTraitementUtilisateurAsync(GenericStringItem applicationSelectedItem)
        {
            if (this.ReportingDelaisTraitementRequestDto == null)
            {
                return;
            }

            var reportingDelaisTraitementUtilisateurListingRequestDto = new ReportingDelaisTraitementUtilisateurListingRequestDto()
            {
                SocieteSelectedItem = this.ReportingDelaisTraitementRequestDto!.SocieteSelectedItem,
                SocieteAgenceSelectedItem = this.ReportingDelaisTraitementRequestDto!.SocieteAgenceSelectedItem,
                DepartementSelectedItem = this.ReportingDelaisTraitementRequestDto!.DepartementSelectedItem,
                AnneeSelectedItem = this.ReportingDelaisTraitementRequestDto!.AnneeSelectedItem,
                MoisSelectedItem = this.ReportingDelaisTraitementRequestDto!.MoisSelectedItem,
                ApplicationSelectedItem = applicationSelectedItem,
            };

            var reportingDelaisTraitementUtilisateurListingDto = new ReportingDelaisTraitementUtilisateurListingDto()
            {
                ReportingDelaisTraitementUtilisateurListingData = await this.ReportingDelaisTraitementService.GetReportingDelaisTraitementUtilisateurListingAsync(reportingDelaisTraitementUtilisateurListingRequestDto, new ListingPagingRequestDto() { SortColumnName = $"{nameof(ReportingDelaisTraitementUtilisateurDto.UtilisateurNom)}, {nameof(ReportingDelaisTraitementUtilisateurDto.UtilisateurPrenom)}, {nameof(ReportingDelaisTraitementUtilisateurDto.UtilisateurMatriculeCode)}" }, CurrentUtilisateurSessionDto!),
                ReportingDelaisTraitementUtilisateurListingRequestDto = reportingDelaisTraitementUtilisateurListingRequestDto,
            };
            // Replacing this property is what reaches the popup component on the next render. Its
            // arguments are the listing DTO, the title, a full-width column class and a flag.
            this.ReportingDelaisTraitementUtilisateurListingPopupContent = new PopupContent<ReportingDelaisTraitementUtilisateurListingDto>(reportingDelaisTraitementUtilisateurListingDto, "Liste des utilisateurs", "col-12", true);
        }

        /// <summary>
        /// Bar-chart model whose lowercase property names mirror Chart.js configuration keys. The
        /// constructor always creates exactly two empty datasets, and
        /// ShowReportingDelaisTraitementAsync indexes them as 0 (production) and 1 (test), so their
        /// order must not change.
        /// </summary>
        public class ChartReportingDelaisTraitement
        {
            public string type { get; set; }
            public Data data { get; set; }
            public Options options { get; set; }

            public ChartReportingDelaisTraitement()
            {
                this.type = "bar";
                this.data = new Data();
                this.data.labels = new List<string>();
                this.data.datasets = new List<Dataset>();
                var datasetProduction = new Dataset()
                {
                    label = string.Empty,
                    data = new List<decimal>(),
                    backgroundColor = new List<string>(),
                    borderColor = new List<string>(),
                    borderWidth = new List<int>()
                };
                var datasetTest = new Dataset()
                {
                    label = string.Empty,
                    data = new List<decimal>(),
                    backgroundColor = new List<string>(),
                    borderColor = new List<string>(),
                    borderWidth = new List<int>()
                };
                this.data.datasets.Add(datasetProduction);
                this.data.datasets.Add(datasetTest);

                // Responsive with no fixed aspect ratio, always-visible data labels anchored and
                // aligned at the bar end and clamped, and the legend set to null. It also sets
                // suggestedMax 0 on the y axis, hides the grid on both axes, and animates over a
                // 1500 duration with scale and rotate animation on.
                this.options = new Options();
                this.options.responsive = true;
                this.options.maintainAspectRatio = false;
                // The char 'x' here is the Chart.js index axis value for vertical bars.
                this.options.indexAxis = 'x';
                this.options.plugins = new Plugins();
                this.options.plugins.datalabels = new Datalabels();
                this.options.plugins.datalabels.display = true;
                this.options.plugins.datalabels.color = "#09367a";
                this.options.plugins.datalabels.anchor = "end";
                this.options.plugins.datalabels.align = "end";
                this.options.plugins.datalabels.clamp = true;
                this.options.plugins.legend = null;
                this.options.scales = new Scales();
                this.options.scales.yAxes = new YAxes();
                this.options.scales.yAxes.suggestedMax = 0;
                this.options.scales.yAxes.grid = new Grid();
                this.options.scales.yAxes.grid.display = false;
                this.options.scales.xAxes = new XAxes();
                this.options.scales.xAxes.grid = new Grid();
                this.options.scales.xAxes.grid.display = false;
                this.options.animation = new Animation() { duration = 1500, animateScale = true, animateRotate = true };
            }
        }

        public class Data
        {
            public List<string> labels { get; set; }
            public List<Dataset> datasets { get; set; }
        }

        public class Dataset
        {
            public string label { get; set; }
            public List<decimal> data { get; set; }
            public List<string> backgroundColor { get; set; }
            public List<string> borderColor { get; set; }
            public List<int> borderWidth { get; set; }
        }

        /// <summary>
        /// responsive defaults to true here and is set again by the chart constructor. indexAxis is
        /// a char, not a string.
        /// </summary>
        public class Options
        {
            public Plugins plugins { get; set; }
            public Animation animation { get; set; }
            public char indexAxis { get; set; }
            public bool maintainAspectRatio { get; set; }
            public Scales scales { get; set; }
            public bool responsive { get; set; } = true;
        }

        public class Plugins
        {
            public Legend legend { get; set; }
            public Datalabels datalabels { get; set; }
        }

        public class Scales
        {
            public YAxes yAxes { get; set; }
            public XAxes xAxes { get; set; }
        }

        /// <summary>
        /// barThickness, maxBarThickness and barPercentage keep their int default of 0 unless set.
        /// The chart constructor sets only suggestedMax and grid.
        /// </summary>
        public class YAxes
        {
            public int barThickness { get; set; }
            public int maxBarThickness { get; set; }
            public int suggestedMax { get; set; }
            public int barPercentage { get; set; }
            public Grid grid { get; set; }
        }

        public class XAxes
        {
            public Grid grid { get; set; }
        }

        public class Grid
        {
            public bool display { get; set; }
        }

        /// <summary>
        /// align defaults to "start", but the chart constructor sets Plugins.legend to null.
        /// </summary>
        public class Legend
        {
            public Labels labels { get; set; }
            public string align { get; set; } = "start";
        }

        public class Tooltip
        {
            public Callbacks callbacks { get; set; }
        }

        public class Callbacks
        {
            public string label { get; set; }
        }

        /// <summary>
        /// The string options default to empty rather than null. The chart constructor sets all
        /// five members.
        /// </summary>
        public class Datalabels
        {
            public bool display { get; set; }
            public bool clamp { get; set; }
            public string color { get; set; } = string.Empty;
            public string anchor { get; set; } = string.Empty;
            public string align { get; set; } = string.Empty;
        }

        public class Labels
        {
            public int boxWidth { get; set; }
        }

        public class Animation
        {
            public int duration { get; set; }
            public bool animateScale { get; set; }
            public bool animateRotate { get; set; }
        }
    }
}
#pragma warning restore 1591
