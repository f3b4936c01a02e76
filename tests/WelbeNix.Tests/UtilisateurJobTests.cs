/*
 * End-to-end page tests for user jobs. Each test seeds records straight into Store, signs in as
 * the administrator or as a seeded user, renders Blazor pages with bUnit and drives them by label
 * and link text. It then asserts on the rendered markup, on Store records, on mails captured in
 * Outbox and on JS interop calls. The helpers at the end re-find elements on each step and
 * dispatch events through the renderer. This lets a page re-render between steps without leaving
 * stale elements. SeedApplication looks up the administrator account by AdministrateurMail, so
 * that account must already be in Store when it runs.
 */
using AngleSharp.Dom;
using Bunit;
using ClosedXML.Excel;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using WelbeNix.Api.Data;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Departement;
using WelbeNix.Common.Dto.PfUtilisateur;
using WelbeNix.Common.Dto.Societe;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Utilisateur;
using WelbeNix.Tests.Infrastructure;
using WelbeNix.Web.Components.Shared.CkEditor;
using WelbeNix.Web.Pages.Account;
using WelbeNix.Web.Pages.Configuration.Utilisateur;
using WelbeNix.Web.Pages.Home;
using WelbeNix.Web.Pages.OneTimeSecret;

namespace WelbeNix.Tests;

/// <summary>
/// Jobs on users (list, declare, edit and validate, refuse, mail, access requests), the account, the
/// one-time secret and the home pending counts, through the pages and the stand-in.
/// </summary>
public class UtilisateurJobTests : StandInTestContext
{
    /// <summary>
    /// Every seeded user gets this password through Store.SetPassword, so sign-ins as seeded users
    /// pass it, and A19 types it as the correct old password.
    /// </summary>
    private const string Password = "Welb#2026!";

    [Fact]
    public async Task A44_list_filters_by_status_and_societe_exports_and_shows_a_manager_only_his_team()
    {
        // The two sociétés give the SOC2 filter something to exclude. The manager has one active
        // report in SOC1 and one inactive report in SOC2.
        var (alpha, beta) = SeedReference();
        var paul = SeedUtilisateur("Martin", "Paul", ProfilUtilisateurEnum.Manager, societe: alpha);
        SeedUtilisateur("Durand", "Julie", manager: paul, societe: alpha);
        SeedUtilisateur("Bernard", "Luc", statut: StatutUtilisateurEnum.Inactif, manager: paul, societe: beta);
        SeedUtilisateur("Petit", "Anne", societe: beta);
        await SignInAsync();
        var page = RenderPage<UtilisateurList>("/configuration/utilisateur/list/");
        // The default list holds only the active users, including the administrator, in name
        // order; the inactive seeded user is missing until the status filter changes.
        WaitFor(page, () => Assert.Equal(["ADMIN", "DURAND", "MARTIN", "PETIT"], Names(page)));

        // The filtered result keeps the active SOC2 user beside the inactive one, so clicking
        // "Inactif" adds to the status selection rather than replacing it.
        On(page, () => Field(page, "Statut").QuerySelectorAll("a").Single(x => x.TextContent == "Inactif"), e => e.Click());
        Choose(page, "Société", "SOC2");
        Click(page, "Afficher les résultats");
        WaitFor(page, () => Assert.Equal(["BERNARD", "PETIT"], Names(page)));

        Click(page, "Exporter vers Excel");
        Click(page, "Export complet vers Excel");
        // Both exports end in a utils.downloadFile interop call, so the test waits until two calls
        // have been recorded before reading the files.
        WaitFor(page, () => Assert.Equal(2, JSInterop.Invocations.Count(i => i.Identifier == "utils.downloadFile")));
        using var client = Factory.CreateClient();
        var files = JSInterop.Invocations.Where(i => i.Identifier == "utils.downloadFile").Select(i => ((string)i.Arguments[0]!)["http://localhost".Length..]).ToList();
        using var export = new XLWorkbook(await client.GetStreamAsync(files[0]));
        // The plain export has a header row, with the noms in column 2; CellsUsed yields the
        // header first, then one cell per listed user.
        Assert.Equal(["Nom", "BERNARD", "PETIT"], export.Worksheet(1).Column(2).CellsUsed().Select(c => c.GetString()));
        using var complet = new XLWorkbook(await client.GetStreamAsync(files[1]));
        // The full export puts the matricule in column 1; SeedUtilisateur builds it from the first
        // three letters of the nom, upper-cased.
        Assert.Equal(["Matricule", "BER", "PET"], complet.Worksheet(1).Column(1).CellsUsed().Select(c => c.GetString()));

        // Signed in as the manager, the list shows only his active report: the other report also
        // names him as manager but is inactive, so the default status filter hides it.
        await SignInAsync(paul.UtilisateurMail, Password);
        page = RenderPage<UtilisateurList>("/configuration/utilisateur/list/");
        WaitFor(page, () => Assert.Equal(["DURAND"], Names(page)));
    }

    [Fact]
    public async Task A45_admin_declares_a_user_with_a_request_after_the_mail_and_date_rules_and_he_gets_the_password_link()
    {
        // SeedReference fills the société, agence, PF and département lists. SeedApplication
        // provides the one application that the Production checkbox later turns into a request.
        var (alpha, _) = SeedReference();
        var outlook = SeedApplication();
        await SignInAsync();
        var page = RenderPage<UtilisateurAdd>("/configuration/utilisateur/add/");
        WaitFor(page, () => Field(page, "Nom"));
        // Picking "Administrateur" disables the manager autocomplete; switching back to
        // "Utilisateur" refills it with the signed-in administrator.
        On(page, () => Field(page, "Profil").QuerySelectorAll("a").Single(x => x.TextContent == "Administrateur"), e => e.Click());
        WaitFor(page, () => Assert.NotNull(Field(page, "Manager associé").QuerySelector(".autocomplete.disabled")));
        On(page, () => Field(page, "Profil").QuerySelectorAll("a").Single(x => x.TextContent == "Utilisateur"), e => e.Click());
        WaitFor(page, () => Assert.Equal("ADMIN Welbenix", Field(page, "Manager associé").QuerySelector("input")!.GetAttribute("value")));

        Type(page, () => Field(page, "Nom").QuerySelector("input")!, "DURAND");
        Type(page, () => Field(page, "Prénom").QuerySelector("input")!, "Julie");
        // An address without '@' so the first submit fails on the e-mail rule before anything is
        // saved.
        Type(page, () => Field(page, "E-mail").QuerySelector("input")!, "julie.durand-welbenix.fr");
        Choose(page, "Société", "SOC1");
        Choose(page, "Agence", "AG1");
        Choose(page, "PF", "PF1");
        Choose(page, "Département", "Informatique");
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Le champ 'E-mail' doit être sous la forme 'abc@exemple.com'.", Notifications));

        Type(page, () => Field(page, "E-mail").QuerySelector("input")!, "julie.durand@welbenix.fr");
        // Ticking "Date de sortie" and pushing the entry date 30 days ahead makes the page report
        // the exit date as earlier than the entry date.
        On(page, () => page.FindAll(".checkbox").First(x => x.TextContent == "Date de sortie"), e => e.Click());
        Type(page, () => Field(page, "Date d'entrée").QuerySelector("input")!, DateTime.Today.AddDays(30).ToString("dd/MM/yyyy"));
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Erreur de saisie: \"Date de sortie\" est inférieur à \"Date d'entrée\".", Notifications));

        // The exit date is unticked again and Production is ticked, so the third submit passes and
        // creates one request for the seeded application.
        On(page, () => page.FindAll(".checkbox").First(x => x.TextContent == "Date de sortie"), e => e.Click());
        On(page, () => page.FindAll(".checkbox").First(x => x.TextContent == "Production"), e => e.Click());
        Click(page, "Valider");
        WaitFor(page, () => Assert.EndsWith("/configuration/utilisateur/list/", Navigation.Uri));

        var julie = Store.FindUtilisateurByMail("julie.durand@welbenix.fr")!;
        // A user declared by the administrator is saved as Actif straight away, with the
        // administrator as manager and today as creation date.
        Assert.Equal((StatutUtilisateurEnum.Actif, "SOC1 - Société Alpha", alpha.SocieteUid.ToString(), "ADMIN Welbenix", DateTime.Today),
            (julie.StatutUtilisateurId, julie.Societe.Text, julie.Societe.Id, julie.UtilisateurUtilisateurManager.Text, julie.UtilisateurCreationDate.Date));
        // The request starts in EnAttenteValidationManager even though an administrator declared
        // the user.
        var request = Assert.Single(Store.UtilisateurApplications);
        Assert.Equal((julie.UtilisateurUid, outlook.ApplicationUid, EnvironnementApplicationEnum.Production, StatutUtilisateurApplicationEnum.EnAttenteValidationManager),
            (request.UtilisateurUid, request.ApplicationUid, request.EnvironnementApplicationId, request.StatutUtilisateurApplicationId));
        // The new user gets exactly one mail, whose body carries the set-password link built from
        // his token.
        Assert.Contains($"/authentication/setpassword/{julie.UtilisateurSetPasswordToken}/", Assert.Single(Outbox.Mails, m => m.To == julie.UtilisateurMail).HtmlBody);
    }

    [Fact]
    public async Task A46_a_manager_declaration_waits_on_the_admin_home_banner_until_the_admin_validates_it()
    {
        // No société is passed, so the manager has an empty Société item; the form still offers
        // SOC1 from SeedReference.
        SeedReference();
        var paul = SeedUtilisateur("Martin", "Paul", ProfilUtilisateurEnum.Manager);
        await SignInAsync(paul.UtilisateurMail, Password);
        var page = RenderPage<UtilisateurAdd>("/configuration/utilisateur/add/");
        WaitFor(page, () => Assert.Equal("MARTIN Paul", Field(page, "Manager associé").QuerySelector("input")!.GetAttribute("value")));
        // A manager is not offered the administrator profile, and the manager field is filled with
        // himself.
        Assert.DoesNotContain("Administrateur", Field(page, "Profil").TextContent);
        Type(page, () => Field(page, "Nom").QuerySelector("input")!, "BERNARD");
        Type(page, () => Field(page, "Prénom").QuerySelector("input")!, "Luc");
        Type(page, () => Field(page, "E-mail").QuerySelector("input")!, "luc.bernard@welbenix.fr");
        Choose(page, "Société", "SOC1");
        Choose(page, "Agence", "AG1");
        Choose(page, "PF", "PF1");
        Choose(page, "Département", "Informatique");
        Click(page, "Valider");
        WaitFor(page, () => Assert.EndsWith("/configuration/utilisateur/list/", Navigation.Uri));
        var luc = Store.FindUtilisateurByMail("luc.bernard@welbenix.fr")!;
        // A manager's declaration is stored as AValider, with the manager's uid as manager id. No
        // mail goes out until an administrator validates it.
        Assert.Equal((StatutUtilisateurEnum.AValider, paul.UtilisateurUid.ToString()), (luc.StatutUtilisateurId, luc.UtilisateurUtilisateurManager.Id));
        Assert.Empty(Outbox.Mails);

        await SignInAsync();
        var home = RenderPage<Home>("/home/");
        // The administrator's home shows the pending declaration count. Its blue banner links to
        // the list filtered on "avalider".
        WaitFor(home, () => Assert.Contains("1 collaborateur a été déclaré", home.Markup));
        Assert.Equal("/configuration/utilisateur/list/avalider", Banner(home, "bg-blue-light"));
        // The route parameter is passed explicitly beside the URL, because RenderPage receives the
        // component parameters separately.
        var list = RenderPage<UtilisateurList>("/configuration/utilisateur/list/avalider", ("Filter", "avalider"));
        WaitFor(list, () => Assert.Equal(["BERNARD"], Names(list)));

        var edit = RenderPage<UtilisateurEdit>($"/configuration/utilisateur/edit/{luc.UtilisateurUid}", ("UtilisateurUid", luc.UtilisateurUid));
        WaitFor(edit, () => Assert.Contains("Validation déclaration d'un utilisateur - BERNARD Luc", edit.Markup));
        // Validating turns the user Actif, and only then does the single set-password mail leave.
        Click(edit, "Valider la déclaration");
        WaitFor(edit, () => Assert.EndsWith("/configuration/utilisateur/list/", Navigation.Uri));
        Assert.Equal(StatutUtilisateurEnum.Actif, luc.StatutUtilisateurId);
        Assert.Contains($"/authentication/setpassword/{luc.UtilisateurSetPasswordToken}/", Assert.Single(Outbox.Mails).HtmlBody);
    }

    [Fact]
    public async Task A47_refusing_a_declaration_needs_a_reason_then_keeps_the_user_inactive_or_deletes_him()
    {
        var kept = SeedUtilisateur("Petit", "Anne", statut: StatutUtilisateurEnum.AValider);
        var deleted = SeedUtilisateur("Roux", "Marc", statut: StatutUtilisateurEnum.AValider);
        // Only the kept user gets a pending request, so the refusal can be checked against a
        // request as well.
        SeedRequest(kept, SeedApplication(), StatutUtilisateurApplicationEnum.EnAttenteValidationManager);
        await SignInAsync();
        foreach (var (utilisateur, keep) in new[] { (kept, true), (deleted, false) })
        {
            var page = RenderPage<UtilisateurEdit>($"/configuration/utilisateur/edit/{utilisateur.UtilisateurUid}", ("UtilisateurUid", utilisateur.UtilisateurUid));
            // WaitFor retries the click until the button has rendered after the page's data load.
            WaitFor(page, () => Click(page, "Refuser la déclaration"));
            WaitFor(page, () => page.Find(".popup"));
            Click(page, "Valider le refus");
            WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Motif du refus'.", Notifications));
            Type(page, () => page.Find(".popup textarea"), "Doublon");
            // The popup checkbox keeps the refused user as Inactif; left unticked, the refusal
            // deletes the user.
            if (keep) On(page, () => page.Find(".popup .checkbox"), e => e.Click());
            Click(page, "Valider le refus");
            WaitFor(page, () => Assert.EndsWith("/configuration/utilisateur/list/", Navigation.Uri));
            // Leaving the list URL between loop rounds stops the next EndsWith check from passing
            // on the previous round's navigation.
            Navigation.NavigateTo("/");
        }
        Assert.Equal((StatutUtilisateurEnum.Inactif, "Doublon"), (kept.StatutUtilisateurId, kept.UtilisateurCommentaireRefus));
        // Refusing the kept user's declaration also refuses his pending request and copies the
        // reason onto it as the decision comment.
        Assert.Equal((StatutUtilisateurApplicationEnum.Refuse, "Doublon"), (Store.UtilisateurApplications[0].StatutUtilisateurApplicationId, Store.UtilisateurApplications[0].UtilisateurApplicationDecisionCommentaire));
        Assert.DoesNotContain(deleted, Store.Utilisateurs);
    }

    [Fact]
    public async Task A48_A20_A21_admin_mails_a_secret_that_the_user_reads_once()
    {
        var paul = SeedUtilisateur("Martin", "Paul", ProfilUtilisateurEnum.Manager);
        var julie = SeedUtilisateur("Durand", "Julie", manager: paul);
        await SignInAsync();
        var page = RenderPage<UtilisateurEdit>($"/configuration/utilisateur/edit/{julie.UtilisateurUid}", ("UtilisateurUid", julie.UtilisateurUid));
        WaitFor(page, () => Assert.Contains("Modification d'un utilisateur - DURAND Julie", page.Markup));
        Click(page, "Envoyer un mail à l'utilisateur");
        WaitFor(page, () => page.Find(".popup"));
        // Adding a recipient opens an autocomplete input. Typing a prefix of the manager's nom and
        // picking the first suggestion puts the manager in copy, as the Cc assertion shows.
        Click(page, "Ajouter un destinataire");
        Type(page, () => page.Find(".popup .inputstring-btn-action input"), "mart");
        WaitFor(page, () => On(page, () => page.Find(".popup .inputstring-btn-action .items a"), e => e.Click()));
        Type(page, () => Field(page, "Objet").QuerySelector("input")!, "Vos accès");
        // The editor content is set through the component instance, not through the rendered
        // markup.
        var editor = page.FindComponent<CkEditor>();
        await editor.InvokeAsync(() => editor.Instance.EditorDataChangedAsync("<p>Bonjour Julie</p>"));
        // Answering "Oui" adds the Secret field, which the next submit requires. last: true picks
        // the popup's Valider, which renders after the page's own.
        On(page, () => Field(page, "Transmettre un secret ?").QuerySelectorAll("a").Single(x => x.TextContent == "Oui"), e => e.Click());
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Secret'.", Notifications));
        Type(page, () => Field(page, "Secret").QuerySelector("textarea")!, "Code wifi : W3lb");
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Empty(page.FindAll(".popup")));

        var mail = Assert.Single(Outbox.Mails);
        // Sending the mail stores exactly one one-time secret, and the mail links to its warning
        // page rather than carrying the secret text.
        var secret = Assert.Single(Store.OneTimeSecrets);
        Assert.Equal((julie.UtilisateurMail, paul.UtilisateurMail, "Vos accès"), (mail.To, mail.Cc, mail.Subject));
        Assert.Contains($"/secret/avertissement/{secret.OneTimeSecretUid}", mail.HtmlBody);

        // The recipient signs in, opens the warning page, follows its link to the view page and
        // reads the secret text there.
        await SignInAsync(julie.UtilisateurMail, Password);
        var warning = RenderPage<OneTimeSecretWaring>($"/secret/avertissement/{secret.OneTimeSecretUid}", ("OneTimeSecretUid", secret.OneTimeSecretUid));
        WaitFor(warning, () => Assert.Equal($"/secret/view/{secret.OneTimeSecretUid}", warning.Find("a.btn").GetAttribute("href")));
        var view = RenderPage<OneTimeSecretView>($"/secret/view/{secret.OneTimeSecretUid}", ("OneTimeSecretUid", secret.OneTimeSecretUid));
        WaitFor(view, () => Assert.Equal("Code wifi : W3lb", view.Find(".txt-multiline").TextContent));
        // After one viewing the warning page reports the secret as unavailable and no longer
        // offers the "Afficher le secret" link.
        warning = RenderPage<OneTimeSecretWaring>($"/secret/avertissement/{secret.OneTimeSecretUid}", ("OneTimeSecretUid", secret.OneTimeSecretUid));
        WaitFor(warning, () => Assert.Contains("Erreur: Le secret que vous essayez de consulter n'est plus disponible.", Notifications));
        Assert.DoesNotContain("Afficher le secret", warning.Markup);
    }

    [Fact]
    public async Task A49_manager_validates_from_his_home_banner_then_admin_activates_with_the_mail_and_cancels()
    {
        var paul = SeedUtilisateur("Martin", "Paul", ProfilUtilisateurEnum.Manager);
        var julie = SeedUtilisateur("Durand", "Julie", manager: paul);
        // The request starts at manager validation, which the manager's home counts in its orange
        // banner.
        var request = SeedRequest(julie, SeedApplication(), StatutUtilisateurApplicationEnum.EnAttenteValidationManager);
        await SignInAsync(paul.UtilisateurMail, Password);
        var home = RenderPage<Home>("/home/");
        WaitFor(home, () => Assert.Contains("1 collaborateur souhaite accéder", home.Markup));
        var link = Banner(home, "bg-orange-light")!;
        Assert.Equal("/configuration/utilisateur/list/enattentevalidationmanager", link);
        // The list filter is the last path segment of the banner link, passed as the Filter
        // parameter.
        var list = RenderPage<UtilisateurList>(link, ("Filter", link.Split('/').Last()));
        WaitFor(list, () => Assert.Equal(["DURAND"], Names(list)));

        var page = RenderPage<UtilisateurEdit>($"/configuration/utilisateur/edit/{julie.UtilisateurUid}", ("UtilisateurUid", julie.UtilisateurUid));
        WaitFor(page, () => Click(page, "Valider la demande"));
        // Validating moves the request to EnAttenteActivation with a validation date, and the
        // refuse action disappears from the table.
        WaitFor(page, () => Assert.Contains("En attente d'activation", page.Find("table").TextContent));
        Assert.DoesNotContain("Refuser la demande", page.Find("table").TextContent);
        Assert.Equal(StatutUtilisateurApplicationEnum.EnAttenteActivation, request.StatutUtilisateurApplicationId);
        Assert.NotNull(request.UtilisateurApplicationValidationDate);

        await SignInAsync();
        home = RenderPage<Home>("/home/");
        // For the administrator the same orange banner now points at the requests awaiting
        // activation.
        WaitFor(home, () => Assert.Equal("/configuration/utilisateur/list/enattenteactivation", Banner(home, "bg-orange-light")));
        list = RenderPage<UtilisateurList>("/configuration/utilisateur/list/enattenteactivation", ("Filter", "enattenteactivation"));
        WaitFor(list, () => Assert.Equal(["DURAND"], Names(list)));
        page = RenderPage<UtilisateurEdit>($"/configuration/utilisateur/edit/{julie.UtilisateurUid}", ("UtilisateurUid", julie.UtilisateurUid));
        WaitFor(page, () => Click(page, "Activer l'application"));
        WaitFor(page, () => page.Find(".popup"));
        Click(page, "Valider", last: true);
        // The activation popup needs an identifier before it accepts the submit.
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Identifiant'.", Notifications));
        Type(page, () => page.Find(".popup .inputstring-btn-action input"), "jdurand");
        Type(page, () => Field(page, "Mot de passe").QuerySelector("input")!, "Outl00k!");
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Application activée", page.Find("table").TextContent));
        // Activation marks the request Realise with an activation date. Because the seeded
        // application has the mail and identifier flags set, it sends one mail with the
        // application's subject.
        Assert.Equal(StatutUtilisateurApplicationEnum.Realise, request.StatutUtilisateurApplicationId);
        Assert.NotNull(request.UtilisateurApplicationActivationDate);
        var mail = Assert.Single(Outbox.Mails);
        Assert.Equal((julie.UtilisateurMail, "Accès Outlook activé"), (mail.To, mail.Subject));
        // The identifier and password are stored as a one-time secret, on two lines separated by
        // "\n", rather than in the mail.
        Assert.Equal("Identifiant : jdurand\nMot de passe : Outl00k!", Assert.Single(Store.OneTimeSecrets).OneTimeSecretContent);

        // Cancelling sets the request to Annule with a cancellation date and offers activation
        // again.
        Click(page, "Annuler l'activation");
        WaitFor(page, () => Assert.Contains("Activer l'application", page.Find("table").TextContent));
        Assert.Equal(StatutUtilisateurApplicationEnum.Annule, request.StatutUtilisateurApplicationId);
        Assert.NotNull(request.UtilisateurApplicationAnnulationDate);
    }

    [Fact]
    public async Task A49_refusing_a_request_needs_a_reason_and_shows_it_with_the_request()
    {
        var paul = SeedUtilisateur("Martin", "Paul", ProfilUtilisateurEnum.Manager);
        var julie = SeedUtilisateur("Durand", "Julie", manager: paul);
        var request = SeedRequest(julie, SeedApplication(), StatutUtilisateurApplicationEnum.EnAttenteValidationManager);
        await SignInAsync(paul.UtilisateurMail, Password);
        var page = RenderPage<UtilisateurEdit>($"/configuration/utilisateur/edit/{julie.UtilisateurUid}", ("UtilisateurUid", julie.UtilisateurUid));
        WaitFor(page, () => Click(page, "Refuser la demande"));
        WaitFor(page, () => page.Find(".popup"));
        // Submitting the refusal popup without a reason is rejected with the "Motif du refus"
        // error.
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Erreur de saisie: Veuillez renseigner le champ 'Motif du refus'.", Notifications));
        Type(page, () => page.Find(".popup textarea"), "Licence indisponible");
        Click(page, "Valider", last: true);
        WaitFor(page, () => Assert.Contains("Demande refusée", page.Find("table").TextContent));
        // The refusal stores the reason as the decision comment and sets a refusal date.
        Assert.Equal((StatutUtilisateurApplicationEnum.Refuse, "Licence indisponible"), (request.StatutUtilisateurApplicationId, request.UtilisateurApplicationDecisionCommentaire));
        Assert.NotNull(request.UtilisateurApplicationRefusDate);

        // The info icon beside the refused request opens a popup showing the stored reason.
        On(page, () => page.Find("a.ico-utilisateur-application-info"), e => e.Click());
        WaitFor(page, () => Assert.Contains("Licence indisponible", page.Find(".popup").TextContent));
    }

    [Fact]
    public async Task A19_account_page_changes_the_password_only_with_the_right_old_one()
    {
        // The seeded user belongs to the first société, so the account page can be checked to show
        // its code and name.
        var julie = SeedUtilisateur("Durand", "Julie", societe: SeedReference().Alpha);
        await SignInAsync(julie.UtilisateurMail, Password);
        var page = RenderPage<AccountEdit>($"/compte/edit/{julie.UtilisateurUid}", ("UtilisateurUid", julie.UtilisateurUid));
        WaitFor(page, () => Assert.Contains("SOC1 - Société Alpha", page.Markup));
        // The account form has three password inputs, in order: old, new and confirmation. They
        // are re-queried each time because a re-render replaces the elements.
        var inputs = () => page.FindAll("input[type=password]");
        Type(page, () => inputs()[0], "Mauvais#1");
        Type(page, () => inputs()[1], "Julie#2027!");
        Type(page, () => inputs()[2], "Julie#2027!");
        Click(page, "Valider");
        // A wrong old password is rejected even when the new password and its confirmation match.
        WaitFor(page, () => Assert.Contains("Erreur: L'ancien mot de passe est incorrect.", Notifications));
        Type(page, () => inputs()[0], Password);
        Click(page, "Valider");
        WaitFor(page, () => Assert.Contains("Modification de compte: Votre compte à bien été enregistré.", Notifications));
        // The change reaches Store: the new password now checks against the user.
        Assert.True(Store.CheckPassword(julie, "Julie#2027!"));
    }

    /// <summary>Two sociétés (the first with an agence), a PF and a département.</summary>
    private (SocieteEditDto Alpha, SocieteEditDto Beta) SeedReference()
    {
        // Each record takes its own validity id from Store.NextValiditeId.
        var alpha = new SocieteEditDto { SocieteCode = "SOC1", SocieteNom = "Société Alpha", SocieteValiditeId = Store.NextValiditeId() };
        var beta = new SocieteEditDto { SocieteCode = "SOC2", SocieteNom = "Bêta Industries", SocieteValiditeId = Store.NextValiditeId() };
        Store.Societes.AddRange([alpha, beta]);
        // The agence belongs to the first société through its uid string and its ToString text.
        // Elsewhere the tests assert that text as "code - nom".
        Store.SocieteAgences.Add(new SocieteAgenceEditDto { Societe = new GenericStringItem(alpha.SocieteUid.ToString(), alpha.ToString()), SocieteAgenceCode = "AG1", SocieteAgenceNom = "Agence Paris" });
        Store.PfUtilisateurs.Add(new PfUtilisateurEditDto { PfUtilisateurCode = "PF1", PfUtilisateurNom = "Plateforme Nord" });
        Store.Departements.Add(new DepartementEditDto { DepartementNom = "Informatique" });
        return (alpha, beta);
    }

    /// <summary>
    /// Seeds a user with the shared password. It throws ArgumentOutOfRangeException when the nom is
    /// shorter than three letters, because the matricule slices nom[..3].
    /// </summary>
    private Utilisateur SeedUtilisateur(string nom, string prenom, ProfilUtilisateurEnum profil = ProfilUtilisateurEnum.Utilisateur, StatutUtilisateurEnum statut = StatutUtilisateurEnum.Actif,
        Utilisateur? manager = null, SocieteEditDto? societe = null)
    {
        var utilisateur = new Utilisateur
        {
            UtilisateurUid = Guid.NewGuid(), ProfilUtilisateur = ProfilUtilisateur.ToGenericStringItem(profil), StatutUtilisateurId = statut,
            UtilisateurMatriculeCode = nom[..3].ToUpperInvariant(), UtilisateurNom = nom.ToUpperInvariant(), UtilisateurPrenom = prenom, UtilisateurFonction = "", UtilisateurTel = "",
            UtilisateurMail = $"{prenom}.{nom}@welbenix.fr".ToLowerInvariant(), UtilisateurDebutDate = DateTime.Today, UtilisateurSetPasswordIs = true, UtilisateurValiditeId = Store.NextValiditeId(),
            Societe = societe == null ? new GenericStringItem() : new GenericStringItem(societe.SocieteUid.ToString(), societe.ToString()),
            SocieteAgence = new GenericStringItem(), PfUtilisateur = new GenericStringItem(), Departement = new GenericStringItem(),
            UtilisateurUtilisateurManager = manager?.ToUtilisateurSessionDto().ToGenericStringItem() ?? new GenericStringItem(),
        };
        // The password is set before the user is added to Store.
        Store.SetPassword(utilisateur, Password);
        Store.Utilisateurs.Add(utilisateur);
        return utilisateur;
    }

    /// <summary>Outlook (production and test), the admin as responsable, with an activation mail sending identifiers.</summary>
    private ApplicationEditDto SeedApplication()
    {
        // The theme is added to Store with the application, so the application's theme reference
        // resolves.
        var theme = new ThemeApplicationEditDto { ThemeApplicationNom = "Bureautique", ThemeApplicationValiditeId = Store.NextValiditeId() };
        // The Oui flags for the activation mail and its identifiers make activation send the mail
        // and store a one-time secret, as A49 asserts.
        var application = new ApplicationEditDto
        {
            ThemeApplication = new GenericStringItem(theme.ThemeApplicationUid.ToString(), theme.ThemeApplicationNom), ApplicationNom = "Outlook", ApplicationVisibleIs = new GenericStringItem("1", "Oui"),
            ApplicationProdIs = true, ApplicationProdUrl = "https://outlook.welbenix.fr/", ApplicationTestIs = true, ApplicationTestUrl = "https://recette-outlook.welbenix.fr/",
            ApplicationUtilisateurResponsable = Store.FindUtilisateurByMail(AdministrateurMail)!.ToUtilisateurSessionDto().ToGenericStringItem(), ApplicationValiditeId = Store.NextValiditeId(),
            ApplicationActivationSendMailIs = new GenericStringItem("1", "Oui"), ApplicationActivationSendMailObjet = "Accès Outlook activé",
            ApplicationActivationSendMailMessage = "<p>Votre accès est activé.</p>", ApplicationActivationSendMailIdentifiantIs = new GenericStringItem("1", "Oui"),
        };
        Store.ThemeApplications.Add(theme);
        Store.Applications.Add(application);
        return application;
    }

    /// <summary>
    /// Seeds one production request with partial validation in the given status, linking the user
    /// and the application by uid.
    /// </summary>
    private UtilisateurApplication SeedRequest(Utilisateur utilisateur, ApplicationEditDto application, StatutUtilisateurApplicationEnum statut)
    {
        var request = new UtilisateurApplication
        {
            UtilisateurApplicationValiditeId = Store.NextValiditeId(), UtilisateurUid = utilisateur.UtilisateurUid, ApplicationUid = application.ApplicationUid,
            EnvironnementApplicationId = EnvironnementApplicationEnum.Production, ValidationApplicationId = ValidationApplicationEnum.Partielle, StatutUtilisateurApplicationId = statut,
        };
        Store.UtilisateurApplications.Add(request);
        return request;
    }

    /// <summary>Names (second column) of the listed users.</summary>
    private static List<string> Names(IRenderedComponent<IComponent> page) => page.FindAll("table.table-listing tbody tr td:nth-child(2)").Select(x => x.TextContent.Trim()).ToList();

    /// <summary>Link of the home banner of this colour.</summary>
    private static string? Banner(IRenderedComponent<IComponent> home, string colour) => home.FindAll("a").First(a => a.QuerySelector("." + colour) != null).GetAttribute("href");

    /// <summary>The last form group with this label.</summary>
    private static IElement Field(IRenderedComponent<IComponent> page, string label) =>
        page.FindAll(".form-group").Last(x => x.QuerySelector("label")?.TextContent.Trim().TrimEnd('*') == label);

    /// <summary>Opens the drop-down list of the field and picks the item starting with the text.</summary>
    private static void Choose(IRenderedComponent<IComponent> page, string label, string text)
    {
        // Focusing the input opens the drop-down list.
        On(page, () => Field(page, label).QuerySelector("input")!, e => e.Focus());
        // The click is retried until the items have rendered. The first item whose text starts
        // with the given text is picked.
        WaitFor(page, () => On(page, () => Field(page, label).QuerySelectorAll(".items a").First(x => x.TextContent.StartsWith(text)), e => e.Click()));
    }

    /// <summary>
    /// Matches links and div buttons by their exact trimmed text. With last, the latest match is
    /// taken, which is a popup's button when page and popup share a label.
    /// </summary>
    private static void Click(IRenderedComponent<IComponent> page, string text, bool last = false)
    {
        // A local function so each retry re-queries the live markup.
        IEnumerable<IElement> links() => page.FindAll("a, div.btn").Where(x => x.TextContent.Trim() == text);
        On(page, () => last ? links().Last() : links().First(), e => e.Click());
    }

    /// <summary>Triggers an event on the element found afresh on the renderer's thread, as the page may re-render meanwhile.</summary>
    private static void On(IRenderedComponent<IComponent> page, Func<IElement> find, Action<IElement> trigger) => page.InvokeAsync(() => trigger(find())).GetAwaiter().GetResult();

    /// <summary>
    /// Each step finds the element again, because focus or input may re-render the field and
    /// replace it.
    /// </summary>
    private static void Type(IRenderedComponent<IComponent> page, Func<IElement> find, string value)
    {
        On(page, find, e => e.Focus());
        On(page, find, e => e.Input(value));
        On(page, find, e => e.Blur());
    }
}
