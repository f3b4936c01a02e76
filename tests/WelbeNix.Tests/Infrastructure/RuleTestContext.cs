using Bunit;
using GaldeZa.Models;
using GaldeZa.Services;

namespace WelbeNix.Tests.Infrastructure;

/// <summary>
/// A bUnit context with the client's services (registered by ServiceRegistration.AddServices) and
/// no stand-in: for the rules that run without a server.
/// </summary>
public abstract class RuleTestContext : BunitContext
{
    protected RuleTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        WelbeNix.Web.ServiceRegistration.AddServices(Services, new AppSettingsService { Application = new AppSettingsApplication { ApiUrl = "http://127.0.0.1:5080" } });
    }
}
