// Stand-in for the WelbeNix API server: the entier configuration parameters (read one, save its value).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Api.Controllers;

public class ConfigIntController : StandInController
{
    [HttpPost]
    public IActionResult GetConfigIntEditDto([FromQuery] byte configIntId)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigInts.Find(x => x.ConfigIntId == configIntId);
        return config == null ? Refuse("Ce paramètre n'existe pas.") : Ok(config);
    }

    /// <summary>Only the value changes; the group and the name stay as they are.</summary>
    [HttpPost]
    public IActionResult SaveConfigIntEditDto([FromBody] ConfigIntEditDto configIntEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigInts.Find(x => x.ConfigIntId == configIntEditDto.ConfigIntId);
        if (config == null) return Refuse("Ce paramètre n'existe pas.");
        config.ConfigIntValeur = configIntEditDto.ConfigIntValeur;
        return Ok(config);
    }
}
