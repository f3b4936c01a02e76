// Stand-in for the WelbeNix API server: the décimal configuration parameters (read one, save its value).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Api.Controllers;

public class ConfigDecController : StandInController
{
    [HttpPost]
    public IActionResult GetConfigDecEditDto([FromQuery] byte configDecId)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigDecs.Find(x => x.ConfigDecId == configDecId);
        return config == null ? Refuse("Ce paramètre n'existe pas.") : Ok(config);
    }

    /// <summary>Only the value changes; the group and the name stay as they are.</summary>
    [HttpPost]
    public IActionResult SaveConfigDecEditDto([FromBody] ConfigDecEditDto configDecEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var config = Store.ConfigDecs.Find(x => x.ConfigDecId == configDecEditDto.ConfigDecId);
        if (config == null) return Refuse("Ce paramètre n'existe pas.");
        if (configDecEditDto.ConfigDecValeur < 0) return Refuse("La valeur doit être un nombre positif.");
        config.ConfigDecValeur = configDecEditDto.ConfigDecValeur;
        return Ok(config);
    }
}
