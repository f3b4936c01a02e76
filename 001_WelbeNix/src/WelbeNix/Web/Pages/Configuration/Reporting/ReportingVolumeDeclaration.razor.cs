/*
 * Blazor page, open only to administrators, that shows a year's declaration counts, filtered by
 * company, agency, department and year, as a bar chart, exports the same filter to Excel and can
 * fill a popup listing the users declared for one month. Start-up first gets a session, signing in
 * automatically when none is cascaded. It then restores the last saved filter, or builds the
 * default one, and shows the report. Each display saves the filter, clears earlier results,
 * fetches the report and copies its key/value pairs into the ChartReportingVolumeDeclaration
 * object, whose nested classes form the chart configuration with lowercase member names. Changing
 * the company rebuilds the agency lookup URI and resets the agency choice.
 */
using GaldeZa.Constants;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Dto.Reporting;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Reporting;

namespace WelbeNix.Web.Pages.Configuration.Reporting;

[Route("/configuration/reporting/nombre-declaration/")]
public partial class ReportingVolumeDeclaration : ComponentBase
{
    [Inject] private GaldeZa.Services.IJavascriptService JavascriptService { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private GaldeZa.Services.IAppSettingsService AppSettingsService { get; set; }
    [Inject] private IReportingVolumeDeclarationService ReportingVolumeDeclarationService { get; set; }
    [Inject] private IAuthenticationService AuthenticationService { get; set; }

    /// <summary>
    /// Session passed down by a parent component; it may be null on first load, in which case
    /// OnInitializedAsync obtains one itself.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

    /// <summary>
    /// Lets this page hand a session obtained by automatic sign-in back to the parent that cascades
    /// CurrentUtilisateurSessionDto.
    /// </summary>
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }


    protected PageHeaderContent PageHeaderContent { get; set; }
    /// <summary>
    /// Result of the last successful fetch; it is set to null before every fetch, so it stays null
    /// after a failed one.
    /// </summary>
    protected ReportingVolumeDeclarationDto ReportingVolumeDeclarationDto { get; set; }
    protected ReportingVolumeDeclarationRequestDto ReportingVolumeDeclarationRequestDto { get; set; }
    /// <summary>
    /// Chart configuration built from ReportingVolumeDeclarationDto; it is set to null when a fetch
    /// fails and replaced by a new instance on success.
    /// </summary>
    protected ChartReportingVolumeDeclaration ChartReportingVolumeDeclarationDatas { get; set; }

    protected ReportingVolumeDeclarationUtilisateurListingRequestDto ReportingVolumeDeclarationUtilisateurListingRequestDto { get; set; }
    protected ListingData ReportingVolumeDeclarationUtilisateurListingData { get; set; }
    /// <summary>
    /// Popup content built by ShowReportingVolumeDeclarationUtilisateurAsync from the current
    /// filter and one chosen month.
    /// </summary>
    protected PopupContent<ReportingVolumeDeclarationUtilisateurListingDto> ReportingVolumeDeclarationUtilisateurListingPopupContent { get; set; }

    protected override async Task OnInitializedAsync()
    {
        if (CurrentUtilisateurSessionDto == null)
        {
            // No session was cascaded, so an automatic sign-in is tried before anything else is
            // loaded.
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

            if (CurrentUtilisateurSessionDto != null)
            {
                // The parent is told about the new session so that other components receive it
                // too.
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                // Without a session the page cannot continue; the return stops the rest of
                // initialisation after the redirect.
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
        }

        // A signed-in user who is not an administrator is sent to logout as well.
        if (CurrentUtilisateurSessionDto.IsAdministrateur() == false)
        {
            NavigationManager.NavigateTo("authentication/logout/");
            return;
        }

        PageHeaderContent = new PageHeaderContent()
        {
            PageTitle = "Reporting - Nombre de déclarations",
            BackUrl = $"home/",
            BreadCrumbs = new()
            {
                new PageHeaderBreadCrumb("Accueil", "home/"),
            },
        };

        // The agency lookup starts unfiltered; SocieteOnSelectedItemChanged narrows it to one
        // company later.
        SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString";

        // Restores the filter stored under the same key that ShowReportingVolumeDeclarationAsync
        // writes with SaveFilterHistoryAsync, so the last filter used on this page comes back.
        ReportingVolumeDeclarationRequestDto = await JavascriptService.HandleFilterHistoryAsync<ReportingVolumeDeclarationRequestDto>(nameof(ReportingVolumeDeclarationRequestDto));

        if (ReportingVolumeDeclarationRequestDto == null)
        {
            // Nothing was restored, so the default filter is built; this also ensures the check in
            // CheckShowReportingVolumeDeclarationAsync passes.
            ResetReportingVolumeDeclarationFilter();
        }

        await ShowAsync();

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Default filter: every company, agency and department, plus the current year, whose string
    /// serves as both the item id and its display text.
    /// </summary>
    private void ResetReportingVolumeDeclarationFilter()
    {
        ReportingVolumeDeclarationRequestDto = new ReportingVolumeDeclarationRequestDto()
        {
            SocieteSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
            SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
            DepartementSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Male),
            AnneeSelectedItem = new GenericStringItem(DateTime.Today.Year.ToString(), DateTime.Today.Year.ToString()),
        };
    }

    /// <summary>
    /// Shared guard for showing and downloading; a null filter is the only case it rejects, and it
    /// notifies the user before returning false.
    /// </summary>
    private async Task<bool> CheckShowReportingVolumeDeclarationAsync()
    {
        if (ReportingVolumeDeclarationRequestDto == null)
        {
            await JavascriptService.ShowNotificationAsync("Une erreur de validation s'est produite, veuillez ressayer.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Entry point used by initialisation and available to the page markup for refreshing the
    /// report.
    /// </summary>
    protected async Task ShowAsync()
    {
        await ShowReportingVolumeDeclarationAsync();
    }

    private async Task ShowReportingVolumeDeclarationAsync()
    {
        if (await CheckShowReportingVolumeDeclarationAsync() == false)
        {
            return;
        }

        // The filter is saved before the fetch, so a filter that makes the fetch fail is still
        // restored next time.
        await JavascriptService.SaveFilterHistoryAsync(nameof(ReportingVolumeDeclarationRequestDto), ReportingVolumeDeclarationRequestDto);

        // Earlier results and listing state are cleared first, so nothing from a previous filter
        // remains shown.
        ReportingVolumeDeclarationDto = null;
        ReportingVolumeDeclarationUtilisateurListingRequestDto = null;
        ReportingVolumeDeclarationUtilisateurListingData = null;

        var result = await ReportingVolumeDeclarationService.GetReportingVolumeDeclarationDtoAsync(ReportingVolumeDeclarationRequestDto);

        // On failure the message is shown and the chart removed, while
        // ReportingVolumeDeclarationDto stays null from the clearing above.
        if (result.IsOk == false)
        {
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur");

            ChartReportingVolumeDeclarationDatas = null;

            return;
        }

        ReportingVolumeDeclarationDto = result.Content;

        ChartReportingVolumeDeclarationDatas = new ChartReportingVolumeDeclaration();

        // Max throws on an empty sequence, so an empty result uses 0 instead.
        int dataMaxValue = ReportingVolumeDeclarationDto.ReportingVolumeDeclarationDatas.Count > 0 ? ReportingVolumeDeclarationDto.ReportingVolumeDeclarationDatas.Max(x => x.Value) : 0;

        // Gives 20 percent headroom with integer arithmetic, with a floor of 5: a maximum of 42
        // gives 42 + 840/100 = 42 + 8 = 50, while a maximum of 3 gives 5.
        ChartReportingVolumeDeclarationDatas.options.scales.yAxes.suggestedMax = dataMaxValue >= 5 ? dataMaxValue + ((dataMaxValue * 20) / 100) : 5;

        // The constructor seeds each list with one placeholder entry, so the first pair overwrites
        // index 0 and later pairs are appended; with no data the chart keeps one empty label with
        // value 0.
        var i = 0;

        foreach (var data in ReportingVolumeDeclarationDto.ReportingVolumeDeclarationDatas)
        {
            if (i == 0)
            {
                ChartReportingVolumeDeclarationDatas.data.labels[0] = data.Key;
                ChartReportingVolumeDeclarationDatas.data.datasets[0].data[0] = data.Value;
                // Every bar gets the same colour, and border width 0 replaces the placeholder
                // width of 1.
                ChartReportingVolumeDeclarationDatas.data.datasets[0].backgroundColor[0] = "#09367a";
                ChartReportingVolumeDeclarationDatas.data.datasets[0].borderColor[0] = "#09367a";
                ChartReportingVolumeDeclarationDatas.data.datasets[0].borderWidth[0] = 0;
            }
            else
            {
                ChartReportingVolumeDeclarationDatas.data.labels.Add(data.Key);
                ChartReportingVolumeDeclarationDatas.data.datasets[0].data.Add(data.Value);
                ChartReportingVolumeDeclarationDatas.data.datasets[0].backgroundColor.Add("#09367a");
                ChartReportingVolumeDeclarationDatas.data.datasets[0].borderColor.Add("#09367a");
                ChartReportingVolumeDeclarationDatas.data.datasets[0].borderWidth.Add(0);
            }

            i++;
        }
    }

    /// <summary>
    /// Exports with the current filter rather than the last shown result; the file name is built
    /// from the page title and the year's display text.
    /// </summary>
    protected async Task DownloadReportingVolumeDeclarationToExcelAsync()
    {
        if (await CheckShowReportingVolumeDeclarationAsync() == false)
        {
            return;
        }

        var downloadResult = await ReportingVolumeDeclarationService.DownloadReportingVolumeDeclarationToExcelAsync(ReportingVolumeDeclarationRequestDto);

        if (downloadResult.IsOk)
        {
            await JavascriptService.DownloadFileAsync(downloadResult.Content, FileHelper.Format($"{PageHeaderContent.PageTitle} - {ReportingVolumeDeclarationRequestDto.AnneeSelectedItem.Text}.xlsx", "_"));
        }
        else
        {
            await JavascriptService.ShowNotificationAsync(downloadResult.Message, "Erreur");
        }
    }

    /// <summary>
    /// Handles a company change, with no effect when there is no filter yet.
    /// </summary>
    protected void SocieteOnSelectedItemChanged()
    {
        if (ReportingVolumeDeclarationRequestDto == null)
        {
            return;
        }

        // A company with a valid, non-empty Guid id narrows the agency lookup to that company's
        // agencies.
        if (ReportingVolumeDeclarationRequestDto.SocieteSelectedItem != null && ReportingVolumeDeclarationRequestDto.SocieteSelectedItem.IsValidAndNotEmptyGuid())
        {
            SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString?societeUid={ReportingVolumeDeclarationRequestDto.SocieteSelectedItem.Id.ToGuid()}";

            // The agency choice is reset in both branches, so an agency belonging to a previously
            // selected company is not kept.
            ReportingVolumeDeclarationRequestDto.SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female);
        }
        else
        {
            SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString";

            ReportingVolumeDeclarationRequestDto.SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female);
        }
    }

    /// <summary>
    /// Builds a listing request that copies the four current filter selections and adds the given
    /// month. The first page of users, sorted by last name, first name and then registration code,
    /// is fetched and placed in a full-width popup.
    /// </summary>
    private async Task ShowReportingVolumeDeclarationUtilisateurAsync(MonthEnum month)
    {
        if (ReportingVolumeDeclarationRequestDto == null)
        {
            return;
        }

        var reportingVolumeDeclarationUtilisateurListingRequestDto = new ReportingVolumeDeclarationUtilisateurListingRequestDto()
        {
            SocieteSelectedItem = ReportingVolumeDeclarationRequestDto.SocieteSelectedItem,
            SocieteAgenceSelectedItem = ReportingVolumeDeclarationRequestDto.SocieteAgenceSelectedItem,
            DepartementSelectedItem = ReportingVolumeDeclarationRequestDto.DepartementSelectedItem,
            AnneeSelectedItem = ReportingVolumeDeclarationRequestDto.AnneeSelectedItem,
            MoisSelectedItem = Month.ToGenericStringItem(month),
        };

        ReportingVolumeDeclarationUtilisateurListingPopupContent = new PopupContent<ReportingVolumeDeclarationUtilisateurListingDto>(new()
        {
            ReportingVolumeDeclarationUtilisateurListingData = await ReportingVolumeDeclarationService.GetReportingVolumeDeclarationUtilisateurListingAsync(reportingVolumeDeclarationUtilisateurListingRequestDto, new ListingPagingRequestDto() { SortColumnName = "UtilisateurNom, UtilisateurPrenom, UtilisateurMatriculeCode" }, CurrentUtilisateurSessionDto),
            ReportingVolumeDeclarationUtilisateurListingRequestDto = reportingVolumeDeclarationUtilisateurListingRequestDto,
        }, "Liste des utilisateurs déclarés", size: "col-12");
    }

    /// <summary>
    /// Agency lookup URI; it is empty until initialisation sets the unfiltered form.
    /// </summary>
    protected string SocieteAgenceApiRequestUri { get; set; } = string.Empty;

    /// <summary>
    /// Bar chart configuration whose member names are kept lowercase, so they match the keys the
    /// chart expects.
    /// </summary>
    public class ChartReportingVolumeDeclaration
    {
        public string type { get; set; }
        public Data data { get; set; }
        public Options options { get; set; }

        /// <summary>
        /// Seeds one placeholder label and one placeholder bar, which
        /// ShowReportingVolumeDeclarationAsync overwrites at index 0. The options make the chart
        /// responsive without a fixed aspect ratio, place data labels at the bar ends with
        /// clamping, leave the legend null, hide both axis grids and animate over 1500 units.
        /// </summary>
        public ChartReportingVolumeDeclaration()
        {
            type = "bar";

            data = new Data()
            {
                labels = new() { string.Empty },
                datasets = new List<Dataset>()
            };

            Dataset dataset = new Dataset()
            {
                data = new() { 0 },
                backgroundColor = new() { string.Empty },
                borderColor = new() { string.Empty },
                borderWidth = new() { 1 }
            };

            data.datasets.Add(dataset);

            options = new Options()
            {
                responsive = true,
                maintainAspectRatio = false,
                indexAxis = 'x',

                plugins = new Plugins()
                {
                    datalabels = new Datalabels()
                    {
                        color = "#09367a",
                        anchor = "end",
                        align = "end",
                        clamp = true
                    },

                    legend = null
                },

                scales = new Scales()
                {
                    yAxes = new YAxes()
                    {
                        suggestedMax = 0,
                        grid = new Grid()
                        {
                            display = false
                        }
                    },

                    xAxes = new XAxes()
                    {
                        grid = new Grid()
                        {
                            display = false
                        }
                    }
                },

                animation = new Animation()
                {
                    duration = 1500,
                    animateScale = true,
                    animateRotate = true
                }
            };
        }
    }

    /// <summary>
    /// labels holds one entry per bar, at the same index as the values in each dataset.
    /// </summary>
    public class Data
    {
        public List<string> labels { get; set; }
        public List<Dataset> datasets { get; set; }
    }

    /// <summary>
    /// Per-bar parallel lists, so the same index is used across data, colours and border widths;
    /// the lists must keep the same length as labels.
    /// </summary>
    public class Dataset
    {
        public List<int> data { get; set; }
        public List<string> backgroundColor { get; set; }
        public List<string> borderColor { get; set; }
        public List<int> borderWidth { get; set; }
    }

    /// <summary>
    /// responsive defaults to true even when it is not set explicitly.
    /// </summary>
    public class Options
    {
        public Plugins plugins { get; set; }
        public Animation animation { get; set; }

        public bool responsive { get; set; } = true;
        public char indexAxis { get; set; }
        public bool maintainAspectRatio { get; set; }
        public Scales scales { get; set; }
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
    /// Only suggestedMax and grid are set by this page; the other integer members keep their
    /// default of 0.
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

    public class Legend
    {
        public string align { get; set; } = "start";

        public Labels labels { get; set; }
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
    /// The string members default to empty rather than null; formatter is never assigned here.
    /// </summary>
    public class Datalabels
    {
        public bool clamp { get; set; }
        public string color { get; set; } = string.Empty;
        public string anchor { get; set; } = string.Empty;
        public string align { get; set; } = string.Empty;
        public string formatter { get; set; } = string.Empty;
    }

    public class Labels
    {
        public int boxWidth { get; set; }
    }

    /// <summary>
    /// Only applied through the Options object built in the ChartReportingVolumeDeclaration
    /// constructor.
    /// </summary>
    public class Animation
    {
        public int duration { get; set; }
        public bool animateScale { get; set; }
        public bool animateRotate { get; set; }
    }
}
