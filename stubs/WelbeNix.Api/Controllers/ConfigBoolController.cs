// Stand-in for the WelbeNix API server: the booléen configuration parameters (read one, save its value).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Api.Controllers;

public class ConfigBoolController : StandInController
{
    [HttpPost]
    public IActionResult GetConfigBoolEditDto([FromQuery] byte configBoolId)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigBools.Find(x => x.ConfigBoolId == configBoolId);
        return config == null ? Refuse("Ce paramètre n'existe pas.") : Ok(config);
    }

    /// <summary>Only the value changes; the group and the name stay as they are.</summary>
    [HttpPost]
    public IActionResult SaveConfigBoolEditDto([FromBody] ConfigBoolEditDto configBoolEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigBools.Find(x => x.ConfigBoolId == configBoolEditDto.ConfigBoolId);
        if (config == null) return Refuse("Ce paramètre n'existe pas.");
        config.ConfigBoolValeur = configBoolEditDto.ConfigBoolValeur;
        return Ok(config);
    }
}
