/*
 * Covers sign-in, session restore, lost and set password, logout, the 404 page and token renewal
 * by rendering the authentication pages against the in-process server. Outcomes are checked on
 * several sides: Store's records, the Outbox mails, the browser storage kept in LocalStorage and
 * the navigation URI. Token handling is exercised through the client's HTTP service. The test
 * edits the stored handler vars in LocalStorage or the user's expiry in Store, then checks how the
 * next call behaves.
 */
using Bunit;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using System.Text.RegularExpressions;
using WelbeNix.Api.Data;
using WelbeNix.Common.Enums.Utilisateur;
using WelbeNix.Tests.Infrastructure;
using WelbeNix.Web;
using WelbeNix.Web.Pages.Authentication;
using WelbeNix.Web.Pages.Home;

namespace WelbeNix.Tests;

/// <summary>
/// Jobs on sign-in, session, password pages, logout and 404, through the pages and the stand-in.
/// </summary>
public class AuthenticationJobTests : StandInTestContext
{
    /// <summary>
    /// Resolved from the test services so AuthenticationHttpMessageHandlerVars can read the
    /// client's stored session vars through JavaScript.
    /// </summary>
    private IJSRuntime JsRuntime => Services.GetRequiredService<IJSRuntime>();

    [Fact]
    public void SignIn_refuses_a_wrong_password_then_signs_in_and_goes_home()
    {
        var page = RenderPage<AuthenticationSignIn>("/");
        TypeIn(page.Find("input[placeholder='E-mail']"), AdministrateurMail);
        TypeIn(page.Find("input[placeholder='Mot de passe']"), "mauvais");
        page.Find("a.btn").Click();
        WaitFor(page, () => Assert.Contains("Erreur: E-mail ou mot de passe incorrect.", Notifications));
        Assert.Empty(LocalStorage.Items);

        TypeIn(page.Find("input[placeholder='Mot de passe']"), AdministrateurPassword);
        page.Find("a.btn").Click();
        WaitFor(page, () => Assert.EndsWith("/home/", Navigation.Uri));
        Assert.Contains(Store.UtilisateurConnexions, c => c.UtilisateurUid == Store.FindUtilisateurByMail(AdministrateurMail)!.UtilisateurUid);
        // The test method is synchronous, so the async read is awaited through Result.
        var vars = AuthenticationHttpMessageHandlerVars.GetVarsAsync(JsRuntime).Result;
        Assert.Equal(Store.FindUtilisateurByMail(AdministrateurMail)!.UtilisateurWebTokenUid.ToString(), vars.UtilisateurTokenUid);
    }

    [Fact]
    public void SignIn_page_refuses_an_empty_email_without_calling_the_server()
    {
        var page = RenderPage<AuthenticationSignIn>("/");
        page.Find("a.btn").Click();
        Assert.Contains(Notifications, n => n.Contains("E-mail"));
        // Enter, pressed twice in a field, checks the form each time.
        for (var i = 0; i < 2; i++) { page.Find("input[placeholder='Mot de passe']").KeyDown("Enter"); page.Find("input[placeholder='Mot de passe']").KeyUp("Enter"); }
        // One refusal from the click plus one for each of the two Enter presses gives 3
        // notifications mentioning the e-mail.
        Assert.Equal(3, Notifications.Count(n => n.Contains("E-mail")));
        Assert.Empty(Store.UtilisateurConnexions);
    }

    [Fact]
    public async Task A_signed_in_page_restores_the_session_from_the_stored_token_or_logs_out()
    {
        var page = RenderPage<Home>("/home/");
        WaitFor(page, () => Assert.EndsWith("/authentication/logout/", Navigation.Uri));

        await SignInAsync();
        page = RenderPage<Home>("/home/");
        WaitFor(page, () => Assert.Contains("ADMIN Welbenix", page.Markup));
        Assert.EndsWith("/home/", Navigation.Uri);
    }

    [Fact]
    public async Task Lost_password_mails_a_reset_link_that_sets_a_new_password()
    {
        var lostPassword = RenderPage<AuthenticationLostPassword>("/authentication/lostpassword/");
        TypeIn(lostPassword.Find("input[placeholder='E-mail']"), AdministrateurMail);
        lostPassword.FindAll("a.btn").First(a => a.TextContent.Contains("Valider")).Click();
        WaitFor(lostPassword, () => Assert.Single(Outbox.Mails));
        // The regex takes the 36-character lower-case GUID from the reset link in the mail body.
        // If the link is missing, the group is empty and Guid.Parse throws.
        var token = Guid.Parse(Regex.Match(Outbox.Mails[0].HtmlBody, @"/authentication/resetpassword/([0-9a-f-]{36})/").Groups[1].Value);
        Assert.True(File.Exists(Outbox.Mails[0].FilePath));

        // The token is passed both in the URL and as the page's UtilisateurLostPasswordToken
        // parameter.
        var reset = RenderPage<AuthenticationResetPassword>($"/authentication/resetpassword/{token}/", ("UtilisateurLostPasswordToken", token));
        WaitFor(reset, () => reset.Find("input[placeholder='Nouveau mot de passe']"));
        TypeIn(reset.Find("input[placeholder='E-mail']"), AdministrateurMail);
        TypeIn(reset.Find("input[placeholder='Nouveau mot de passe']"), "Nouveau#2027");
        TypeIn(reset.Find("input[placeholder='Confirmez le mot de passe']"), "Nouveau#2027");
        reset.FindAll("a.btn").First(a => a.TextContent.Contains("Valider")).Click();
        WaitFor(reset, () => Assert.Contains("Votre mot de passe a été modifié", reset.Markup));

        // Signing in with the new password is the last step of the reset.
        await SignInAsync(AdministrateurMail, "Nouveau#2027");
    }

    [Fact]
    public async Task Set_password_activates_a_declared_account()
    {
        // The user is created straight in Store with a set-password token, so the page can find
        // the account by that token.
        var utilisateur = DeclareUtilisateur("nouveau@welbenix.fr");
        var page = RenderPage<AuthenticationSetPassword>($"/authentication/setpassword/{utilisateur.UtilisateurSetPasswordToken}/", ("UtilisateurSetPasswordToken", utilisateur.UtilisateurSetPasswordToken));
        WaitFor(page, () => page.Find("input[placeholder='Mot de passe']"));
        TypeIn(page.Find("input[placeholder='E-mail']"), "nouveau@welbenix.fr");
        TypeIn(page.Find("input[placeholder='Mot de passe']"), "Premier#2027");
        TypeIn(page.Find("input[placeholder='Confirmez le mot de passe']"), "Premier#2027");
        page.FindAll("a.btn").First(a => a.TextContent.Contains("Valider")).Click();
        WaitFor(page, () => Assert.Contains("Votre mot de passe a été enregistré", page.Markup));

        // The session returned by signing in with the chosen password must belong to the declared
        // user.
        var session = await SignInAsync("nouveau@welbenix.fr", "Premier#2027");
        Assert.Equal(utilisateur.UtilisateurUid, session.UtilisateurUid);
    }

    [Fact]
    public async Task Logout_clears_the_stored_token()
    {
        await SignInAsync();
        // Logout must empty browser storage, and an automatic sign-in afterwards must find nothing
        // to restore and give null.
        Assert.NotEmpty(LocalStorage.Items);
        var page = RenderPage<AuthenticationLogout>("/authentication/logout/");
        WaitFor(page, () => Assert.Contains("Vous êtes déconnecté", page.Markup));
        Assert.Empty(LocalStorage.Items);
        Assert.Null(await Services.GetRequiredService<WelbeNix.Web.Services.Authentication.IAuthenticationService>().AutoSigningAsync());
    }

    [Fact]
    public void An_unknown_url_shows_the_404_page()
    {
        // The unknown path is set before rendering App, so its router handles it and shows the
        // not-found text.
        Navigation.NavigateTo("/cette/page/nexiste/pas");
        var app = Render<App>();
        WaitFor(app, () => Assert.Contains("La page n'existe pas", app.Markup));
    }

    [Fact]
    public async Task The_token_is_renewed_before_its_idle_expiry_and_an_expired_one_logs_out()
    {
        await SignInAsync();
        var utilisateur = Store.FindUtilisateurByMail(AdministrateurMail)!;
        var firstToken = utilisateur.UtilisateurWebTokenUid;
        var httpClientService = Services.GetRequiredService<IHttpClientService>();

        // More than half of the idle time-out left: the token is kept.
        Assert.True((await httpClientService.PostToGenericContentResultAsync<WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto>("Authentication/GetUtilisateurSessionDto")).IsOk);
        Assert.Equal(firstToken, utilisateur.UtilisateurWebTokenUid);

        // Less than half left: renewed through Authentication/RefreshToken before the call.
        var vars = await AuthenticationHttpMessageHandlerVars.GetVarsAsync(JsRuntime);
        // Ten minutes left is under half of the StandInOptions default idle time-out of 60 minutes
        // (30), so the next call must renew the token first.
        vars.UtilisateurTokenRefreshExpirationDate = DateTime.Now.AddMinutes(10);
        // The changed vars are serialized back under the key the handler reads, so the next call
        // sees the near refresh date.
        LocalStorage.Items["AuthenticationHttpMessageHandlerVars"] = GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(vars);
        Assert.True((await httpClientService.PostToGenericContentResultAsync<WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto>("Authentication/GetUtilisateurSessionDto")).IsOk);
        Assert.NotEqual(firstToken, utilisateur.UtilisateurWebTokenUid);
        // After renewal the client's stored token uid matches the new token held by the server.
        Assert.Equal(utilisateur.UtilisateurWebTokenUid.ToString(), (await AuthenticationHttpMessageHandlerVars.GetVarsAsync(JsRuntime)).UtilisateurTokenUid);

        // Expired on the server: 401, and the client goes to the logout page.
        utilisateur.UtilisateurWebTokenIdleExpirationDate = DateTime.Now.AddMinutes(-1);
        // The user object is the one Store keeps, as the renewed token seen on it shows. Moving
        // its idle expiry into the past therefore makes the server refuse the token.
        var result = await httpClientService.PostToGenericContentResultAsync<WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto>("Authentication/GetUtilisateurSessionDto");
        Assert.False(result.IsOk);
        Assert.EndsWith("/authentication/logout/", Navigation.Uri);
    }

    private Utilisateur DeclareUtilisateur(string mail)
    {
        // Builds an active user with the plain Utilisateur profile and empty GenericStringItem
        // references. Its set-password token stays valid for seven days, and its validity id is
        // the next one Store hands out.
        var utilisateur = new Utilisateur
        {
            UtilisateurUid = Guid.NewGuid(),
            ProfilUtilisateur = ProfilUtilisateur.ToGenericStringItem(ProfilUtilisateurEnum.Utilisateur),
            StatutUtilisateurId = StatutUtilisateurEnum.Actif,
            Societe = new GenericStringItem(), SocieteAgence = new GenericStringItem(), PfUtilisateur = new GenericStringItem(),
            Departement = new GenericStringItem(), UtilisateurUtilisateurManager = new GenericStringItem(),
            UtilisateurMatriculeCode = "M001", UtilisateurNom = "MARTIN", UtilisateurPrenom = "Julie", UtilisateurMail = mail,
            UtilisateurSetPasswordToken = Guid.NewGuid(), UtilisateurSetPasswordExpirationDate = DateTime.Now.AddDays(7),
            UtilisateurValiditeId = Store.NextValiditeId(),
        };
        // Added straight to Store, so the set-password page and sign-in see the account as soon as
        // the test continues.
        Store.Utilisateurs.Add(utilisateur);
        return utilisateur;
    }
}
