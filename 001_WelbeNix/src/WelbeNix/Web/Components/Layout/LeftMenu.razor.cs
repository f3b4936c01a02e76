/*
 * Builds the configuration side menu once, when the component initializes, from the roles of the
 * cascaded session. A missing session leaves the list empty. A session passing the
 * administrator-or-manager check sees Utilisateurs, and one that also passes the administrator
 * check gets four more entries: Documentation, Actualités, Reporting and Configuration. Each entry
 * pairs a target address with grey and blue icon classes plus short and large titles. Entries with
 * sub-items add them through title and link calls, in display order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;

namespace WelbeNix.Web.Components.Layout
{
    public partial class LeftMenu
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        // Garder le nommage « currentUtilisateurSessionDto » notamment pour les popups du site !
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = default!;

        /// <summary>
        /// BuildLeftMenu only appends to this list and never clears it, so the menu reflects the
        /// session present at initialization.
        /// </summary>
        protected List<LeftMenuItem> LeftMenuItems { get; set; } = new List<LeftMenuItem>();

        protected override async Task OnInitializedAsync()
        {
            // Runs once per component instance, and nothing here rebuilds the menu if a session
            // cascades in later. Calling BuildLeftMenu a second time would duplicate every entry.
            BuildLeftMenu();

            await base.OnInitializedAsync();
        }

        private void BuildLeftMenu()
        {
            // No session means no menu items rather than an error.
            if (CurrentUtilisateurSessionDto == null)
                return;

            // Nesting makes the administrator entries depend on both checks. A session failing
            // this broader check gets nothing, even if IsAdministrateur would pass.
            if (CurrentUtilisateurSessionDto.IsAdministrateurOrManager())
            {
                // One variable is reused for every entry. Each new instance is added to the list
                // before the next assignment replaces it.
                LeftMenuItem leftMenuItem = new LeftMenuItem
                {
                    Href = "/configuration/utilisateur/list/",
                    ShortCssClass = "ico-team-grey",
                    ShortActiveCssClass = "ico-team-blue",
                    ShortTitleText = "Utilisateurs",
                    LargeTitleText = "Utilisateurs",
                    LargeCssClass = "ico-team-blue"
                };
                LeftMenuItems.Add(leftMenuItem);

                if (CurrentUtilisateurSessionDto.IsAdministrateur())
                {
                    leftMenuItem = new LeftMenuItem
                    {
                        Href = "/configuration/document/list/",
                        ShortCssClass = "ico-document-grey",
                        ShortActiveCssClass = "ico-document-blue",
                        ShortTitleText = "Documentation",
                        LargeTitleText = "Documentation",
                        LargeCssClass = "ico-document-blue"
                    };
                    LeftMenuItems.Add(leftMenuItem);

                    leftMenuItem = new LeftMenuItem
                    {
                        Href = "/configuration/actualite/list/",
                        ShortCssClass = "ico-commentaire-grey",
                        ShortActiveCssClass = "ico-commentaire-blue",
                        ShortTitleText = "Actualités",
                        LargeTitleText = "Actualités",
                        LargeCssClass = "ico-commentaire-blue"
                    };
                    // Sub-items group under a heading: the title comes first, then its three
                    // links. The first link repeats the entry's own address.
                    leftMenuItem.AddSubItemTitle("Actualités", "");
                    leftMenuItem.AddSubItemLink("Actualités", "/configuration/actualite/list/", "");
                    leftMenuItem.AddSubItemLink("Alertes", "/configuration/alerte/list/", "");
                    leftMenuItem.AddSubItemLink("Popups", "/configuration/popup/list/", "");
                    LeftMenuItems.Add(leftMenuItem);

                    leftMenuItem = new LeftMenuItem
                    {
                        Href = "",
                        ShortCssClass = "ico-menu-reporting-grey",
                        ShortActiveCssClass = "ico-menu-reporting-blue",
                        ShortTitleText = "Reporting",
                        LargeTitleText = "Reporting",
                        LargeCssClass = "ico-menu-reporting-blue"
                    };
                    leftMenuItem.AddSubItemTitle("Reporting", "");
                    leftMenuItem.AddSubItemLink("Nombre de déclarations", "/configuration/reporting/nombre-declaration/", "");
                    leftMenuItem.AddSubItemLink("Délais traitement accès aux applications", "/configuration/reporting/delais-traitement/", "");
                    leftMenuItem.AddSubItemLink("Historique des connexions", "/configuration/reporting/historique-connexion/", "");
                    leftMenuItem.AddSubItemLink("Consultation des documents", "/configuration/reporting/historique-document/", "");
                    LeftMenuItems.Add(leftMenuItem);

                    leftMenuItem = new LeftMenuItem
                    {
                        Href = "/configuration/maintenance/config/list/",
                        ShortCssClass = "ico-config-grey",
                        ShortActiveCssClass = "ico-config-blue",
                        ShortTitleText = "Configuration",
                        LargeTitleText = "Configuration",
                        LargeCssClass = "ico-config-blue"
                    };
                    // Five headings each precede their links. Départements, PF and Maintenance
                    // reuse the heading text as the link text.
                    leftMenuItem.AddSubItemTitle("Applications", "");
                    leftMenuItem.AddSubItemLink("Thématiques", "/configuration/theme-application/list/", "");
                    leftMenuItem.AddSubItemTitle("Organisations", "");
                    leftMenuItem.AddSubItemLink("Sociétés", "/configuration/societe/list/", "");
                    leftMenuItem.AddSubItemLink("Agences", "/configuration/agence/list/", "");
                    leftMenuItem.AddSubItemTitle("Départements", "");
                    leftMenuItem.AddSubItemLink("Départements", "/configuration/departement/list/", "");
                    leftMenuItem.AddSubItemTitle("PF", "");
                    leftMenuItem.AddSubItemLink("PF", "/configuration/pfutilisateur/list/", "");
                    leftMenuItem.AddSubItemTitle("Maintenance", "");
                    leftMenuItem.AddSubItemLink("Maintenance", "/configuration/maintenance/config/list/", "");
                    LeftMenuItems.Add(leftMenuItem);
                }
            }
        }
    }
}
