using System.Globalization;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using WelbeNix.Web;

// Portail en français : dates, nombres et noms de mois en fr-FR, quelle que soit la langue du navigateur.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("fr-FR");

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

var appSettingsService = new AppSettingsService
{
    Application = builder.Configuration.GetSection("Application").Get<AppSettingsApplication>() ?? new AppSettingsApplication()
};
// Les erreurs critiques du client sont envoyées au serveur (ServerError/AddWebError).
builder.Logging.AddProvider(new UnhandledExceptionProvider(new UnhandledExceptionSender(), appSettingsService));

ServiceRegistration.AddServices(builder.Services, appSettingsService);

await builder.Build().RunAsync();
