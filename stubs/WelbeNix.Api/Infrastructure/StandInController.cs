// Stand-in for the WelbeNix API server: base of every controller (one per client controller name, POST only).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Infrastructure;

[ApiController]
[Route("[controller]/[action]")]
public abstract class StandInController : ControllerBase
{
    protected Store Store => HttpContext.RequestServices.GetRequiredService<Store>();
    protected FileStore FileStore => HttpContext.RequestServices.GetRequiredService<FileStore>();
    protected MailOutbox MailOutbox => HttpContext.RequestServices.GetRequiredService<MailOutbox>();

    /// <summary>The signed-in user (null only in [Anonymous] actions).</summary>
    protected Utilisateur CurrentUtilisateur => (Utilisateur)HttpContext.Items[AuthenticationFilter.UtilisateurItemKey]!;

    protected bool IsAdministrateur => CurrentUtilisateur.ProfilUtilisateurId == ProfilUtilisateurEnum.Administrateur;
    protected bool IsManager => CurrentUtilisateur.ProfilUtilisateurId == ProfilUtilisateurEnum.Manager;

    /// <summary>400 with a French message, shown as is by the client.</summary>
    protected ContentResult Refuse(string message) => new() { StatusCode = StatusCodes.Status400BadRequest, Content = message, ContentType = "text/plain; charset=utf-8" };

    /// <summary>Raw text answer (uploads, URLs), not JSON-quoted.</summary>
    protected ContentResult Text(string value) => new() { StatusCode = StatusCodes.Status200OK, Content = value, ContentType = "text/plain; charset=utf-8" };

    /// <summary>Absolute URL of a stored file path such as "/files/...".</summary>
    protected string AbsoluteUrl(string path) => $"{Request.Scheme}://{Request.Host}{path}";

    /// <summary>400 unless the signed-in user is an administrator.</summary>
    protected ContentResult? RefuseUnlessAdministrateur() => IsAdministrateur ? null : Refuse("Vous n'avez pas les droits nécessaires.");
}
