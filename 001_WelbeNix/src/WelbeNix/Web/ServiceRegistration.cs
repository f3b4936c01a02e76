/*
 * Registers the client's dependency-injection services. The settings object built by Program.cs
 * from the "Application" configuration section goes in as a singleton. A scoped HttpClient
 * follows, whose requests pass through AuthenticationHttpMessageHandler and whose base address is
 * the configured API URL. Then every API-facing service is added as a scoped interface-to-class
 * mapping.
 */
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.JSInterop;
using WelbeNix.Web.Services.Actualite;
using WelbeNix.Web.Services.Alerte;
using WelbeNix.Web.Services.Application;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Config;
using WelbeNix.Web.Services.Departement;
using WelbeNix.Web.Services.Document;
using WelbeNix.Web.Services.Home;
using WelbeNix.Web.Services.Maintenance;
using WelbeNix.Web.Services.OneTimeSecret;
using WelbeNix.Web.Services.PfUtilisateur;
using WelbeNix.Web.Services.Popup;
using WelbeNix.Web.Services.Reporting;
using WelbeNix.Web.Services.Societe;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web;

/// <summary>
/// Enregistre les services du client ; les tests appellent la même méthode.
/// </summary>
public static class ServiceRegistration
{
    public static void AddServices(IServiceCollection services, IAppSettingsService appSettingsService)
    {
        // The generic type is inferred from the parameter's static type, so the instance is
        // registered under IAppSettingsService. Consumers must ask for the interface, not for
        // AppSettingsService.
        services.AddSingleton(appSettingsService);

        // Le même maillon sert au HttpClient de l'API et à HttpClientService (renouvellement du jeton).
        services.AddScoped(sp => new AuthenticationHttpMessageHandler(sp.GetRequiredService<IJSRuntime>()) { InnerHandler = new HttpClientHandler() });
        // The handler is resolved from the same scope, so the HttpClient shares the handler
        // instance registered just above. ApiUrl is read when the client is first resolved. An
        // empty or relative value makes new Uri throw at that point, not at startup.
        services.AddScoped(sp => new HttpClient(sp.GetRequiredService<AuthenticationHttpMessageHandler>()) { BaseAddress = new Uri(appSettingsService.Application.ApiUrl) });

        // Infrastructure services used by the feature services below. For example,
        // DrillDownService takes IHttpClientService in its constructor, so it depends on the
        // mapping registered two lines further down.
        services.AddScoped<IJavascriptService, JavascriptService>();
        services.AddScoped<IValidationService, ValidationService>();
        services.AddScoped<IHttpClientService, HttpClientService>();
        services.AddScoped<IListingService, ListingService>();
        // The container matches constructor parameters by type when resolving, so the order of
        // these registrations does not matter. Registering the same interface twice, however,
        // would make the later mapping win for single resolution.
        services.AddScoped<IDrillDownService, DrillDownService>();
        services.AddScoped<IAuthenticationService, AuthenticationService>();

        // Feature services, one mapping per interface, all scoped like the HttpClient, so each can
        // take it or the infrastructure services above without lifetime conflicts.
        services.AddScoped<IActualiteService, ActualiteService>();
        services.AddScoped<IAlerteService, AlerteService>();
        services.AddScoped<IApplicationService, ApplicationService>();
        services.AddScoped<IApplicationQuestionService, ApplicationQuestionService>();
        services.AddScoped<IApplicationQuestionLvService, ApplicationQuestionLvService>();
        services.AddScoped<IApplicationQuestionQcmService, ApplicationQuestionQcmService>();
        services.AddScoped<IThemeApplicationService, ThemeApplicationService>();
        services.AddScoped<IConfigBoolService, ConfigBoolService>();
        services.AddScoped<IConfigDecService, ConfigDecService>();
        services.AddScoped<IConfigIntService, ConfigIntService>();
        services.AddScoped<IConfigStrService, ConfigStrService>();
        services.AddScoped<IConfigListService, ConfigListService>();
        services.AddScoped<IDepartementService, DepartementService>();
        services.AddScoped<IDocumentService, DocumentService>();
        services.AddScoped<IDocumentDossierService, DocumentDossierService>();
        services.AddScoped<IDocumentFichierService, DocumentFichierService>();
        services.AddScoped<IHomeService, HomeService>();
        services.AddScoped<IMaintenanceServerErrorService, MaintenanceServerErrorService>();
        services.AddScoped<IOneTimeSecretService, OneTimeSecretService>();
        services.AddScoped<IPfUtilisateurService, PfUtilisateurService>();
        services.AddScoped<IPopupService, PopupService>();
        services.AddScoped<IReportingDelaisTraitementService, ReportingDelaisTraitementService>();
        services.AddScoped<IReportingDocumentFichierHistoriqueService, ReportingDocumentFichierHistoriqueService>();
        services.AddScoped<IReportingHistoriqueConnexionService, ReportingHistoriqueConnexionService>();
        services.AddScoped<IReportingVolumeDeclarationService, ReportingVolumeDeclarationService>();
        services.AddScoped<ISocieteService, SocieteService>();
        services.AddScoped<ISocieteAgenceService, SocieteAgenceService>();
        services.AddScoped<IUtilisateurService, UtilisateurService>();
        services.AddScoped<IUtilisateurAccountService, UtilisateurAccountService>();
        services.AddScoped<IUtilisateurApplicationService, UtilisateurApplicationService>();
    }
}
