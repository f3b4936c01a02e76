using AngleSharp.Dom;
using Bunit;
using GaldeZa.Enums;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using WelbeNix.Api.Data;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Utilisateur;
using WelbeNix.Tests.Infrastructure;
using WelbeNix.Web.Services.Utilisateur;
using WelbeNix.Web.Pages.Configuration.Application;
using WelbeNix.Web.Pages.Home;

namespace WelbeNix.Tests;

/// <summary>
/// Jobs on themes, applications and their questionnaire, and on the home tiles, access request and own
/// request, through the pages and the stand-in.
/// </summary>
public class ApplicationJobTests : StandInTestContext
{
    /// <summary>
    /// Seeds "Bureautique" holding Outlook and an empty "Métier". Moving Métier up must reorder the
    /// page and leave the Store's themes in that order, with order values 1 then 2. Only the empty
    /// theme may be deleted.
    /// </summary>
    [Fact]
    public async Task Theme_list_moves_a_theme_and_deletes_only_a_theme_without_application()
    {
        await SignInAsync();
        // The application's ThemeApplication item carries the theme's Uid as its Id string, which
        // is what the final assertion compares.
        var bureautique = SeedApplication("Bureautique", "Outlook").ThemeApplication;
        SeedTheme("Métier");
        var page = RenderPage<ThemeApplicationList>("/configuration/theme-application/list/");
        WaitFor(page, () => Assert.Equal(new[] { "Bureautique", "Métier" }, page.FindAll("tbody tr td:first-child").Select(x => x.TextContent)));

        On(page, () => Row(page, "Métier").QuerySelector(".ico-arrow-outline-up-black")!, e => e.Click());
        WaitFor(page, () => Assert.Equal(new[] { "Métier", "Bureautique" }, page.FindAll("tbody tr td:first-child").Select(x => x.TextContent)));
        Assert.Equal(new[] { 1, 2 }, Store.ThemeApplications.Select(x => x.ThemeApplicationOrdre));

        // This delete is expected to fail because Outlook still belongs to this theme; the list
        // keeps both rows.
        On(page, () => Row(page, "Bureautique").QuerySelector(".ico-cross-black")!, e => e.Click());
        WaitFor(page, () => Assert.Contains("Erreur de suppression: Cette thématique contient au moins une application : elle ne peut pas être supprimée.", Notifications));
        On(page, () => Row(page, "Métier").QuerySelector(".ico-cross-black")!, e => e.Click());
        WaitFor(page, () => Assert.Single(page.FindAll("tbody tr")));
        // Only Bureautique remains, so its Uid is the one left in the Store.
        Assert.Equal(bureautique.Id, Store.ThemeApplications.Single().ThemeApplicationUid.ToString());

        // A signed-in user who is not an administrator is sent to the logout page, with nothing drawn.
        Store.FindUtilisateurByMail(AdministrateurMail)!.ProfilUtilisateur = ProfilUtilisateur.ToGenericStringItem(ProfilUtilisateurEnum.Utilisateur);
        // The page is rendered afresh so its start-up check sees the profile just changed in the
        // Store.
        page = RenderPage<ThemeApplicationList>("/configuration/theme-application/list/");
        WaitFor(page, () => Assert.EndsWith("/authentication/logout/", Navigation.Uri));
        Assert.Empty(page.FindAll("table"));
    }

    /// <summary>
    /// The name check runs in three steps: empty, then "bureautique" against the seeded
    /// "Bureautique", which shows the uniqueness test ignores case, and then a new name that is
    /// saved.
    /// </summary>
    [Fact]
    public async Task Theme_edit_requires_a_unique_name_then_saves_and_goes_back_to_the_list()
    {
        await SignInAsync();
        SeedTheme("Bureautique");
        var page = RenderPage<ThemeApplicationEdit>("/configuration/theme-application/edit/");
        WaitFor(page, () => page.Find(".card input"));
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Nom'.", Notifications));

        Type(page, () => page.Find(".card input"), "bureautique");
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: La thématique 'bureautique' existe déjà.", Notifications));

        Type(page, () => page.Find(".card input"), "Métier");
        Click(page, "Valider");
        WaitFor(page, () => Assert.EndsWith("/configuration/theme-application/list/", Navigation.Uri));
        Assert.Contains(Store.ThemeApplications, x => x.ThemeApplicationNom == "Métier" && x.ThemeApplicationValiditeId > 0);
    }

    /// <summary>
    /// Both refusals must happen before any save, so the Store still holds no application at the
    /// end.
    /// </summary>
    [Fact]
    public async Task Application_edit_refuses_no_link_type_and_an_empty_ticked_link()
    {
        await SignInAsync();
        var theme = SeedTheme("Bureautique");
        var page = RenderPage<ApplicationEdit>($"/configuration/application/edit/{theme.ThemeApplicationUid}/", ("ThemeApplicationUid", theme.ThemeApplicationUid));
        WaitFor(page, () => page.Find("input.inputstring"));
        Type(page, () => page.Find("input.inputstring"), "Outlook");
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez sélectionner au moins un type de lien.", Notifications));

        // Ticking the production link without typing its URL makes the empty-URL format error
        // appear.
        On(page, () => page.FindAll(".checkbox").First(x => x.TextContent == "Lien de production"), e => e.Click());
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Le champ 'Lien de production' doit être sous la forme 'http://www.exemple.com/'.", Notifications));
        Assert.Empty(Store.Applications);
    }

    /// <summary>
    /// Fills a new application: visible, test link only, two images and a responsable found by
    /// searching. The saved record and the stored illustration are then read back.
    /// </summary>
    [Fact]
    public async Task Application_edit_saves_links_responsable_and_images_served_under_files()
    {
        await SignInAsync();
        var theme = SeedTheme("Bureautique");
        var page = RenderPage<ApplicationEdit>($"/configuration/application/edit/{theme.ThemeApplicationUid}/", ("ThemeApplicationUid", theme.ThemeApplicationUid));
        WaitFor(page, () => page.Find("input.inputstring"));
        Type(page, () => page.Find("input.inputstring"), "Outlook");
        On(page, () => Field(page, "Visible sur le portail").QuerySelectorAll("a").First(x => x.TextContent == "Oui"), e => e.Click());
        On(page, () => page.FindAll(".checkbox").First(x => x.TextContent == "Lien de recette"), e => e.Click());
        Type(page, () => page.Find("input.txt-website"), "recette-outlook.welbenix.fr");
        var files = page.FindComponents<InputFile>();
        // The two uploads have 4 and 5 bytes, so their lengths tell the logo and the illustration
        // apart later.
        files[0].UploadFiles(InputFileContent.CreateFromBinary(new byte[] { 137, 80, 78, 71 }, "logo.png", contentType: "image/png"));
        files[1].UploadFiles(InputFileContent.CreateFromBinary(new byte[] { 137, 80, 78, 71, 1 }, "fond.png", contentType: "image/png"));
        // Focusing and typing "welb" runs the user search. Its first result is expected to be the
        // administrator, checked against the saved responsable.
        On(page, () => Field(page, "Responsable").QuerySelector("input")!, e => e.Focus());
        On(page, () => Field(page, "Responsable").QuerySelector("input")!, e => e.Input("welb"));
        WaitFor(page, () => Assert.NotNull(Field(page, "Responsable").QuerySelector(".result a")));
        On(page, () => Field(page, "Responsable").QuerySelector(".result a")!, e => e.Click());
        Type(page, () => page.Find("textarea"), "Messagerie de l'entreprise.");
        Click(page, "Valider");
        // After a save, the page goes back to the edit page of the theme it belongs to.
        WaitFor(page, () => Assert.EndsWith($"/configuration/theme-application/edit/{theme.ThemeApplicationUid}", Navigation.Uri));

        var application = Store.Applications.Single();
        // "1" is the Id of the visibility item for "Oui", ProdIs is false because only the test
        // link was ticked, and the test URL has gained its scheme.
        Assert.Equal(("Outlook", "1", false, true, "https://recette-outlook.welbenix.fr"), (application.ApplicationNom, application.ApplicationVisibleIs.Id, application.ApplicationProdIs, application.ApplicationTestIs, application.ApplicationTestUrl));
        Assert.Equal(Store.FindUtilisateurByMail(AdministrateurMail)!.UtilisateurUid.ToString(), application.ApplicationUtilisateurResponsable.Id);
        Assert.Equal(("logo.png", FileStateEnum.ExistingFile), (application.ApplicationLogoFichierUserFileName, application.ApplicationLogoFichierFileState));
        // The client talks to the test server, so the stored path is fetched through the "/files"
        // static-file route.
        var client = Factory.CreateClient();
        // 5 bytes is the length of fond.png, so the illustration slot holds the second upload,
        // served under its stored path.
        Assert.Equal(5, (await client.GetByteArrayAsync(Store.ApplicationFichierPath(application.ApplicationUid, application.ApplicationIllustrationFichierNom, application.ApplicationIllustrationFichierExtension))).Length);
    }

    /// <summary>
    /// The question popup checks its answers for the list-of-values format. The last answer row
    /// can't be removed, an empty answer is refused, and after a removal the row left is still
    /// checked.
    /// </summary>
    [Fact]
    public async Task Question_popup_needs_answers_for_a_list_of_values_and_keeps_the_last_one()
    {
        await SignInAsync();
        var application = SeedApplication("Bureautique", "Outlook");
        // Both route parameters are passed; the application Uid is cast to a nullable Guid to
        // match the page's parameter type.
        var page = RenderPage<ApplicationEdit>($"/configuration/application/edit/{application.ThemeApplication.Id}/{application.ApplicationUid}/",
            ("ThemeApplicationUid", Guid.Parse(application.ThemeApplication.Id)), ("ApplicationUid", (Guid?)application.ApplicationUid));
        // The click sits inside WaitFor because the link only exists once the page has loaded the
        // application.
        WaitFor(page, () => Click(page, "Ajouter une question"));
        WaitFor(page, () => Field(page, "Libellé de la question"));
        Type(page, () => Field(page, "Libellé de la question").QuerySelector("input")!, "Navigateur");
        var format = Field(page, "Format").QuerySelector("input")!;
        // Focusing the format input opens its list of choices, found as ".result a".
        format.Focus();
        On(page, () => Field(page, "Format").QuerySelectorAll(".result a").First(x => x.TextContent == "Liste de valeurs"), e => e.Click());
        // Only one answer row exists at this point, so its remove link must be refused.
        On(page, () => page.FindAll(".inputstring-btn-action a").Single(), e => e.Click());
        WaitFor(page, () => Assert.Contains("Suppression impossible: La question doit contenir au moins une réponse", Notifications));
        // The page's own form has a "Valider" link too, so last picks the popup's, which comes
        // later in the markup.
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Valeur'.", Notifications));
        // The first answer removed, the one left is emptied: it is still checked.
        Type(page, () => page.Find(".inputstring-btn-action input"), "Chrome");
        Click(page, "Ajouter une réponse");
        Type(page, () => page.FindAll(".inputstring-btn-action input")[1], "Edge");
        // Removes "Chrome", the first row, and leaves "Edge", which is then emptied.
        On(page, () => page.FindAll(".inputstring-btn-action a")[0], e => e.Click());
        Type(page, () => page.Find(".inputstring-btn-action input"), "");
        Click(page, "Valider", last: true);
        // Notifications keeps earlier messages, so a count of two proves the second refusal
        // happened.
        WaitFor(page, () => Assert.Equal(2, Notifications.Count(x => x == "Erreur de saisie: Veuillez renseigner le champ 'Valeur'.")));

        Type(page, () => page.Find(".inputstring-btn-action input"), "Edge");
        Click(page, "Ajouter une réponse");
        Type(page, () => page.FindAll(".inputstring-btn-action input")[1], "Firefox");
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Navigateur", page.Find("table").TextContent));
        // The question is saved with its two answers in the order typed.
        var question = Store.QuestionsOf(application.ApplicationUid).Single();
        Assert.Equal("Liste de valeurs", question.FormatQuestion.Text);
        Assert.Equal(new[] { "Edge", "Firefox" }, question.ApplicationQuestionLvEditDtos.Select(x => x.ApplicationQuestionLvNom));
    }

    /// <summary>
    /// Of three seeded applications, "Cachée" is hidden and "Paie" has no test link. In production
    /// mode two tiles show; in test mode only Outlook's recette link remains.
    /// </summary>
    [Fact]
    public async Task Home_shows_the_visible_applications_by_theme_and_switches_to_test_links()
    {
        await SignInAsync();
        SeedApplication("Bureautique", "Outlook");
        SeedApplication("Métier", "Paie", test: false);
        SeedApplication("Métier", "Cachée", visible: false);
        var page = RenderPage<Home>("/home/");
        // Only the two theme names are kept, as other card headers on the home page share this
        // selector.
        WaitFor(page, () => Assert.Equal(new[] { "Bureautique", "Métier" }, page.FindAll(".card-header h1").Select(x => x.TextContent).Where(x => x is "Bureautique" or "Métier")));
        var tiles = page.FindAll("a.application");
        Assert.Equal(new[] { "https://outlook.welbenix.fr/", "https://paie.welbenix.fr/" }, tiles.Select(x => x.GetAttribute("href")));
        // Tile images use absolute URLs built from the request's scheme and host, which is
        // localhost under the test server.
        Assert.Contains($"url('http://localhost/files/applications/", tiles[0].GetAttribute("style"));
        Assert.Contains("Demander l'accès à une application", page.Markup);

        page.Find("#switchcheckbox").Change(true);
        WaitFor(page, () => Assert.Equal(new[] { "https://recette-outlook.welbenix.fr/" }, page.FindAll("a.application").Select(x => x.GetAttribute("href"))));
        // Métier's only visible application has no test link, so its header disappears too.
        Assert.DoesNotContain("Métier", page.FindAll(".card-header h1").Select(x => x.TextContent));
    }

    /// <summary>
    /// The access request popup refuses a missing environment, then each unanswered required
    /// question in turn. Once all are answered, the request is saved and shown as pending.
    /// </summary>
    [Fact]
    public async Task Access_request_checks_each_required_answer_by_format_then_shows_as_pending()
    {
        await SignInAsync();
        var application = SeedApplication("Bureautique", "Outlook", questions: true);
        var page = RenderPage<Home>("/home/");
        WaitFor(page, () => Click(page, "Demander l'accès à une application"));
        var input = Field(page, "Application").QuerySelector("input")!;
        input.Focus();
        WaitFor(page, () => Assert.NotNull(Field(page, "Application").QuerySelector(".result a")));
        On(page, () => Field(page, "Application").QuerySelectorAll(".result a").Single(x => x.TextContent == "Outlook"), e => e.Click());
        // "Informations Outlook" is the comment SeedApplication gives the application, shown once
        // it is chosen.
        WaitFor(page, () => Assert.Contains("Informations Outlook", page.Markup));
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez sélectionner au moins un environnement.", Notifications));

        On(page, () => page.FindAll(".checkbox").First(x => x.TextContent == "Production"), e => e.Click());
        // Each message is expected in question order, so each answer fills only the question the
        // last refusal named.
        var expected = new (string Message, Action Answer)[]
        {
            ("Veuillez renseigner le champ 'Motif'.", () => Type(page, () => Field(page, "Motif").QuerySelector("input")!, "Messagerie")),
            ("Veuillez renseigner le champ 'Précisions'.", () => Type(page, () => Field(page, "Précisions").QuerySelector("textarea")!, "Ligne 1\nLigne 2")),
            ("Veuillez sélectionner une valeur pour le champ 'Navigateur'.", () => On(page, () => Field(page, "Navigateur").QuerySelectorAll("a").Last(), e => e.Click())),
            ("Veuillez sélectionner au moins une valeur pour le champ 'Modules'.", () => On(page, () => Field(page, "Modules").QuerySelectorAll("a").First(), e => e.Click())),
        };
        // Each pass submits, expects the refusal for the first unanswered question, then answers
        // it; the loop fails if the popup checks another order.
        foreach (var (message, answer) in expected)
        {
            Click(page, "Valider", last: true);
            WaitFor(page, () => Assert.Contains("Erreur de saisie: " + message, Notifications));
            answer();
        }
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("La demande d'accès pour", page.Markup));

        var request = Store.UtilisateurApplications.Single();
        Assert.Equal((application.ApplicationUid, EnvironnementApplicationEnum.Production, StatutUtilisateurApplicationEnum.EnAttenteValidationManager),
            (request.ApplicationUid, request.EnvironnementApplicationId, request.StatutUtilisateurApplicationId));
        // The list and multi-choice questions keep an empty text value, as their answers sit in
        // their own fields, checked next.
        Assert.Equal(new[] { "Messagerie", "Ligne 1\nLigne 2", "", "" }, request.UtilisateurApplicationQuestionEditDtos.Select(x => x.UtilisateurApplicationQuestionTexteReponseValeur));
        // The last link of Navigateur is its second value, Firefox, and the first link of Modules
        // is Agenda.
        Assert.Equal("Firefox", request.UtilisateurApplicationQuestionEditDtos[2].UtilisateurApplicationQuestionLvReponse.Text);
        Assert.Equal("Agenda", request.UtilisateurApplicationQuestionEditDtos[3].UtilisateurApplicationQuestionQcmReponses.Single().Text);
        Assert.Contains("Bureautique - Outlook", page.Find(".bg-blue-dark").TextContent);
    }

    /// <summary>
    /// Creates a pending request through the client service, not the page, for the test
    /// environment. It then opens that request from the home page and changes two answers.
    /// </summary>
    [Fact]
    public async Task Own_pending_request_opens_from_home_and_its_answers_can_be_completed()
    {
        await SignInAsync();
        var application = SeedApplication("Bureautique", "Outlook", questions: true);
        var service = Services.GetRequiredService<IUtilisateurApplicationService>();
        // The add form for this application and user arrives with one answer per question, ready
        // to be filled in.
        var addDto = (await service.GetAddDtoAsync(application.ApplicationUid, Store.FindUtilisateurByMail(AdministrateurMail)!.UtilisateurUid))!.Content;
        var answers = addDto.UtilisateurApplicationQuestionEditDtos;
        (addDto.EnvironnementApplicationTestIs, answers[0].UtilisateurApplicationQuestionTexteReponseValeur, answers[1].UtilisateurApplicationQuestionTexteReponseValeur) = (true, "Messagerie", "Agenda partagé");
        (answers[2].UtilisateurApplicationQuestionLvReponse, answers[3].UtilisateurApplicationQuestionQcmReponses) = (answers[2].UtilisateurApplicationQuestionLvs[1], answers[3].UtilisateurApplicationQuestionQcms);
        Assert.True((await service.SaveAddDtoAsync(addDto))!.IsOk);
        var request = Store.UtilisateurApplications.Single();
        var page = RenderPage<Home>("/home/");
        WaitFor(page, () => page.Find(".bg-blue-dark"));
        // The pending request's tile is the parent of the element with this colour class.
        On(page, () => page.Find(".bg-blue-dark").ParentElement!, e => e.Click());
        WaitFor(page, () => Assert.Contains("Informations de la demande", page.Markup));
        // "(Test)" reflects the test environment chosen on the add form.
        Assert.Contains("Outlook (Test)", page.Markup);

        Type(page, () => Field(page, "Motif").QuerySelector("input")!, "");
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Motif'.", Notifications));
        Type(page, () => Field(page, "Motif").QuerySelector("input")!, "Messagerie et agenda");
        On(page, () => Field(page, "Navigateur").QuerySelectorAll("a").First(), e => e.Click());
        Click(page, "Valider", last: true);
        // The popup closes only when the edit was accepted.
        WaitFor(page, () => Assert.DoesNotContain("Informations de la demande", page.Markup));
        // The first Navigateur link is Edge, replacing the Firefox answer saved at first.
        Assert.Equal(("Messagerie et agenda", "Edge"), (request.UtilisateurApplicationQuestionEditDtos[0].UtilisateurApplicationQuestionTexteReponseValeur, request.UtilisateurApplicationQuestionEditDtos[2].UtilisateurApplicationQuestionLvReponse.Text));
    }

    /// <summary>
    /// Looks a theme up by exact name first, so seeding two applications in one theme creates it
    /// only once.
    /// </summary>
    private ThemeApplicationEditDto SeedTheme(string nom)
    {
        var theme = Store.ThemeApplications.Find(x => x.ThemeApplicationNom == nom);
        if (theme != null) return theme;
        theme = new ThemeApplicationEditDto { ThemeApplicationNom = nom, ThemeApplicationValiditeId = Store.NextValiditeId() };
        Store.ThemeApplications.Add(theme);
        // The Store is renumbered after each add, as is done for applications too.
        Store.RenumberApplications();
        return theme;
    }

    /// <summary>A complete application (links, stored images, responsable), with four required questions, one of each format, if asked.</summary>
    private ApplicationEditDto SeedApplication(string themeNom, string nom, bool test = true, bool visible = true, bool questions = false)
    {
        var theme = SeedTheme(themeNom);
        var url = nom.ToLowerInvariant() + ".welbenix.fr/";
        var application = new ApplicationEditDto
        {
            ThemeApplication = new GenericStringItem(theme.ThemeApplicationUid.ToString(), theme.ThemeApplicationNom), ApplicationNom = nom, ApplicationCommentaire = "Informations " + nom,
            ApplicationVisibleIs = new GenericStringItem(visible ? "1" : "0", visible ? "Oui" : "Non"), ApplicationProdIs = true, ApplicationProdUrl = "https://" + url,
            ApplicationTestIs = test, ApplicationTestUrl = test ? "https://recette-" + url : "", ApplicationValiditeId = Store.NextValiditeId(),
            ApplicationLogoFichierNom = "logo", ApplicationLogoFichierExtension = ".png", ApplicationLogoFichierUserFileName = "logo.png", ApplicationLogoFichierFileState = FileStateEnum.ExistingFile,
            ApplicationIllustrationFichierNom = "illustration", ApplicationIllustrationFichierExtension = ".png", ApplicationIllustrationFichierUserFileName = "fond.png", ApplicationIllustrationFichierFileState = FileStateEnum.ExistingFile,
            ApplicationUtilisateurResponsable = Store.FindUtilisateurByMail(AdministrateurMail)!.ToUtilisateurSessionDto().ToGenericStringItem(),
        };
        Store.Applications.Add(application);
        Store.RenumberApplications();
        // Without questions, the application has no questionnaire.
        if (!questions) return application;
        var noms = new[] { "Motif", "Précisions", "Navigateur", "Modules" };
        // Question i gets format i + 1, so the four questions take four formats in a row, each one
        // required.
        for (var i = 0; i < 4; i++)
        {
            var question = new ApplicationQuestionEditDto
            {
                ApplicationUid = application.ApplicationUid, ApplicationQuestionNom = noms[i], FormatQuestion = ((FormatQuestionEnum)(i + 1)).ToGenericStringItem(),
                ApplicationQuestionObligatoireIs = new GenericStringItem("1", "Oui"),
            };
            // Navigateur, the third question, gets two list values, Edge then Firefox, as the
            // tests expect.
            if (i == 2) question.ApplicationQuestionLvEditDtos = new() { new() { ApplicationQuestionLvNom = "Edge" }, new() { ApplicationQuestionLvNom = "Firefox" } };
            // Modules, the fourth question, gets two multi-choice values, Agenda then Contacts.
            if (i == 3) question.ApplicationQuestionQcmEditDtos = new() { new() { ApplicationQuestionQcmNom = "Agenda" }, new() { ApplicationQuestionQcmNom = "Contacts" } };
            Store.ApplicationQuestions.Add(question);
        }
        return application;
    }

    /// <summary>
    /// Takes the first body row whose text contains the given text, as a substring, and throws if
    /// no row has it.
    /// </summary>
    private static IElement Row(IRenderedComponent<IComponent> page, string text) => page.FindAll("tbody tr").First(x => x.TextContent.Contains(text));

    /// <summary>The last form group with this label.</summary>
    private static IElement Field(IRenderedComponent<IComponent> page, string label) =>
        page.FindAll(".form-group").Last(x => x.QuerySelector("label")?.TextContent.Trim().TrimEnd('*') == label);

    /// <summary>
    /// Clicks the first anchor whose trimmed text matches exactly, or the last with last set. It
    /// throws if none matches.
    /// </summary>
    private static void Click(IRenderedComponent<IComponent> page, string text, bool last = false)
    {
        // A local function, so the search runs again inside On after any re-render.
        IEnumerable<IElement> links() => page.FindAll("a").Where(x => x.TextContent.Trim() == text);
        On(page, () => last ? links().Last() : links().First(), e => e.Click());
    }

    /// <summary>Triggers an event on the element found afresh on the renderer's thread, as the page may re-render meanwhile.</summary>
    private static void On(IRenderedComponent<IComponent> page, Func<IElement> find, Action<IElement> trigger) => page.InvokeAsync(() => trigger(find())).Wait();

    /// <summary>
    /// Runs a user's full edit as focus, input, then blur. Each step finds the element again, since
    /// the event before it may re-render the page.
    /// </summary>
    private static void Type(IRenderedComponent<IComponent> page, Func<IElement> find, string value)
    {
        On(page, find, e => e.Focus());
        On(page, find, e => e.Input(value));
        On(page, find, e => e.Blur());
    }
}
