/*
 * Drives the reference-data admin pages through the in-process API host: config parameters of each
 * type, server errors, départements, sociétés, agences and PF. Most tests sign in, render a list
 * page and act through shared helpers. Edit opens a row's popup, applies a change and validates.
 * Fill opens an add popup and types into its text inputs, and Add waits for that popup to close.
 * Choose picks a drop-down item, while Rows and Column read the listing as text. One test starts a
 * real Kestrel host instead, to check the client logging provider's post. Click here matches by
 * text prefix, so "" takes the first element.
 */
using System.Net.Http.Json;
using Bunit;
using ClosedXML.Excel;
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WelbeNix.Api.Data;
using WelbeNix.Common.Dto.Departement;
using WelbeNix.Common.Dto.Societe;
using WelbeNix.Tests.Infrastructure;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.CkEditor;
using WelbeNix.Web.Pages.Configuration.Config;
using WelbeNix.Web.Pages.Configuration.Departement;
using WelbeNix.Web.Pages.Configuration.Maintenance;
using WelbeNix.Web.Pages.Configuration.PfUtilisateur;
using WelbeNix.Web.Pages.Configuration.Societe;

namespace WelbeNix.Tests;

/// <summary>
/// Jobs on parameters, server errors, départements, sociétés, agences and PF, through the
/// pages and the stand-in.
/// </summary>
public class ReferenceDataJobTests : StandInTestContext
{
    [Fact]
    public async Task Config_list_shows_each_parameter_and_the_bool_decimal_and_integer_edits_save_their_value()
    {
        await SignInAsync();
        var page = RenderPage<ConfigList>("/configuration/maintenance/config/list/");
        // Six parameters are listed: boolean, decimal and integer first, then the three text ones.
        WaitFor(page, () => Assert.Equal(6, Rows(page).Count));
        // Each row reads category/name/value. The decimal shows with a comma and two decimals, as
        // "0,00".
        Assert.Equal(["Général/Paramètre booléen non utilisé/Non", "Général/Paramètre décimal non utilisé/0,00", "Général/Paramètre entier non utilisé/0"], Rows(page).Take(3));

        // Clicking the checkbox flips the boolean before validating.
        Edit(page, 1, () => Click(page, ".popup div.checkbox"));
        // Minus three is refused with the positive-number message. The popup stays open, so it is
        // closed before retrying.
        Edit(page, 2, () => TypeIn(page.Find(".popup input.inputdecimal"), "-3"), "doit être un nombre positif");
        Click(page, ".popup-close");
        Edit(page, 2, () => TypeIn(page.Find(".popup input.inputdecimal"), "7"));
        Edit(page, 3, () => TypeIn(page.Find(".popup input.inputint32"), "42"));

        // After the edits the list shows "Oui", "7,00" and "42".
        WaitFor(page, () => Assert.Equal(["Général/Paramètre booléen non utilisé/Oui", "Général/Paramètre décimal non utilisé/7,00", "Général/Paramètre entier non utilisé/42"], Rows(page).Take(3)));
        // The Store holds the saved values themselves, not only their display text.
        Assert.True(Store.ConfigBools[0].ConfigBoolValeur);
        Assert.Equal(7m, Store.ConfigDecs[0].ConfigDecValeur);
        Assert.Equal(42, Store.ConfigInts[0].ConfigIntValeur);
    }

    [Fact]
    public async Task Text_parameter_is_edited_on_one_line_on_several_lines_or_as_html_by_its_type()
    {
        // Types are set before rendering, so each row's popup opens with the matching editor.
        Store.ConfigStrs[1].ConfigStrTypeId = ConfigStrTypeEnum.Multiline;
        Store.ConfigStrs[2].ConfigStrTypeId = ConfigStrTypeEnum.Html;
        await SignInAsync();
        var page = RenderPage<ConfigList>("/configuration/maintenance/config/list/");
        WaitFor(page, () => Assert.Equal(6, Rows(page).Count));

        // Rows 4-6 are sorted by name: Chat support (Html), Support Oasis (single line), Support Obvorio (multi-line).
        Edit(page, 5, () => TypeIn(page.Find(".popup input.inputstring"), ""), "Veuillez renseigner le champ 'Valeur'.");
        Click(page, ".popup-close");
        Edit(page, 5, () => TypeIn(page.Find(".popup input.inputstring"), "https://support.welbenix.fr"));
        Edit(page, 6, () => TypeIn(page.Find(".popup textarea.inputmultiline"), "Ligne 1\nLigne 2"));
        // The CkEditor has no input to type in, so the test calls EditorDataChangedAsync on its
        // instance inside the renderer.
        Edit(page, 4, () => page.FindComponent<CkEditor>().InvokeAsync(() => page.FindComponent<CkEditor>().Instance.EditorDataChangedAsync("<p>Le <b>chat</b></p>")).GetAwaiter().GetResult());

        // The listing's text content shows "Le chat" without tags.
        WaitFor(page, () => Assert.Equal(["Support/Chat support/Le chat", "Support/Support Oasis/https://support.welbenix.fr", "Support/Support Obvorio/Ligne 1\nLigne 2"], Rows(page).Skip(3)));
        // The Store keeps the HTML markup as sent.
        Assert.Equal("<p>Le <b>chat</b></p>", Store.ConfigStrs[2].ConfigStrValeur);
    }

    [Fact]
    public async Task A_critical_client_error_is_posted_anonymously_by_the_logging_provider()
    {
        // A separate host listens on port 0, so the system picks a free port. The provider posts
        // through a real network client, not the test handler. Its folders are fixed under
        // "kestrel" rather than per test.
        using var kestrel = new WebApplicationFactory<Store>().WithWebHostBuilder(b => b
            .UseSetting("Urls", "http://127.0.0.1:0")
            .UseSetting("StandIn:DataFolder", Path.Combine(Path.GetTempPath(), "welbenix-tests", "kestrel", "data"))
            .UseSetting("StandIn:OutboxFolder", Path.Combine(Path.GetTempPath(), "welbenix-tests", "kestrel", "outbox")));
        // Kestrel has to be chosen before the server starts.
        kestrel.UseKestrel();
        kestrel.StartServer();
        // The address actually bound, port included, is read back and given to the provider as its
        // API base.
        var address = kestrel.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        // The provider is wired straight into a plain LoggerFactory, with no bUnit or client
        // container involved.
        using var loggerFactory = LoggerFactory.Create(b => b.AddProvider(new UnhandledExceptionProvider(new UnhandledExceptionSender(), new AppSettingsService { Application = new AppSettingsApplication { ApiUrl = address } })));
        var logger = loggerFactory.CreateLogger("WelbeNix.Web.Pages.Home");

        // Logged at error level: the single stored error checked below shows it is not posted.
        logger.LogError(new InvalidOperationException("Erreur ordinaire"), "ignorée");
        // Thrown and caught so the exception carries a stack trace naming this test method,
        // checked at the end.
        try { throw new InvalidOperationException("Panne du client"); }
        catch (Exception exception) { logger.LogCritical(exception, "Unhandled exception rendering component"); }

        var store = kestrel.Services.GetRequiredService<Store>();
        // The post may land after LogCritical returns, so this polls up to 100 times at 100 ms,
        // about ten seconds.
        for (var i = 0; i < 100 && store.ServerErrors.Count == 0; i++) await Task.Delay(100);
        var serverError = Assert.Single(store.ServerErrors);
        Assert.Equal("Panne du client", serverError.ServerErrorNom);
        // Details carry the logger's category name alongside the stack trace.
        Assert.Contains(serverError.Details, d => d.Id == "categoryName" && d.Text == "WelbeNix.Web.Pages.Home");
        Assert.Contains(serverError.Details, d => d.Id == "StackTrace" && d.Text.Contains(nameof(A_critical_client_error_is_posted_anonymously_by_the_logging_provider)));
    }

    [Fact]
    public async Task Server_errors_are_listed_downloaded_and_deleted_one_by_selection_or_all()
    {
        // The client sends no token, so these posts show AddWebError accepts anonymous calls.
        using var anonymous = Factory.CreateClient();
        for (var i = 1; i <= 4; i++)
            (await anonymous.PostAsJsonAsync($"ServerError/AddWebError?serverErrorNom=Erreur+{i}", new[] { new GenericStringItem("Message", $"Détail <{i}>") })).EnsureSuccessStatusCode();
        await SignInAsync();
        var page = RenderPage<MaintenanceServerErrorList>("/configuration/maintenance/servererror/list/");
        // The newest error is listed first; its name is in the fourth cell.
        WaitFor(page, () => Assert.Equal(["Erreur 4", "Erreur 3", "Erreur 2", "Erreur 1"], Column(page, 4)));

        // The default action on row 2, "Erreur 3", produces a download through
        // "utils.downloadFile" with URL and file name.
        Click(page, "tbody tr:nth-child(2) td.default-action");
        WaitFor(page, () => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "utils.downloadFile"));
        var download = JSInterop.Invocations.Last(i => i.Identifier == "utils.downloadFile");
        Assert.EndsWith(".html", (string)download.Arguments[1]!);
        // The host prefix is cut off so the test client fetches the relative path.
        var html = await anonymous.GetStringAsync(((string)download.Arguments[0]!)["http://localhost".Length..]);
        Assert.Contains("Erreur 3", html);
        // The detail's brackets arrive escaped in the HTML.
        Assert.Contains("&lt;3&gt;", html);

        // The white cross on row 1 deletes "Erreur 4" alone.
        Click(page, "tbody tr:nth-child(1) a.ico-cross-white");
        WaitFor(page, () => Assert.Equal(["Erreur 3", "Erreur 2", "Erreur 1"], Column(page, 4)));
        // With nothing checked, the selection delete is refused.
        Click(page, "a", "Supprimer la sélection");
        WaitFor(page, () => Assert.Contains("Erreur de suppression: Veuillez sélectionner au moins un élément à supprimer.", Notifications));
        // Rows 1 and 3 are "Erreur 3" and "Erreur 1", which leaves "Erreur 2".
        page.InvokeAsync(() => page.Find("tbody tr:nth-child(1) td.checkable input").Change(true)).GetAwaiter().GetResult();
        page.InvokeAsync(() => page.Find("tbody tr:nth-child(3) td.checkable input").Change(true)).GetAwaiter().GetResult();
        Click(page, "a", "Supprimer la sélection");
        WaitFor(page, () => Assert.Equal(["Erreur 2"], Column(page, 4)));
        // Deleting all entries empties both the listing and the Store.
        Click(page, "a", "Supprimer toutes les entrées");
        WaitFor(page, () => Assert.Contains("Aucune donnée à afficher.", page.Markup));
        Assert.Empty(Store.ServerErrors);
    }

    [Fact]
    public async Task Departements_are_added_edited_refused_when_duplicate_or_used_and_deleted()
    {
        await SignInAsync();
        var page = RenderPage<DepartementList>("/configuration/departement/list/");
        WaitFor(page, () => Assert.Contains("Aucune donnée à afficher.", page.Markup));
        // Added in unsorted order; the listing sorts them by name.
        foreach (var nom in new[] { "Informatique", "Comptabilité", "Achats" }) Add(page, "Ajouter un département", nom);
        WaitFor(page, () => Assert.Equal(["Achats", "Comptabilité", "Informatique"], Column(page, 1)));

        // A lowercase copy of an existing name is refused, so the duplicate check ignores case.
        Fill(page, "Ajouter un département", "informatique");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Le département 'informatique' existe déjà.", Notifications));
        Click(page, ".popup-close");

        // Row 1 is "Achats"; its popup opens filled with the current name.
        Click(page, "tbody tr:nth-child(1) td.default-action");
        WaitFor(page, () => Assert.Equal("Achats", page.Find(".popup input").GetAttribute("value")));
        // After the rename the list re-sorts, and "Ressources humaines" moves last.
        TypeIn(page.Find(".popup input"), "Ressources humaines");
        Validate(page);
        WaitFor(page, () => Assert.Equal(["Comptabilité", "Informatique", "Ressources humaines"], Column(page, 1)));

        // The first user is given "Comptabilité" directly in the Store, which makes it a used
        // département.
        Store.Utilisateurs[0].Departement = new GenericStringItem(Store.Departements.Single(x => x.DepartementNom == "Comptabilité").DepartementUid.ToString(), "Comptabilité");
        // Row 1 is now "Comptabilité", so its delete is refused.
        Click(page, "tbody tr:nth-child(1) a.ico-cross-black");
        WaitFor(page, () => Assert.Contains("Erreur de suppression: Ce département est utilisé par au moins un utilisateur : il ne peut pas être supprimé.", Notifications));
        // Row 2, "Informatique", is unused and gets deleted.
        Click(page, "tbody tr:nth-child(2) a.ico-cross-black");
        WaitFor(page, () => Assert.Equal(["Comptabilité", "Ressources humaines"], Column(page, 1)));
    }

    [Fact]
    public async Task Listing_pages_by_fifty_changes_its_page_size_and_sorts_by_header_in_both_directions()
    {
        // Sixty départements are seeded. Two-digit numbers make text order match numeric order.
        for (var i = 1; i <= 60; i++) Store.Departements.Add(new DepartementEditDto { DepartementNom = $"Service {i:00}", DepartementValiditeId = Store.NextValiditeId() });
        await SignInAsync();
        var page = RenderPage<DepartementList>("/configuration/departement/list/");
        // The first page holds 50 of the 60.
        WaitFor(page, () => Assert.Equal(50, Column(page, 1).Count));
        Assert.Contains("Nombre de résultats : 60", page.Markup);

        // Page 2 holds the remaining ten, 51 to 60.
        Click(page, ".paginator a", "2");
        WaitFor(page, () => Assert.Equal(Enumerable.Range(51, 10).Select(i => $"Service {i}"), Column(page, 1)));

        // One click sorts by name descending while staying on page 2. Page 1 then holds 60 down to
        // 11, so page 2 opens with "Service 10".
        Click(page, "th a.sortable");
        WaitFor(page, () => Assert.Equal("Service 10", Column(page, 1)[0]));
        Assert.Equal(SortDirectionEnum.Descending, page.FindComponent<WelbeNix.Web.Components.Shared.Listing.Listing>().Instance.ListingData.Paging!.SortDirection);
        // Back to ascending, page 2 opens with "Service 51" again.
        Click(page, "th a.sortable.asc");
        WaitFor(page, () => Assert.Equal("Service 51", Column(page, 1)[0]));

        Click(page, ".resultperpage a.item-nb");
        // The click is retried inside WaitFor until the page-size menu has rendered.
        WaitFor(page, () => Click(page, ".resultperpage .ctx-list a", "TOUS"));
        // All 60 rows show on one page, still ascending, and no paginator page is selected.
        WaitFor(page, () => Assert.Equal(60, Column(page, 1).Count));
        Assert.Equal("Service 01", Column(page, 1)[0]);
        Assert.Empty(page.FindAll(".paginator a.selected"));
    }

    [Fact]
    public async Task Societes_are_added_refused_when_the_code_is_taken_exported_and_kept_while_they_have_agences()
    {
        await SignInAsync();
        var page = RenderPage<SocieteList>("/configuration/societe/list/");
        WaitFor(page, () => Assert.Contains("Aucune donnée à afficher.", page.Markup));
        // Codes are typed in lowercase and listed in uppercase, sorted by code.
        Add(page, "Ajouter une société", "soc2", "Bêta Industries");
        Add(page, "Ajouter une société", "soc1", "Société Alpha");
        Add(page, "Ajouter une société", "soc3", "Gamma Services");
        WaitFor(page, () => Assert.Equal(["SOC1/Société Alpha", "SOC2/Bêta Industries", "SOC3/Gamma Services"], Rows(page)));

        // "SOC2" is already taken, so the société is refused and the Store keeps three.
        Fill(page, "Ajouter une société", "SOC2", "Doublon");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Le code société 'SOC2' existe déjà.", Notifications));
        Click(page, ".popup-close");
        Assert.Equal(3, Store.Societes.Count);

        // "beta" finds "Bêta Industries", so the search ignores accents and case.
        TypeIn(page.Find("input[placeholder='Rechercher']"), "beta");
        Click(page, "a.btn", "Rechercher");
        WaitFor(page, () => Assert.Equal(["SOC2/Bêta Industries"], Rows(page)));
        // The bin resets the search and all three rows come back.
        Click(page, "a.ico-bin-black");
        WaitFor(page, () => Assert.Equal(3, Rows(page).Count));

        Click(page, "a", "Exporter vers Excel");
        WaitFor(page, () => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "utils.downloadFile"));
        var download = JSInterop.Invocations.Single(i => i.Identifier == "utils.downloadFile");
        // The file name is "Sociétés", a date in two-digit day and month with a four-digit year,
        // and ".xlsx".
        Assert.Matches(@"^Sociétés \d\d-\d\d-\d{4}\.xlsx$", (string)download.Arguments[1]!);
        using var client = Factory.CreateClient();
        // The workbook is fetched through a separate client from the factory and opened with
        // ClosedXML.
        using var workbook = new XLWorkbook(await client.GetStreamAsync(((string)download.Arguments[0]!)["http://localhost".Length..]));
        // A header row, then the sociétés in listing order, code then libellé.
        Assert.Equal(["Code|Libellé", "SOC1|Société Alpha", "SOC2|Bêta Industries", "SOC3|Gamma Services"],
            workbook.Worksheet(1).RowsUsed().Select(r => $"{r.Cell(1).GetString()}|{r.Cell(2).GetString()}"));

        // Societes[0] is the first one added, soc2, which the listing shows as row 2.
        Store.SocieteAgences.Add(new SocieteAgenceEditDto { Societe = new GenericStringItem(Store.Societes[0].SocieteUid.ToString()), SocieteAgenceCode = "AG1", SocieteAgenceNom = "Agence" });
        Click(page, "tbody tr:nth-child(2) a.ico-cross-black");
        // Row 2 holds SOC2, which now has an agence, so its delete is refused.
        WaitFor(page, () => Assert.Contains("Erreur de suppression: Cette société a au moins une agence : elle ne peut pas être supprimée.", Notifications));
        // Row 3, SOC3, has none and gets deleted.
        Click(page, "tbody tr:nth-child(3) a.ico-cross-black");
        WaitFor(page, () => Assert.Equal(["SOC1/Société Alpha", "SOC2/Bêta Industries"], Rows(page)));
    }

    [Fact]
    public async Task Agences_are_added_under_a_societe_filtered_by_societe_and_kept_while_a_user_has_them()
    {
        // Both sociétés are seeded straight into the Store, each with its own validity id.
        var alpha = new SocieteEditDto { SocieteCode = "SOC1", SocieteNom = "Société Alpha", SocieteValiditeId = Store.NextValiditeId() };
        var beta = new SocieteEditDto { SocieteCode = "SOC2", SocieteNom = "Bêta Industries", SocieteValiditeId = Store.NextValiditeId() };
        Store.Societes.AddRange([alpha, beta]);
        await SignInAsync();
        var page = RenderPage<SocieteAgenceList>("/configuration/agence/list/");
        WaitFor(page, () => Assert.Contains("Aucune donnée à afficher.", page.Markup));

        // Without a société chosen, the agence is refused.
        Fill(page, "Ajouter une agence", "AG1", "Agence Paris");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez sélectionner une valeur pour le champ 'Société'.", Notifications));
        Click(page, ".popup-close");
        // The same code "ag1" is accepted under two different sociétés.
        foreach (var (societe, code, nom) in new[] { ("SOC1", "ag1", "Agence Paris"), ("SOC1", "ag2", "Agence Lyon"), ("SOC2", "ag1", "Agence Nantes") })
        {
            Click(page, "a", "Ajouter une agence");
            WaitFor(page, () => page.Find(".popup"));
            Choose(page, ".popup", societe);
            // Input 0 is the drop-down's own input, so code and name are inputs 1 and 2.
            TypeIn(page.FindAll(".popup input")[1], code);
            TypeIn(page.FindAll(".popup input")[2], nom);
            Validate(page);
            // Each add waits for its popup to close before the next one opens.
            WaitFor(page, () => Assert.Empty(page.FindAll(".popup")));
        }
        WaitFor(page, () => Assert.Equal(["AG1/Agence Nantes/SOC2 - Bêta Industries", "AG1/Agence Paris/SOC1 - Société Alpha", "AG2/Agence Lyon/SOC1 - Société Alpha"], Rows(page)));

        // The drop-down in the filter section, not the one in a popup.
        Choose(page, "section.col-4-child-pr-0", "SOC1");
        Click(page, "a.btn", "Afficher les résultats");
        WaitFor(page, () => Assert.Equal(["AG1/Agence Paris/SOC1 - Société Alpha", "AG2/Agence Lyon/SOC1 - Société Alpha"], Rows(page)));
        // Calls the API directly through the client's HTTP service; each item reads "code - name".
        var agencesOfAlpha = await Services.GetRequiredService<IHttpClientService>().PostToGenericContentResultAsync<List<GenericStringItem>>($"SocieteAgence/GetListOfGenericString?societeUid={alpha.SocieteUid}");
        Assert.Equal(["AG1 - Agence Paris", "AG2 - Agence Lyon"], agencesOfAlpha.Content!.Select(x => x.Text));

        // SocieteAgences[0] is the first added, AG1 "Agence Paris", which is row 1 under the SOC1
        // filter.
        Store.Utilisateurs[0].SocieteAgence = new GenericStringItem(Store.SocieteAgences[0].SocieteAgenceUid.ToString(), "AG1");
        Click(page, "tbody tr:nth-child(1) a.ico-cross-black");
        WaitFor(page, () => Assert.Contains("Erreur de suppression: Cette agence est utilisée par au moins un utilisateur : elle ne peut pas être supprimée.", Notifications));
        // Row 2, "Agence Lyon", is unused and gets deleted.
        Click(page, "tbody tr:nth-child(2) a.ico-cross-black");
        WaitFor(page, () => Assert.Equal(["AG1/Agence Paris/SOC1 - Société Alpha"], Rows(page)));
    }

    [Fact]
    public async Task Pf_are_added_edited_and_deleted()
    {
        await SignInAsync();
        var page = RenderPage<PfUtilisateurList>("/configuration/pfutilisateur/list/");
        WaitFor(page, () => Assert.Contains("Aucune donnée à afficher.", page.Markup));
        // Added in reverse order, the PF are listed by code in uppercase.
        Add(page, "Ajouter un PF", "pf2", "Plateforme Sud");
        Add(page, "Ajouter un PF", "pf1", "Plateforme Nord");
        WaitFor(page, () => Assert.Equal(["PF1/Plateforme Nord", "PF2/Plateforme Sud"], Rows(page)));

        // Row 2 is PF2; in its popup, input 1 is the name.
        Click(page, "tbody tr:nth-child(2) td.default-action");
        WaitFor(page, () => page.Find(".popup"));
        TypeIn(page.FindAll(".popup input")[1], "Plateforme Ouest");
        Validate(page);
        WaitFor(page, () => Assert.Equal(["PF1/Plateforme Nord", "PF2/Plateforme Ouest"], Rows(page)));

        // Row 1, PF1, is deleted, leaving only the renamed PF2 in the Store.
        Click(page, "tbody tr:nth-child(1) a.ico-cross-black");
        WaitFor(page, () => Assert.Equal(["PF2/Plateforme Ouest"], Rows(page)));
        Assert.Equal("Plateforme Ouest", Assert.Single(Store.PfUtilisateurs).PfUtilisateurNom);
    }

    /// <summary>Texts of each listed row, its non-empty cells joined by "/".</summary>
    private static List<string> Rows(IRenderedComponent<MainLayout> page) =>
        page.FindAll("table.table-listing tbody tr").Select(tr => string.Join("/", tr.QuerySelectorAll("td:not(.action)").Select(td => td.TextContent.Trim()).Where(t => t.Length > 0))).ToList();

    /// <summary>
    /// nth-child counts every cell in the row, action cells included.
    /// </summary>
    private static List<string> Column(IRenderedComponent<MainLayout> page, int column) =>
        page.FindAll($"table.table-listing tbody tr td:nth-child({column})").Select(td => td.TextContent.Trim()).ToList();

    /// <summary>Opens the row's popup, does the change and validates: the popup closes, or shows the expected message.</summary>
    private void Edit(IRenderedComponent<MainLayout> page, int row, Action change, string? refusal = null)
    {
        // Opens the popup by the row's default-action cell.
        Click(page, $"tbody tr:nth-child({row}) td.default-action");
        WaitFor(page, () => page.Find(".popup"));
        change();
        Validate(page);
        // Without an expected refusal the popup must close. Otherwise any notification containing
        // that text passes, and the popup is left open.
        if (refusal == null) WaitFor(page, () => Assert.Empty(page.FindAll(".popup")));
        else WaitFor(page, () => Assert.Contains(Notifications, n => n.Contains(refusal)));
    }

    /// <summary>Opens the add popup, types the values in its text fields and validates, without waiting.</summary>
    private static void Fill(IRenderedComponent<MainLayout> page, string button, params string[] values)
    {
        // Only inputs with the inputstring class are filled, by position, so the values must
        // follow their order in the popup.
        Click(page, "a", button);
        WaitFor(page, () => page.Find(".popup"));
        for (var i = 0; i < values.Length; i++) TypeIn(page.FindAll(".popup input.inputstring")[i], values[i]);
        Validate(page);
    }

    private static void Add(IRenderedComponent<MainLayout> page, string button, params string[] values)
    {
        // Waits for the popup to close, which means the save was accepted.
        Fill(page, button, values);
        WaitFor(page, () => Assert.Empty(page.FindAll(".popup")));

    }

    /// <summary>
    /// The first popup button whose text starts with "Valider".
    /// </summary>
    private static void Validate(IRenderedComponent<MainLayout> page) => Click(page, ".popup a.btn", "Valider");

    /// <summary>Clicks the first element found whose text starts with the given one, inside the renderer so no render comes between.</summary>
    private static void Click(IRenderedComponent<MainLayout> page, string selector, string text = "") =>
        page.InvokeAsync(() => page.FindAll(selector).First(e => e.TextContent.StartsWith(text)).Click()).GetAwaiter().GetResult();

    /// <summary>Picks the item starting with the text in the drop-down list inside the container.</summary>
    private void Choose(IRenderedComponent<MainLayout> page, string container, string text)
    {
        // Focusing the drop-down's input opens its items. The click is retried inside WaitFor
        // until they have rendered.
        page.InvokeAsync(() => page.Find($"{container} .dropdownlist input").Focus()).GetAwaiter().GetResult();
        WaitFor(page, () => Click(page, $"{container} .dropdownlist .items a", text));
    }
}
