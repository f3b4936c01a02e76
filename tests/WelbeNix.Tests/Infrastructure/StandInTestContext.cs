/*
 * Builds a bUnit context whose client services talk to an in-process API host. The constructor
 * creates a WebApplicationFactory over Store with its data and outbox folders under a per-instance
 * temporary folder. It then sets JS interop to loose mode, keeps local storage in one dictionary
 * and answers confirmations with true. Finally it registers the client's services and adds an
 * authentication handler whose inner handler is the test server's. Pages needing a session require
 * SignInAsync to run first. RenderPage then navigates and renders the page inside MainLayout.
 * Dispose shuts the host down and deletes the folder.
 */
using AngleSharp.Dom;
using Bunit;
using Bunit.TestDoubles;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Microsoft.JSInterop.Infrastructure;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Tests.Infrastructure;

/// <summary>
/// A bUnit context whose services are registered by the client's own Program.AddServices, with the
/// HttpClient pointed at the API stand-in hosted in-process (fresh data for each test). Browser-only
/// functions are answered by bUnit's JS interop; the local storage is kept in memory.
/// </summary>
public abstract class StandInTestContext : BunitContext
{
    /// <summary>
    /// Defaults for SignInAsync; its assertion fails unless the API host accepts them.
    /// </summary>
    public const string AdministrateurMail = "admin@welbenix.fr";
    public const string AdministrateurPassword = "Admin#2026!";

    /// <summary>
    /// A new Guid per instance, so tests running at once never share data or outbox files.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "welbenix-tests", Guid.NewGuid().ToString("N"));

    protected StandInTestContext()
    {
        // Both folders sit under _folder, so each test's host starts from its own data, and
        // Dispose removes them together.
        Factory = new WebApplicationFactory<Store>().WithWebHostBuilder(builder => builder
            .UseSetting("StandIn:DataFolder", Path.Combine(_folder, "data"))
            .UseSetting("StandIn:OutboxFolder", Path.Combine(_folder, "outbox")));

        // In loose mode, JS calls with no setup return defaults instead of throwing. They are
        // still recorded in Invocations, which Notifications and the tests read.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The read and write handlers share one dictionary, so tokens saved at sign-in are read
        // back on later requests.
        LocalStorage = new LocalStorageHandler();
        JSInterop.AddInvocationHandler(LocalStorage);
        JSInterop.AddInvocationHandler(new LocalStorageWriteHandler(LocalStorage));
        // Every confirmation answers true, so deletes proceed without a dialog.
        JSInterop.Setup<bool>("utils.showConfirm", _ => true).SetResult(true);

        WelbeNix.Web.ServiceRegistration.AddServices(Services, new AppSettingsService
        {
            Application = new AppSettingsApplication { ApiUrl = "http://localhost", EnvironmentCode = "TEST", Version = "1.0.0" },
        });
        // This registration comes after AddServices, so resolving the handler picks it. Its inner
        // handler is the TestServer's, so requests reach the host in-process without a socket.
        var serverHandler = Factory.Server.CreateHandler();
        Services.AddScoped(sp => new AuthenticationHttpMessageHandler(sp.GetRequiredService<IJSRuntime>()) { InnerHandler = serverHandler });
    }

    protected WebApplicationFactory<Store> Factory { get; }
    /// <summary>
    /// Resolved from the host's own container on each access; the tests read and seed it directly.
    /// </summary>
    protected Store Store => Factory.Services.GetRequiredService<Store>();
    protected MailOutbox Outbox => Factory.Services.GetRequiredService<MailOutbox>();
    protected LocalStorageHandler LocalStorage { get; }
    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    /// <summary>Signs in through the client's service and keeps the tokens, as the sign-in page does.</summary>
    protected async Task<UtilisateurSessionDto> SignInAsync(string mail = AdministrateurMail, string password = AdministrateurPassword)
    {
        // Signs in through the client's authentication service, so the whole HTTP path to the host
        // is exercised.
        var result = await Services.GetRequiredService<IAuthenticationService>().SignInAsync(new AuthenticationSignInDto { UtilisateurMail = mail, UtilisateurPassword = password });
        // The service's message is shown if sign-in fails.
        Assert.True(result.IsOk, result.Message);
        // Tokens are saved through JS interop, which lands them in the LocalStorage dictionary for
        // the message handler to send.
        await AuthenticationHttpMessageHandlerVars.SaveVarsAsync(result.Content, Services.GetRequiredService<IJSRuntime>());
        return result.Content.UtilisateurSessionDto!;
    }

    /// <summary>Renders a page inside MainLayout, which holds the session as the running client does.</summary>
    protected IRenderedComponent<MainLayout> RenderPage<TPage>(string url, params (string Name, object? Value)[] parameters) where TPage : IComponent
    {
        // Navigation happens before rendering, so the page sees its URL on the first render.
        Navigation.NavigateTo(url);
        RenderFragment body = builder =>
        {
            builder.OpenComponent<TPage>(0);
            foreach (var (name, value) in parameters) builder.AddComponentParameter(1, name, value);
            builder.CloseComponent();
        };
        // The page is handed to MainLayout as its Body.
        return Render<MainLayout>(p => p.Add(x => x.Body, body));
    }

    /// <summary>Types a value in the input found by its selector and leaves it, as a user does.</summary>
    protected static void Type(IRenderedComponent<IComponent> component, string selector, string value) => TypeIn(component.Find(selector), value);

    /// <summary>
    /// Focus, input, then blur, so components reacting to the value change or to leaving the field
    /// both run.
    /// </summary>
    protected static void TypeIn(IElement input, string value)
    {
        input.Focus();
        input.Input(value);
        input.Blur();
    }

    /// <summary>Texts of the notifications shown so far (title and message).</summary>
    protected IEnumerable<string> Notifications =>
        JSInterop.Invocations.Where(i => i.Identifier == "notifications.show").Select(i => $"{i.Arguments[1]}: {i.Arguments[0]}");

    /// <summary>
    /// Retries the assertion on each render for up to 15 seconds while API calls complete.
    /// </summary>
    protected static void WaitFor(IRenderedComponent<IComponent> component, Action assertion) => component.WaitForAssertion(assertion, TimeSpan.FromSeconds(15));

    /// <summary>
    /// The factory is disposed before the folder is deleted, so the host has stopped using its
    /// files. A leftover IOException is ignored so cleanup never fails a test.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Factory.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }
        base.Dispose(disposing);
    }
}

/// <summary>localStorage.getItem answered from an in-memory store.</summary>
public sealed class LocalStorageHandler : JSRuntimeInvocationHandlerBase<string?>
{
    /// <summary>
    /// Matches only "localStorage.getItem"; the false flag keeps it from catching every other call.
    /// </summary>
    public LocalStorageHandler() : base(invocation => invocation.Identifier == "localStorage.getItem", false)
    {
    }

    /// <summary>
    /// Shared with LocalStorageWriteHandler, so both see the same keys.
    /// </summary>
    public Dictionary<string, string> Items { get; } = new();

    /// <summary>
    /// A missing key yields null, as the browser's getItem does.
    /// </summary>
    protected override Task<string?> HandleAsync(JSRuntimeInvocation invocation) =>
        Task.FromResult(Items.TryGetValue((string)invocation.Arguments[0]!, out var value) ? value : null);
}

/// <summary>localStorage.setItem / removeItem / clear applied to the same in-memory store.</summary>
public sealed class LocalStorageWriteHandler : JSRuntimeInvocationHandlerBase<IJSVoidResult>
{
    private readonly LocalStorageHandler _localStorage;

    /// <summary>
    /// Matches the three write calls only, without catching other calls.
    /// </summary>
    public LocalStorageWriteHandler(LocalStorageHandler localStorage)
        : base(invocation => invocation.Identifier is "localStorage.setItem" or "localStorage.removeItem" or "localStorage.clear", false)
    {
        _localStorage = localStorage;
    }

    /// <summary>
    /// The matcher lets only three identifiers through, so the default branch handles
    /// "localStorage.clear". Each call completes with a null void result.
    /// </summary>
    protected override Task<IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
    {
        switch (invocation.Identifier)
        {
            case "localStorage.setItem": _localStorage.Items[(string)invocation.Arguments[0]!] = (string)invocation.Arguments[1]!; break;
            case "localStorage.removeItem": _localStorage.Items.Remove((string)invocation.Arguments[0]!); break;
            default: _localStorage.Items.Clear(); break;
        }
        return Task.FromResult<IJSVoidResult>(null!);
    }
}
