/*
 * Drives the news, alert and popup screens of the client against the in-process server. Each test
 * seeds Store directly or signs in, renders a page, and clicks links by their text (Click) or row
 * icons by CSS class (ClickRow). It then waits with WaitFor until the markup or Notifications show
 * the outcome. Results are checked in Store's in-memory lists. Stored files and Excel exports are
 * fetched back over HTTP with a client from Factory and compared with the bytes sent. JavaScript
 * calls the pages make (download, PDF viewer, saved filters) are read from or set up on JSInterop.
 */
using AngleSharp.Dom;
using Bunit;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Alerte;
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Tests.Infrastructure;
using WelbeNix.Web.Components.Shared.CkEditor;
using WelbeNix.Web.Components.Shared.PdfViewer;
using WelbeNix.Web.Pages.Home;
using ActualiteAdminList = WelbeNix.Web.Pages.Configuration.Actualite.ActualiteList;
using ActualitePortailList = WelbeNix.Web.Pages.Actualite.ActualiteList;
using ActualiteView = WelbeNix.Web.Pages.Actualite.ActualiteView;
using AlerteList = WelbeNix.Web.Pages.Configuration.Alerte.AlerteList;
using PopupList = WelbeNix.Web.Pages.Configuration.Popup.PopupList;

namespace WelbeNix.Tests;

/// <summary>
/// Jobs on news, alerts and portal popups (home blocks, portal news, administration), through the pages
/// and the stand-in.
/// </summary>
public class ActualiteJobTests : StandInTestContext
{
    /// <summary>
    /// Bytes uploaded as the illustration and later compared byte for byte with what the server
    /// serves at the saved illustration path.
    /// </summary>
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
    /// <summary>
    /// Bytes uploaded or stored as a news document; A34 and A17 only compare them byte for byte
    /// after a round trip through the file store.
    /// </summary>
    private static readonly byte[] Pdf = "%PDF-1.4\n1 0 obj << /Type /Catalog >> endobj\ntrailer << /Root 1 0 R >>\n%%EOF\n"u8.ToArray();

    [Fact]
    public async Task A34_news_needs_a_title_and_an_illustration_then_is_saved_with_its_files_moved_and_deleted()
    {
        await SignInAsync();
        var page = RenderPage<ActualiteAdminList>("/configuration/actualite/list/");
        // Waiting for the empty-list text makes sure the listing has loaded before the first
        // click, which otherwise could hit a page still fetching.
        WaitFor(page, () => Assert.Contains("Aucune donnée", page.Markup));
        Click(page, "Ajouter une actualité");
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Titre'.", Notifications));
        TypeIn(page.Find(".popup input[type=text]"), "Séminaire 2026");
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de sélection: Veuillez sélectionner un fichier pour le champ 'Illustration'.", Notifications));

        // The first InputFile is the illustration and the second the document; the assertions at
        // the end of this block check the bytes at each matching path.
        var inputFiles = page.FindComponents<InputFile>();
        inputFiles[0].UploadFiles(InputFileContent.CreateFromBinary(Png, "photo.png", null, "image/png"));
        inputFiles[1].UploadFiles(InputFileContent.CreateFromBinary(Pdf, "programme.pdf", null, "application/pdf"));
        TypeIn(page.Find(".popup textarea"), "Le programme du séminaire.");
        var editor = page.FindComponent<CkEditor>();
        // The rich-text content is pushed through the editor component's change callback inside
        // InvokeAsync, so it runs on the renderer's dispatcher as a real edit would.
        await editor.InvokeAsync(() => editor.Instance.EditorDataChangedAsync("<p>Rendez-vous à Lyon.</p>"));
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Séminaire 2026", page.Find("tbody").TextContent));
        var actualite = Assert.Single(Store.Actualites);
        // The upload name "programme.pdf" is stored split into name and extension.
        Assert.Equal(("programme", ".pdf"), (actualite.ActualiteDocumentFichierNom, actualite.ActualiteDocumentFichierExtension));
        using var client = Factory.CreateClient();
        // Fetching each saved path over HTTP shows the files are served from where the news item
        // points, not only recorded.
        Assert.Equal(Pdf, await client.GetByteArrayAsync(actualite.ActualiteDocumentFichierPath));
        Assert.Equal(Png, await client.GetByteArrayAsync(actualite.ActualiteIllustrationFichierPath));

        // The list shows the highest order first: "Monter" on the second row puts it first.
        Store.Actualites.Add(News("Ancienne actualité", DateTime.Today, false, ordre: 0));
        // Reloads the listing so the row added straight into Store appears. With order 0 it is the
        // second row (index 1), below the news saved through the popup.
        Click(page, "Afficher les résultats");
        WaitFor(page, () => Assert.Equal(2, page.FindAll("tbody tr").Count));
        ClickRow(page, 1, "ico-arrow-outline-up-black");
        WaitFor(page, () => Assert.StartsWith("Ancienne actualité", page.FindAll("tbody tr")[0].TextContent.Trim()));
        // Row 1 is now the news saved through the popup, so deleting it leaves only the added one,
        // both on screen and in Store.
        ClickRow(page, 1, "ico-cross-black");
        WaitFor(page, () => Assert.Single(page.FindAll("tbody tr")));
        Assert.Equal("Ancienne actualité", Assert.Single(Store.Actualites).ActualiteNom);
    }

    [Fact]
    public async Task A30_alerts_are_added_reordered_deleted_and_exported_to_excel()
    {
        await SignInAsync();
        var page = RenderPage<AlerteList>("/configuration/alerte/list/");
        WaitFor(page, () => Assert.Contains("Aucune donnée", page.Markup));
        foreach (var nom in new[] { "Maintenance messagerie", "Grève des transports", "Alerte à supprimer" })
        {
            Click(page, "Ajouter une alerte");
            // The add popup renders asynchronously; waiting for its textarea avoids typing into a
            // popup not yet shown.
            WaitFor(page, () => page.Find(".popup textarea"));
            TypeIn(page.Find(".popup input[type=text]"), nom);
            TypeIn(page.Find(".popup textarea"), "Détails de l'alerte.");
            Click(page, "Valider");
            // Waiting until the popup has closed keeps the next "Ajouter" click from landing while
            // the previous save is still running.
            WaitFor(page, () => Assert.Empty(page.FindAll(".popup")));
        }
        ClickRow(page, 0, "ico-arrow-outline-down-black");
        WaitFor(page, () => Assert.StartsWith("Grève des transports", page.FindAll("tbody tr")[0].TextContent.Trim()));
        ClickRow(page, 2, "ico-cross-black");
        WaitFor(page, () => Assert.Equal(2, page.FindAll("tbody tr").Count));

        Click(page, "Exporter vers Excel");
        // The export ends in a JavaScript download. Argument 0 is the file's absolute URL and
        // argument 1 the file name.
        WaitFor(page, () => JSInterop.VerifyInvoke("utils.downloadFile"));
        var download = JSInterop.Invocations.Single(i => i.Identifier == "utils.downloadFile");
        Assert.EndsWith(".xlsx", (string)download.Arguments[1]!);
        using var client = Factory.CreateClient();
        // Only the path and query of the absolute URL are kept, so the test client, bound to the
        // in-process server, can fetch the file.
        using var workbook = new XLWorkbook(await client.GetStreamAsync(new Uri((string)download.Arguments[0]!).PathAndQuery));
        var sheet = workbook.Worksheet(1);
        // Reads column 1 of rows 1 to 4. Row 1 is the header, rows 2 and 3 hold the two remaining
        // alerts, and row 4 must be empty because the deleted alert is gone.
        Assert.Equal(new[] { "Titre", "Grève des transports", "Maintenance messagerie", "" }, Enumerable.Range(1, 4).Select(r => sheet.Cell(r, 1).GetString()));
    }

    [Fact]
    public async Task A29_popup_end_date_before_its_start_is_refused_then_the_popup_is_saved()
    {
        // An end date before today is refused with a message naming today as the minimum, and
        // nothing is stored. The same popup is then accepted with an end date seven days ahead.
        await SignInAsync();
        var page = RenderPage<PopupList>("/configuration/popup/list/");
        WaitFor(page, () => Assert.Contains("Aucune donnée", page.Markup));
        Click(page, "Ajouter une popup");
        TypeIn(page.Find(".popup input[type=text]"), "Enquête de satisfaction");
        var editor = page.FindComponent<CkEditor>();
        await editor.InvokeAsync(() => editor.Instance.EditorDataChangedAsync("<p>Répondez à notre enquête.</p>"));
        // Both the "Du" and "Au" boxes are ticked, matched by their exact text. The second date
        // input is then the end date typed below.
        page.FindAll(".popup div.checkbox").First(c => c.TextContent == "Du").Click();
        page.FindAll(".popup div.checkbox").First(c => c.TextContent == "Au").Click();
        TypeIn(page.FindAll(".popup input.inputdatepicker")[1], DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"));
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains($"Erreur de saisie: La valeur de 'Visible au' doit être supérieure ou égale à {DateTime.Today:dd/MM/yyyy}.", Notifications));
        Assert.Empty(Store.Popups);

        TypeIn(page.FindAll(".popup input.inputdatepicker")[1], DateTime.Today.AddDays(7).ToString("dd/MM/yyyy"));
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Enquête de satisfaction", page.Find("tbody").TextContent));
        var popup = Assert.Single(Store.Popups);
        // The saved popup keeps both the end-date flag and the date typed in the second attempt.
        Assert.Equal((true, DateTime.Today.AddDays(7)), (popup.PopupVisibiliteFinIs, popup.PopupVisibiliteFinDate));
    }

    [Fact]
    public async Task A12_A13_home_shows_todays_alerts_home_news_and_popup_which_once_acknowledged_does_not_come_back()
    {
        // Only the first alert is current, since the second ended yesterday. Only the first news
        // item is flagged for the home page. The home page must show just those two, plus the
        // popup and the link held in the first config string.
        Store.Alertes.Add(new AlerteEditDto { AlerteNom = "Maintenance messagerie", AlerteContent = "Samedi matin.", AlerteLienUrl = "https://status.example.org" });
        Store.Alertes.Add(new AlerteEditDto { AlerteNom = "Alerte passée", AlerteContent = "Hier.", AlerteVisibiliteFinIs = true, AlerteVisibiliteFinDate = DateTime.Today.AddDays(-1) });
        Store.Actualites.Add(News("Séminaire 2026", DateTime.Today, true));
        Store.Actualites.Add(News("Hors accueil", DateTime.Today, false));
        Store.Popups.Add(new PopupEditDto { PopupNom = "Enquête de satisfaction", PopupContent = "<p>Répondez à notre enquête.</p>" });
        Store.ConfigStrs[0].ConfigStrValeur = "https://support.example.org";
        await SignInAsync();

        var page = RenderPage<Home>("/home/");
        WaitFor(page, () => Assert.Contains("Enquête de satisfaction", page.Find(".popup h2").TextContent));
        Assert.Equal(new[] { "Maintenance messagerie" }, page.FindAll(".msg.bg-red .txt-bold").Select(e => e.TextContent));
        Assert.Equal(new[] { "Séminaire 2026" }, page.FindAll(".card-actu .title").Select(e => e.FirstChild!.TextContent.Trim()));
        Assert.NotNull(page.Find("a[href='https://support.example.org']"));

        // Ticking "Ne plus afficher" before validating records one acknowledgement in
        // PopupUtilisateurs, which keeps the popup away on the next visit.
        page.FindAll(".popup div.checkbox").Single(c => c.TextContent == "Ne plus afficher").Click();
        Click(page, "Valider");
        WaitFor(page, () => Assert.Empty(page.FindAll(".popup")));
        Assert.Single(Store.PopupUtilisateurs);

        page = RenderPage<Home>("/home/");
        // Waiting for the news text first ensures the page has loaded its data. Otherwise the
        // absence of the popup would already hold on an empty render.
        WaitFor(page, () => Assert.Contains("Séminaire 2026", page.Markup));
        Assert.Empty(page.FindAll(".popup"));
    }

    [Fact]
    public async Task A16_news_list_filters_by_month_and_restores_that_filter_on_return()
    {
        // The two news items fall in different months. Only the one flagged for the home page
        // should disappear once the other's month is selected.
        Store.Actualites.Add(News("Bilan de novembre", new DateTime(2025, 11, 15), false));
        Store.Actualites.Add(News("Séminaire 2026", new DateTime(2026, 1, 10), true));
        await SignInAsync();
        var page = RenderPage<ActualitePortailList>("/actualite/list");
        WaitFor(page, () => Assert.Contains("A LA UNE", page.Markup));
        Assert.Contains("Bilan de novembre", page.Markup);

        // The month link is clicked inside InvokeAsync, and Wait blocks until that invocation
        // completes.
        page.InvokeAsync(() => page.FindAll(".date-filter a.month").Single(a => a.TextContent == "Novembre").Click()).Wait();
        WaitFor(page, () =>
        {
            Assert.DoesNotContain("Séminaire 2026", page.Markup);
            Assert.Contains("Novembre 2025", page.Markup);
        });

        // Back on the page, the saved filter is read again under the key it was saved under.
        var saved = JSInterop.Invocations.Last(i => i.Identifier == "filters.setItem").Arguments;
        JSInterop.Setup<bool>("filters.contains", saved[0], saved[1]).SetResult(true);
        JSInterop.Setup<string>("filters.getItem", saved[0], saved[1]).SetResult((string)saved[2]!);
        page = RenderPage<ActualitePortailList>("/actualite/list");
        WaitFor(page, () =>
        {
            Assert.Contains("Bilan de novembre", page.Markup);
            Assert.DoesNotContain("Séminaire 2026", page.Markup);
        });
    }

    [Fact]
    public async Task A17_news_view_opens_its_PDF_in_the_viewer_and_closes_it()
    {
        var actualite = News("Séminaire 2026", DateTime.Today, false);
        actualite.ActualiteDocumentFichierNom = "programme";
        actualite.ActualiteDocumentFichierExtension = ".pdf";
        // The PDF is written through the server's FileStore under "actualites", and the returned
        // path becomes the document path the view page links to.
        actualite.ActualiteDocumentFichierPath = Factory.Services.GetRequiredService<FileStore>().Write("actualites", "programme.pdf", Pdf);
        Store.Actualites.Add(actualite);
        await SignInAsync();

        // The route value is passed both in the URL and as the page's ActualiteUid parameter.
        var page = RenderPage<ActualiteView>($"/actualite/view/{actualite.ActualiteUid}", ("ActualiteUid", actualite.ActualiteUid));
        WaitFor(page, () => Assert.Contains("Contenu de Séminaire 2026", page.Markup));
        Click(page, "ressource.pdf");
        WaitFor(page, () => page.Find("iframe.pdfviewer-iframe"));
        var show = JSInterop.Invocations.Single(i => i.Identifier == "pdfViewers.show").Arguments;
        // The viewer receives the file URL (argument 0) and a title (argument 1) made of the
        // document name and today's date in day-month-year form.
        Assert.StartsWith($"programme {DateTime.Today:dd-MM-yyyy}", (string)show[1]!);
        using var client = Factory.CreateClient();
        Assert.Equal(Pdf, await client.GetByteArrayAsync(new Uri((string)show[0]!).PathAndQuery));

        var viewer = page.FindComponent<PdfViewer>();
        // Closing through the viewer component must remove its iframe from the page.
        await viewer.InvokeAsync(viewer.Instance.CloseAsync);
        Assert.Empty(page.FindAll("iframe.pdfviewer-iframe"));
    }

    /// <summary>
    /// Builds a news item whose introduction and content are derived from its name; A17 waits for
    /// the "Contenu de" text this produces. The accueil flag sets ActualiteAccueilDebutIs, which
    /// decides the home-page news in A12_A13. Order defaults to 1.
    /// </summary>
    private static Actualite News(string nom, DateTime date, bool accueil, int ordre = 1) => new()
    {
        ActualiteNom = nom,
        ActualiteDate = date,
        ActualiteIntroduction = "Introduction de " + nom,
        ActualiteContent = "<p>Contenu de " + nom + "</p>",
        ActualiteAccueilDebutIs = accueil,
        ActualiteOrdre = ordre,
    };

    /// <summary>
    /// Takes the last anchor whose trimmed text equals the label, so when a label appears more than
    /// once the later one in the markup is clicked; Last throws when none matches. The click runs
    /// inside InvokeAsync and Wait blocks until it completes.
    /// </summary>
    private static void Click(IRenderedComponent<IComponent> page, string text) =>
        page.InvokeAsync(() => page.FindAll("a").Last(a => a.TextContent.Trim() == text).Click()).Wait();

    /// <summary>Clicks a row action of the listing, found and clicked between two renders.</summary>
    private static void ClickRow(IRenderedComponent<IComponent> page, int row, string action) =>
        page.InvokeAsync(() => page.FindAll("tbody tr")[row].QuerySelector("." + action)!.Click()).Wait();
}
