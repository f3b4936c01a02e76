/*
 * Drives the document library end to end. Each test signs in, renders a page inside MainLayout,
 * and acts on the markup with clicks and typing. It then checks both the rendered table and the
 * Store of the API host that the client reaches in-process. The admin test is one chain: folder,
 * upload, YouTube link, reorder, reset and refused delete. Each step relies on the state the
 * previous one left. The popup test checks that a refused save stores nothing. The portal test
 * seeds the Store directly through AddDossier and AddFichier, then checks visibility filtering,
 * the viewers' JS calls, the view history and search.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Enums.TypeDocumentFichier;
using WelbeNix.Tests.Infrastructure;
using WelbeNix.Web.Components.Layout;
using ConfigurationDocumentList = WelbeNix.Web.Pages.Configuration.Document.DocumentList;
using PortailDocumentList = WelbeNix.Web.Pages.Document.DocumentList;

namespace WelbeNix.Tests;

/// <summary>
/// Jobs on the document library: administration, and portal browsing with viewers, through the pages and the stand-in.
/// </summary>
public class DocumentJobTests : StandInTestContext
{
    [Fact]
    public async Task Admin_adds_a_folder_a_document_and_a_youtube_link_moves_and_cannot_delete_a_full_folder()
    {
        await SignInAsync();
        // The "/add" URL with the Add parameter opens the add popup on first render. The test only
        // checks it, then closes it: the close element is matched by the empty text "", so it must
        // carry no text.
        var page = RenderPage<ConfigurationDocumentList>("/configuration/document/list/add", ("Add", "add"));
        WaitFor(page, () => Assert.Contains("Ajouter un document", page.Find(".popup").TextContent));
        Click(page, ".popup-close", "");

        // The folder popup is filled and validated. The store check after proves the saved folder
        // ends up visible.
        Click(page, "a", "Ajouter un dossier");
        TypeIn(page.Find(".popup input[maxlength='100']"), "Procédures");
        ClickPopup(page, "Oui");
        ClickPopup(page, "Valider");
        WaitFor(page, () => Assert.Contains("Procédures", page.Find("tbody").TextContent));
        // Assert.Single also proves that exactly one folder was stored, not one per click.
        var dossier = Assert.Single(Store.DocumentDossiers);
        Assert.True(dossier.DocumentDossierVisibleIs);

        // Waiting for the breadcrumbs to show the folder makes sure it is open, so the next
        // document gets it as parent.
        Click(page, "td", "Procédures");
        WaitFor(page, () => Assert.Contains("Procédures", page.Find(".document-dossier-list .breadcrumbs").TextContent));
        Click(page, "a", "Ajouter un document");
        TypeIn(page.Find(".popup input[maxlength='100']"), "Plan");
        // Four bytes are uploaded, which is why the stored weight checked below is 4.
        page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary([137, 80, 78, 71], "plan.png", contentType: "image/png"));
        ClickPopup(page, "Valider");
        WaitFor(page, () => Assert.Contains("Plan", page.Find("tbody").TextContent));
        var plan = Assert.Single(Store.DocumentFichiers);
        // In one tuple: parent folder, extension taken from the uploaded name with its dot, the
        // user's file name kept, and the weight in bytes.
        Assert.Equal((dossier.DocumentDossierUid, ".png", "plan.png", 4), (plan.DocumentDossierParentUid, plan.DocumentFichierFichierExtension, plan.DocumentFichierUserFileName, plan.DocumentFichierPoids));
        // The file lands under a "documents" subfolder of the FileStore folder, named by
        // DocumentFichierFichierNom rather than by the user's file name.
        Assert.True(File.Exists(Path.Combine(Factory.Services.GetRequiredService<FileStore>().FilesFolder, "documents", plan.DocumentFichierFichierNom)));

        Click(page, "a", "Ajouter un document");
        // Switching the popup to the YouTube type brings up the 255-character link field typed
        // into below.
        ClickPopup(page, "Video Youtube");
        TypeIn(page.Find(".popup input[maxlength='100']"), "Présentation");
        TypeIn(page.Find(".popup input[maxlength='255']"), "https://www.youtube.com/watch?v=dQw4w9WgXcQ");
        ClickPopup(page, "Valider");
        WaitFor(page, () => Assert.Contains("Présentation", page.Find("tbody").TextContent));

        // Find and click run in one InvokeAsync so the row cannot re-render between them. The up
        // arrow on the newer "Présentation" row moves it above "Plan".
        page.InvokeAsync(() => page.FindAll("tbody tr").Single(tr => tr.TextContent.Contains("Présentation")).QuerySelector("a.ico-arrow-outline-up-black")!.Click()).Wait();
        // The second cell of each row holds the name, so this order proves the move was saved and
        // re-listed.
        WaitFor(page, () => Assert.Equal(["Présentation", "Plan"], page.FindAll("tbody tr td:nth-child(2)").Select(td => td.TextContent)));

        // A reset inside a folder goes back to the root, where the next folder is added.
        page.InvokeAsync(() => page.Find("a.ico-bin-black").Click()).Wait();
        // Breadcrumbs reduced to "Documents" mean the root is shown again.
        WaitFor(page, () => Assert.Equal("Documents", page.Find(".document-dossier-list .breadcrumbs").TextContent));
        Click(page, "a", "Ajouter un dossier");
        TypeIn(page.Find(".popup input[maxlength='100']"), "Archives");
        ClickPopup(page, "Valider");
        // "Archives" is listed after "Procédures", so a new folder is appended at the end of the
        // order.
        WaitFor(page, () => Assert.Equal(["Procédures", "Archives"], page.FindAll("tbody tr td:nth-child(2)").Select(td => td.TextContent)));
        // A folder at the root has Guid.Empty as its parent.
        Assert.Equal(Guid.Empty, Store.DocumentDossiers.Single(x => x.DocumentDossierNom == "Archives").DocumentDossierParentUid);

        // The first cross in the body belongs to "Procédures", the first row. It still holds
        // "Plan" and the link, so the delete is refused.
        page.InvokeAsync(() => page.Find("tbody a.ico-cross-black").Click()).Wait();
        WaitFor(page, () => Assert.Contains("Erreur de suppression: Ce dossier contient des dossiers ou des documents : il ne peut pas être supprimé.", Notifications));
        // Both folders are still stored after the refusal.
        Assert.Equal(2, Store.DocumentDossiers.Count);
    }

    [Fact]
    public async Task The_document_popup_requires_a_file_and_a_youtube_link()
    {
        await SignInAsync();
        // Opens straight in add mode, with the document type selected by default.
        var page = RenderPage<ConfigurationDocumentList>("/configuration/document/list/add", ("Add", "add"));
        WaitFor(page, () => page.Find(".popup"));
        // Only a name is given and no file, so validation must stop at the file field.
        TypeIn(page.Find(".popup input[maxlength='100']"), "Sans fichier");
        ClickPopup(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de sélection: Veuillez sélectionner un fichier pour le champ 'Fichier'.", Notifications));

        ClickPopup(page, "Video Youtube");
        // A link outside YouTube, to hit the link rule rather than the required-field rule.
        TypeIn(page.Find(".popup input[maxlength='255']"), "https://www.example.com/video");
        ClickPopup(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Le champ 'Lien de partage' doit être un lien youtube.", Notifications));
        // Neither refusal stored anything, and the popup stays open for a correction.
        Assert.Empty(Store.DocumentFichiers);
        Assert.NotNull(page.Find(".popup"));
    }

    [Fact]
    public async Task Portal_shows_visible_items_finds_a_file_and_opens_pdf_and_image_in_their_viewers()
    {
        // The session is kept to check which user the view history records.
        var utilisateur = await SignInAsync();
        // Seeded straight into the Store, bypassing the pages: one visible folder and one hidden.
        // The visible folder gets two visible files and one hidden.
        var visible = AddDossier("Procédures", true);
        AddDossier("Brouillons", false);
        var pdf = AddFichier(visible, "Guide du salarié", ".pdf", true);
        AddFichier(visible, "Plan des locaux", ".png", true);
        AddFichier(visible, "Guide interne", ".pdf", false);

        var page = RenderPage<PortailDocumentList>("/document/list/");
        // Only the visible folder is listed.
        WaitFor(page, () => Assert.Equal(["Procédures"], page.FindAll(".folder .title").Select(x => x.TextContent)));
        page.Find(".folder").Click();
        // The hidden "Guide interne" is left out of the folder's files.
        WaitFor(page, () => Assert.Equal(["Guide du salarié", "Plan des locaux"], page.FindAll(".file .title").Select(x => x.TextContent)));

        // The hidden guide is not rendered, so the first file containing "Guide" is "Guide du
        // salarié".
        page.FindAll(".file").First(x => x.TextContent.Contains("Guide")).Click();
        // A PDF is opened by the "pdfViewers.show" JS call, whose first argument is
        // "/files/documents/" plus the stored file name.
        WaitFor(page, () => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "pdfViewers.show" && (string)i.Arguments[0]! == "/files/documents/" + pdf.DocumentFichierFichierNom));
        // Opening the PDF wrote exactly one history row, pairing that file with the signed-in
        // user.
        Assert.Equal((pdf.DocumentFichierUid, utilisateur.UtilisateurUid), Store.DocumentFichierHistoriques.Select(x => (x.DocumentFichierUid, x.UtilisateurUid)).Single());

        page.FindAll(".file").First(x => x.TextContent.Contains("Plan")).Click();
        // An image opens in the photo viewer overlay, with an absolute source under the host's
        // files path.
        WaitFor(page, () => Assert.StartsWith("http://localhost/files/documents/", page.Find(".photoviewer-overlay img").GetAttribute("src")));
        // The overlay is closed before the search.
        page.Find(".photoviewer-overlay a.close").Click();

        // Lowercase "guide" still finds "Guide du salarié", and "Plan des locaux" drops out.
        TypeIn(page.Find("input[placeholder='Rechercher']"), "guide");
        Click(page, "a.btn", "Rechercher");
        WaitFor(page, () => Assert.Equal(["Guide du salarié"], page.FindAll(".file .title").Select(x => x.TextContent)));
    }

    /// <summary>
    /// Limited to anchors inside the popup, so a button with the same text elsewhere on the page is
    /// not matched. The text must equal the trimmed content exactly.
    /// </summary>
    private static void ClickPopup(IRenderedComponent<MainLayout> page, string text) => Click(page, ".popup a", text);

    /// <summary>Finds and clicks in one go on the renderer's thread, so no render falls in between.</summary>
    private static void Click(IRenderedComponent<MainLayout> page, string selector, string text) =>
        page.InvokeAsync(() => page.FindAll(selector).First(a => a.TextContent.Trim() == text).Click()).Wait();

    /// <summary>
    /// Stores a root folder directly. Its order is count + 1, so each new folder goes last.
    /// </summary>
    private DocumentDossier AddDossier(string nom, bool visible)
    {
        var dossier = new DocumentDossier { DocumentDossierUid = Guid.NewGuid(), DocumentDossierNom = nom, DocumentDossierVisibleIs = visible, DocumentDossierOrdre = Store.DocumentDossiers.Count + 1 };
        Store.DocumentDossiers.Add(dossier);
        return dossier;
    }

    /// <summary>
    /// Stores a document file directly under the parent. Its order is count + 1 among all files.
    /// </summary>
    private DocumentFichier AddFichier(DocumentDossier parent, string nom, string extension, bool visible)
    {
        var fichier = new DocumentFichier
        {
            DocumentFichierUid = Guid.NewGuid(), TypeDocumentFichierId = TypeDocumentFichierEnum.Document, DocumentDossierParentUid = parent.DocumentDossierUid, DocumentFichierNom = nom,
            DocumentFichierFichierExtension = extension, DocumentFichierVisibleIs = visible, DocumentFichierOrdre = Store.DocumentFichiers.Count + 1,
        };
        // The stored name is the uid in "N" format plus the extension, the name the portal builds
        // viewer URLs from. No physical file is written.
        fichier.DocumentFichierFichierNom = fichier.DocumentFichierUid.ToString("N") + extension;
        Store.DocumentFichiers.Add(fichier);
        return fichier;
    }
}
