// Stand-in for the WelbeNix API server: the texte configuration parameters (read one, save its value).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Api.Controllers;

public class ConfigStrController : StandInController
{
    [HttpPost]
    public IActionResult GetConfigStrEditDto([FromQuery] byte configStrId)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigStrs.Find(x => x.ConfigStrId == configStrId);
        return config == null ? Refuse("Ce paramètre n'existe pas.") : Ok(config);
    }

    /// <summary>Only the value changes; the group and the name stay as they are.</summary>
    [HttpPost]
    public IActionResult SaveConfigStrEditDto([FromBody] ConfigStrEditDto configStrEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigStrs.Find(x => x.ConfigStrId == configStrEditDto.ConfigStrId);
        if (config == null) return Refuse("Ce paramètre n'existe pas.");
        config.ConfigStrValeur = configStrEditDto.ConfigStrValeur ?? string.Empty;
        return Ok(config);
    }
}
