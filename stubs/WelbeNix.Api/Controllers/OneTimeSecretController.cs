// Stand-in for the WelbeNix API server: one-time secrets (sent by mail to a user, readable once by him).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.OneTimeSecret;

namespace WelbeNix.Api.Controllers;

public class OneTimeSecretController : StandInController
{
    private const string Indisponible = "Le secret que vous essayez de consulter n'est plus disponible.";

    [HttpPost]
    public IActionResult CheckViewDto([FromQuery] Guid oneTimeSecretUid) => Find(oneTimeSecretUid) == null ? Refuse(Indisponible) : Ok();

    /// <summary>Gives the secret and erases it: it cannot be read again.</summary>
    [HttpPost]
    public IActionResult GetViewDto([FromQuery] Guid oneTimeSecretUid)
    {
        if (Find(oneTimeSecretUid) is not { } secret) return Refuse(Indisponible);
        var oneTimeSecretViewDto = new OneTimeSecretViewDto { OneTimeSecretUid = secret.OneTimeSecretUid, OneTimeSecretContent = secret.OneTimeSecretContent! };
        secret.OneTimeSecretContent = null;
        secret.OneTimeSecretViewDate = DateTime.Now;
        return Ok(oneTimeSecretViewDto);
    }

    /// <summary>The secret not read yet, for its recipient only.</summary>
    private OneTimeSecret? Find(Guid oneTimeSecretUid) =>
        Store.OneTimeSecrets.Find(x => x.OneTimeSecretUid == oneTimeSecretUid && x.UtilisateurUid == CurrentUtilisateur.UtilisateurUid && x.OneTimeSecretContent != null);
}
