/*
 * Builds the page markup inside the configuration layout. It starts with the browser title and
 * page header. Once a session exists it adds a filter card with five drop-downs and a display
 * button, an Excel export card, a chart card, a table card and the user-list popup component.
 * Every drop-down writes its selection straight into the filter DTO, and the company one also
 * calls SocieteOnSelectedItemChanged so the agency list follows. The chart and table cards pick
 * between content, a loading placeholder and a no-data note from the state that
 * ShowReportingDelaisTraitementAsync leaves behind. Table rows are grouped under theme header rows
 * and open the per-application user list when clicked.
 */
namespace WelbeNix.Web.Pages.Configuration.Reporting
{
    using System;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Routing;
    using GaldeZa.Constants;
    using GaldeZa.Enums;
    using GaldeZa.Helpers;
    using GaldeZa.Models;
    using WelbeNix.Common.Dto.Reporting;
    using WelbeNix.Common.Enums.Application;

    public partial class ReportingDelaisTraitement
    {
        /// <summary>
        /// The integer first argument of each builder call is the frame sequence number Blazor uses
        /// to match frames between renders. Each call site keeps its own constant, including inside
        /// the row loop, so numbers must stay unique and increasing through the method when markup
        /// is added or moved.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Everything is passed to the configuration layout as its ChildContent fragment. The
            // frames inside that fragment use the nested builder.
            __builder.OpenComponent<WelbeNix.Web.Components.Layout.ConfigurationLayout>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // Title and header only appear once initialization has built PageHeaderContent,
                // which happens after the security checks pass.
                if (this.PageHeaderContent != null)
                {
                    // The PageTitle component sets the browser document title from the page title
                    // text.
                    __builder2.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(2);
                    __builder2.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                    {
                        __builder3.AddContent(4, this.PageHeaderContent.PageTitle);
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(5, "\r\n        ");
                    __builder2.OpenComponent<WelbeNix.Web.Components.Layout.PageHeader>(6);
                    __builder2.AddComponentParameter(7, "Content", this.PageHeaderContent);
                    __builder2.CloseComponent();
                }

                // The whole body below needs a session. With none, only whatever header exists is
                // rendered.
                if (this.CurrentUtilisateurSessionDto != null)
                {
                    __builder2.OpenElement(8, "section");
                    __builder2.AddAttribute(9, "class", "row");
                    __builder2.OpenElement(10, "article");
                    __builder2.AddAttribute(11, "class", "col-10 card");
                    __builder2.OpenElement(12, "div");
                    __builder2.AddAttribute(13, "class", "card-body");
                    // The filter row needs the request DTO. Until initialization has restored or
                    // built it, the filter card body stays empty.
                    if (this.ReportingDelaisTraitementRequestDto != null)
                    {
                        __builder2.OpenElement(14, "section");
                        __builder2.AddAttribute(15, "class", "row margin-none col-4-child-pr-0 align-bottom");

                        // Company drop-down: its list comes from a fixed URI, "all" is allowed and
                        // is the default item, and "Female" is passed as the gender.
                        __builder2.OpenComponent<WelbeNix.Web.Components.Shared.DropDownList.DropDownList>(16);
                        __builder2.AddComponentParameter(17, "LabelText", "Société");
                        __builder2.AddComponentParameter(18, "AllowAll", true);
                        __builder2.AddComponentParameter(19, "Gender", GenderEnum.Female);
                        __builder2.AddComponentParameter(20, "AllDefaultItem", true);
                        __builder2.AddComponentParameter(21, "FormGroupCssClass", "col-4");
                        __builder2.AddComponentParameter(22, "ApiRequestUri", "Societe/GetListOfGenericString");
                        __builder2.AddComponentParameter(23, "SelectedItem", this.ReportingDelaisTraitementRequestDto.SocieteSelectedItem);
                        // The handler stores the value first and then calls
                        // SocieteOnSelectedItemChanged, which reads that stored value to choose
                        // the agency source. Swapping the two calls would make it act on the
                        // previous company.
                        __builder2.AddComponentParameter(24, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, (GenericStringItem __value) =>
                        {
                            this.ReportingDelaisTraitementRequestDto.SocieteSelectedItem = __value;
                            this.SocieteOnSelectedItemChanged();
                        }));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(25, "\r\n\r\n                            ");

                        // Agency drop-down: same options as the company one, but its ApiRequestUri
                        // comes from the page field.
                        __builder2.OpenComponent<WelbeNix.Web.Components.Shared.DropDownList.DropDownList>(26);
                        __builder2.AddComponentParameter(27, "LabelText", "Agence");
                        __builder2.AddComponentParameter(28, "AllowAll", true);
                        __builder2.AddComponentParameter(29, "Gender", GenderEnum.Female);
                        __builder2.AddComponentParameter(30, "AllDefaultItem", true);
                        __builder2.AddComponentParameter(31, "FormGroupCssClass", "col-4");
                        // When the company handler changes SocieteAgenceApiRequestUri, this
                        // parameter carries the new company-filtered URI on the next render.
                        __builder2.AddComponentParameter(32, "ApiRequestUri", this.SocieteAgenceApiRequestUri);
                        __builder2.AddComponentParameter(33, "SelectedItem", this.ReportingDelaisTraitementRequestDto.SocieteAgenceSelectedItem);
                        // Plain two-way binding with no side effect. Choosing an agency does not
                        // reload the report.
                        __builder2.AddComponentParameter(34, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, (GenericStringItem __value) => this.ReportingDelaisTraitementRequestDto.SocieteAgenceSelectedItem = __value));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(35, "\r\n\r\n                            ");

                        // Department drop-down: fixed list URI, "all" allowed and default, male
                        // gender.
                        __builder2.OpenComponent<WelbeNix.Web.Components.Shared.DropDownList.DropDownList>(36);
                        __builder2.AddComponentParameter(37, "LabelText", "Département");
                        __builder2.AddComponentParameter(38, "AllowAll", true);
                        __builder2.AddComponentParameter(39, "Gender", GenderEnum.Male);
                        __builder2.AddComponentParameter(40, "AllDefaultItem", true);
                        __builder2.AddComponentParameter(41, "FormGroupCssClass", "col-4");
                        __builder2.AddComponentParameter(42, "ApiRequestUri", "Departement/GetListOfGenericString");
                        __builder2.AddComponentParameter(43, "SelectedItem", this.ReportingDelaisTraitementRequestDto.DepartementSelectedItem);
                        __builder2.AddComponentParameter(44, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, (GenericStringItem __value) => this.ReportingDelaisTraitementRequestDto.DepartementSelectedItem = __value));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(45, "\r\n\r\n                            ");

                        // Year drop-down: no "all" option. Its items are a fixed list from
                        // DateYearHelper, bounded by the current year minus two and the current
                        // year, and recomputed on each render.
                        __builder2.OpenComponent<WelbeNix.Web.Components.Shared.DropDownList.DropDownList>(46);
                        __builder2.AddComponentParameter(47, "LabelText", "Année");
                        __builder2.AddComponentParameter(48, "AllowAll", false);
                        __builder2.AddComponentParameter(49, "Gender", GenderEnum.Female);
                        __builder2.AddComponentParameter(50, "FormGroupCssClass", "col-4");
                        // The three boolean flags are passed through to DateYearHelper as they
                        // stand.
                        __builder2.AddComponentParameter(51, "Items", DateYearHelper.ToListOfGenericStringItem(false, false, false, DateTime.Today.Year - 2, DateTime.Today.Year));
                        __builder2.AddComponentParameter(52, "SelectedItem", this.ReportingDelaisTraitementRequestDto.AnneeSelectedItem);
                        __builder2.AddComponentParameter(53, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, (GenericStringItem __value) => this.ReportingDelaisTraitementRequestDto.AnneeSelectedItem = __value));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(54, "\r\n\r\n                            ");

                        // Month drop-down: fixed item list from DateMonthHelper with "all"
                        // allowed. Unlike the first three drop-downs, it receives no
                        // AllDefaultItem parameter.
                        __builder2.OpenComponent<WelbeNix.Web.Components.Shared.DropDownList.DropDownList>(55);
                        __builder2.AddComponentParameter(56, "LabelText", "Mois");
                        __builder2.AddComponentParameter(57, "AllowAll", true);
                        __builder2.AddComponentParameter(58, "Gender", GenderEnum.Male);
                        __builder2.AddComponentParameter(59, "FormGroupCssClass", "col-4");
                        __builder2.AddComponentParameter(60, "Items", DateMonthHelper.ToListOfGenericStringItem(false, false, false));
                        __builder2.AddComponentParameter(61, "SelectedItem", this.ReportingDelaisTraitementRequestDto.MoisSelectedItem);
                        __builder2.AddComponentParameter(62, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, (GenericStringItem __value) => this.ReportingDelaisTraitementRequestDto.MoisSelectedItem = __value));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(63, "\r\n\r\n                            ");

                        __builder2.OpenElement(64, "article");
                        __builder2.AddAttribute(65, "class", "col-4 txt-right");
                        __builder2.OpenElement(66, "div");
                        __builder2.AddAttribute(67, "class", "row margin-none justify-right align-bottom");
                        __builder2.OpenElement(68, "a");
                        // The only control that reloads the report. The drop-downs just update the
                        // filter, so new criteria take effect when this is clicked.
                        __builder2.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => this.ShowReportingDelaisTraitementAsync()));
                        __builder2.AddAttribute(70, "class", "btn mr-0 bg-orange-light");
                        __builder2.AddMarkupContent(71, "Afficher les résultats");
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                    }
                    // Closes the card body and the filter column opened above. These closes run
                    // even when the filter DTO is null.
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(72, "\r\n            ");

                    // Export card next to the filter card. Its button is shown whenever a session
                    // exists, whether or not a report has loaded.
                    __builder2.OpenElement(73, "article");
                    __builder2.AddAttribute(74, "class", "col-2");
                    __builder2.OpenElement(75, "div");
                    __builder2.AddAttribute(76, "class", "card");
                    __builder2.OpenElement(77, "div");
                    __builder2.AddAttribute(78, "class", "card-body");
                    __builder2.OpenElement(79, "a");
                    __builder2.AddAttribute(80, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
                    // Invokes DownloadReportingDelaisTraitementToExcelAsync, which sends the
                    // current filter rather than the one last displayed.
                    __builder2.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.DownloadReportingDelaisTraitementToExcelAsync));
                    __builder2.AddContent(82, "Exporter vers Excel");
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();

                    // Second row: chart card on the left, table card on the right.
                    __builder2.OpenElement(83, "section");
                    __builder2.AddAttribute(84, "class", "row");
                    __builder2.OpenElement(85, "article");
                    __builder2.AddAttribute(86, "class", "col-8 card");
                    __builder2.OpenElement(87, "div");
                    __builder2.AddAttribute(88, "class", "card-body");
                    // The chart is shown only for a loaded report with at least one row. A null
                    // DTO (nothing loaded or failed load) and an empty report both fall through to
                    // the no-data note.
                    if (this.ReportingDelaisTraitementDto != null && this.ReportingDelaisTraitementDto.ReportingDelaisTraitementDatas.Count > 0)
                    {
                        // Covers a non-empty DTO whose chart model is not present yet. In that
                        // state a loading placeholder is shown instead of the chart.
                        if (this.ChartReportingDelaisTraitementDatas != null)
                        {
                            __builder2.OpenComponent<WelbeNix.Web.Components.Shared.Chart.Chart>(89);
                            __builder2.AddComponentParameter(90, "Data", this.ChartReportingDelaisTraitementDatas);
                            // Height is passed as the string "470". IsInFormGroup is false.
                            __builder2.AddComponentParameter(91, "Height", "470");
                            __builder2.AddComponentParameter(92, "IsInFormGroup", false);
                            __builder2.CloseComponent();
                        }
                        else
                        {
                            __builder2.OpenComponent<WelbeNix.Web.Components.Shared.ContentLoading.ContentLoading>(93);
                            __builder2.AddComponentParameter(94, "CssClass", "grey");
                            __builder2.CloseComponent();
                        }
                    }
                    else
                    {
                        // Static markup shown when there is no chart to draw, covering both the
                        // empty and the null report.
                        __builder2.AddMarkupContent(95, "<div><div class=\"note block txt-center\">Aucune donnée à afficher.</div></div>");
                    }
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(96, "\r\n            ");

                    // Table card. A null DTO shows the loading placeholder here, while an empty
                    // report shows the no-data note.
                    __builder2.OpenElement(97, "article");
                    __builder2.AddAttribute(98, "class", "col-4 card");
                    __builder2.OpenElement(99, "div");
                    __builder2.AddAttribute(100, "class", "card-body");
                    if (this.ReportingDelaisTraitementDto != null)
                    {
                        if (this.ReportingDelaisTraitementDto.ReportingDelaisTraitementDatas.Count > 0)
                        {
                            // Holds the theme id of the previous row. A header row is written
                            // whenever the id changes, so rows need to arrive grouped by theme.
                            // Example: themes T1, T1, T2 give a header before rows 1 and 3.
                            // Starting from Guid.Empty gives the first row a header unless its
                            // theme id converts to Guid.Empty.
                            Guid themeApplicationUidBackToCompare = Guid.Empty;
                            __builder2.OpenElement(101, "table");
                            __builder2.AddAttribute(102, "class", "table-listing");
                            __builder2.OpenElement(103, "thead");
                            __builder2.OpenElement(104, "tr");
                            // Four columns: theme or application, production, test and total. The
                            // two environment headings take their text from
                            // EnvironnementApplication.ToString, the same text the chart dataset
                            // labels use.
                            __builder2.AddMarkupContent(105, "<th style=\"width: 40%;\" class=\"bg-white\">Theme / Application</th>\r\n                                        ");
                            __builder2.OpenElement(106, "th");
                            __builder2.AddAttribute(107, "style", "width: 20%;");
                            __builder2.AddAttribute(108, "class", "txt-right");
                            __builder2.AddContent(109, EnvironnementApplication.ToString(EnvironnementApplicationEnum.Production));
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(110, "\r\n                                        ");
                            __builder2.OpenElement(111, "th");
                            __builder2.AddAttribute(112, "style", "width: 20%;");
                            __builder2.AddAttribute(113, "class", "txt-right");
                            __builder2.AddContent(114, EnvironnementApplication.ToString(EnvironnementApplicationEnum.Test));
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(115, "\r\n                                        ");
                            __builder2.AddMarkupContent(116, "<th style=\"width: 20%;\" class=\"txt-right\">Total</th>");
                            __builder2.CloseElement();
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(117, "\r\n                                ");

                            __builder2.OpenElement(118, "tbody");
                            foreach (var reportingDelaisTraitementData in this.ReportingDelaisTraitementDto.ReportingDelaisTraitementDatas)
                            {
                                // ThemeApplication is dereferenced without a null check, so every
                                // row needs one.
                                if (reportingDelaisTraitementData.ThemeApplication!.Id.ToGuid() != themeApplicationUidBackToCompare)
                                {
                                    themeApplicationUidBackToCompare = reportingDelaisTraitementData.ThemeApplication!.Id.ToGuid();
                                    __builder2.OpenElement(119, "tr");
                                    __builder2.OpenElement(120, "td");
                                    __builder2.AddAttribute(121, "class", "bg-blue-light-30 txt-center");
                                    // The theme header spans all four columns of the table.
                                    __builder2.AddAttribute(122, "colspan", "4");
                                    __builder2.AddContent(123, reportingDelaisTraitementData.ThemeApplication.Text);
                                    __builder2.CloseElement();
                                    __builder2.CloseElement();
                                }

                                // Picks one of four row layouts by which environments have users.
                                // Both: production, test and global values. Production only: the
                                // test cell is a greyed empty cell. Test only: the production cell
                                // is greyed. Neither: all three value cells are greyed. Every
                                // layout uses the same click handler.
                                if (reportingDelaisTraitementData.UtilisateurApplicationProdExist && reportingDelaisTraitementData.UtilisateurApplicationTestExist)
                                {
                                    __builder2.OpenElement(124, "tr");
                                    // The lambda captures the foreach variable, which C# scopes
                                    // per iteration, so each row opens the user list for its own
                                    // application and not for the last one in the loop.
                                    __builder2.AddAttribute(125, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await this.ShowReportingDelaisTraitementUtilisateurAsync(reportingDelaisTraitementData.Application)));
                                    __builder2.OpenElement(126, "td");
                                    __builder2.AddAttribute(127, "class", "default-action bg-blue-light-10");
                                    __builder2.AddContent(128, reportingDelaisTraitementData.Application.Text);
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(129, "\r\n                                                ");
                                    __builder2.OpenElement(130, "td");
                                    __builder2.AddAttribute(131, "class", "default-action txt-right");
                                    // Values are shown through the Format extension followed by an
                                    // " h" suffix. The same pattern repeats in every value cell
                                    // below.
                                    __builder2.AddContent(132, reportingDelaisTraitementData.DelaisTraitementProduction.Format() + " h");
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(133, "\r\n                                                ");
                                    __builder2.OpenElement(134, "td");
                                    __builder2.AddAttribute(135, "class", "default-action txt-right");
                                    __builder2.AddContent(136, reportingDelaisTraitementData.DelaisTraitementTest.Format() + " h");
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(137, "\r\n                                                ");
                                    __builder2.OpenElement(138, "td");
                                    __builder2.AddAttribute(139, "class", "default-action txt-right");
                                    __builder2.AddContent(140, reportingDelaisTraitementData.DelaisTraitementGlobal.Format() + " h");
                                    __builder2.CloseElement();
                                    __builder2.CloseElement();
                                }
                                else if (reportingDelaisTraitementData.UtilisateurApplicationProdExist)
                                {
                                    __builder2.OpenElement(141, "tr");
                                    __builder2.AddAttribute(142, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await this.ShowReportingDelaisTraitementUtilisateurAsync(reportingDelaisTraitementData.Application)));
                                    __builder2.OpenElement(143, "td");
                                    __builder2.AddAttribute(144, "class", "default-action bg-blue-light-10");
                                    __builder2.AddContent(145, reportingDelaisTraitementData.Application.Text);
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(146, "\r\n                                                ");
                                    __builder2.OpenElement(147, "td");
                                    __builder2.AddAttribute(148, "class", "default-action txt-right");
                                    __builder2.AddContent(149, reportingDelaisTraitementData.DelaisTraitementProduction.Format() + " h");
                                    __builder2.CloseElement();
                                    // Static greyed cell that takes the place of the test value,
                                    // keeping the four-column alignment.
                                    __builder2.AddMarkupContent(150, "\r\n                                                <td class=\"default-action txt-right bg-grey-light\"></td>\r\n                                                ");
                                    __builder2.OpenElement(151, "td");
                                    __builder2.AddAttribute(152, "class", "default-action txt-right");
                                    __builder2.AddContent(153, reportingDelaisTraitementData.DelaisTraitementGlobal.Format() + " h");
                                    __builder2.CloseElement();
                                    __builder2.CloseElement();
                                }
                                else if (reportingDelaisTraitementData.UtilisateurApplicationTestExist)
                                {
                                    __builder2.OpenElement(154, "tr");
                                    __builder2.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await this.ShowReportingDelaisTraitementUtilisateurAsync(reportingDelaisTraitementData.Application)));
                                    __builder2.OpenElement(156, "td");
                                    __builder2.AddAttribute(157, "class", "default-action bg-blue-light-10");
                                    __builder2.AddContent(158, reportingDelaisTraitementData.Application.Text);
                                    __builder2.CloseElement();
                                    // Static greyed cell that takes the place of the production
                                    // value, before the test and global cells.
                                    __builder2.AddMarkupContent(159, "\r\n                                                <td class=\"default-action txt-right bg-grey-light\"></td>\r\n                                                ");
                                    __builder2.OpenElement(160, "td");
                                    __builder2.AddAttribute(161, "class", "default-action txt-right");
                                    __builder2.AddContent(162, reportingDelaisTraitementData.DelaisTraitementTest.Format() + " h");
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(163, "\r\n                                                ");
                                    __builder2.OpenElement(164, "td");
                                    __builder2.AddAttribute(165, "class", "default-action txt-right");
                                    __builder2.AddContent(166, reportingDelaisTraitementData.DelaisTraitementGlobal.Format() + " h");
                                    __builder2.CloseElement();
                                    __builder2.CloseElement();
                                }
                                else
                                {
                                    __builder2.OpenElement(167, "tr");
                                    // Even a row with no users in either environment stays
                                    // clickable and opens the user list for its application.
                                    __builder2.AddAttribute(168, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await this.ShowReportingDelaisTraitementUtilisateurAsync(reportingDelaisTraitementData.Application)));
                                    __builder2.OpenElement(169, "td");
                                    __builder2.AddAttribute(170, "class", "default-action bg-blue-light-10");
                                    __builder2.AddContent(171, reportingDelaisTraitementData.Application.Text);
                                    __builder2.CloseElement();
                                    // Three greyed cells replace the production, test and total
                                    // values.
                                    __builder2.AddMarkupContent(172, "\r\n                                                <td class=\"default-action txt-right bg-grey-light\"></td>\r\n                                                <td class=\"default-action txt-right bg-grey-light\"></td>\r\n                                                <td class=\"default-action txt-right bg-grey-light\"></td>");
                                    __builder2.CloseElement();
                                }
                            }
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(173, "\r\n                                ");

                            // Footer averages come directly from the DTO's three average
                            // properties and are not computed from the rows above. Each value and
                            // its " h" suffix are added as two separate content frames.
                            __builder2.OpenElement(174, "tfoot");
                            __builder2.OpenElement(175, "tr");
                            __builder2.AddAttribute(176, "class", "total");
                            __builder2.AddMarkupContent(177, "<td>Moyenne globale</td>\r\n                                        ");
                            __builder2.OpenElement(178, "td");
                            __builder2.AddAttribute(179, "class", "txt-right");
                            __builder2.AddContent(180, this.ReportingDelaisTraitementDto.DelaisTraitementMoyenneProduction.Format());
                            __builder2.AddContent(181, " h");
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(182, "\r\n                                        ");
                            __builder2.OpenElement(183, "td");
                            __builder2.AddAttribute(184, "class", "txt-right");
                            __builder2.AddContent(185, this.ReportingDelaisTraitementDto.DelaisTraitementMoyenneTest.Format());
                            __builder2.AddContent(186, " h");
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(187, "\r\n                                        ");
                            __builder2.OpenElement(188, "td");
                            __builder2.AddAttribute(189, "class", "txt-right");
                            __builder2.AddContent(190, this.ReportingDelaisTraitementDto.DelaisTraitementMoyenneGlobale.Format());
                            __builder2.AddContent(191, " h");
                            __builder2.CloseElement();
                            __builder2.CloseElement();
                            __builder2.CloseElement();
                            __builder2.CloseElement();
                        }
                        else
                        {
                            // Shown when the report loaded but returned no rows.
                            __builder2.AddMarkupContent(192, "<div><div class=\"note block txt-center\">Aucune donnée à afficher.</div></div>");
                        }
                    }
                    else
                    {
                        // Shown while the DTO is null, that is before the first successful load or
                        // after a failed one.
                        __builder2.OpenComponent<WelbeNix.Web.Components.Shared.ContentLoading.ContentLoading>(193);
                        __builder2.AddComponentParameter(194, "CssClass", "grey");
                        __builder2.CloseComponent();
                    }
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();

                    // The user-list popup component is rendered whenever a session exists. It gets
                    // the popup content, which is null until a table row is clicked, and writes
                    // replacements back through PopupContentChanged.
                    __builder2.OpenComponent<WelbeNix.Web.Components.Configuration.Reporting.ReportingDelaisTraitementUtilisateurList>(195);
                    __builder2.AddComponentParameter(196, "PopupContent", this.ReportingDelaisTraitementUtilisateurListingPopupContent);
                    __builder2.AddComponentParameter(197, "PopupContentChanged", EventCallback.Factory.Create<WelbeNix.Web.Models.Layout.PopupContent<WelbeNix.Web.Dto.Reporting.ReportingDelaisTraitementUtilisateurListingDto>>(this, (WelbeNix.Web.Models.Layout.PopupContent<WelbeNix.Web.Dto.Reporting.ReportingDelaisTraitementUtilisateurListingDto> __value) => this.ReportingDelaisTraitementUtilisateurListingPopupContent = __value));
                    __builder2.CloseComponent();
                }
            }));
            // Closes the configuration layout opened at the start. All page content lives inside
            // its ChildContent.
            __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
