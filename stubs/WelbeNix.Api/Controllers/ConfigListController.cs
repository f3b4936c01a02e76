// Stand-in for the WelbeNix API server: the list of the configuration parameters, the four tables in one
// listing whose row id is "{type}_{id}" (1 bool, 2 décimal, 3 entier, 4 texte).
using System.Globalization;
using System.Text.RegularExpressions;
using GaldeZa.Dto;
using GaldeZa.Enums;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;

namespace WelbeNix.Api.Controllers;

public class ConfigListController : StandInController
{
    [HttpPost]
    public IActionResult GetConfigListing([FromBody] ListingRequestDto<ListingRequestEmptyParametersDto> request)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var french = CultureInfo.GetCultureInfo("fr-FR");
        var rows = Store.ConfigBools.Select(x => Row(ConfigTypeEnum.Bool, x.ConfigBoolId, x.ConfigBoolGroupeNom, x.ConfigBoolNom, x.ConfigBoolValeur ? "Oui" : "Non"))
            .Concat(Store.ConfigDecs.Select(x => Row(ConfigTypeEnum.Dec, x.ConfigDecId, x.ConfigDecGroupeNom, x.ConfigDecNom, x.ConfigDecValeur.ToString("#,##0.00", french))))
            .Concat(Store.ConfigInts.Select(x => Row(ConfigTypeEnum.Int, x.ConfigIntId, x.ConfigIntGroupeNom, x.ConfigIntNom, x.ConfigIntValeur.ToString("#,##0", french))))
            .Concat(Store.ConfigStrs.Select(x => Row(ConfigTypeEnum.Str, x.ConfigStrId, x.ConfigStrGroupeNom, x.ConfigStrNom, PlainText(x.ConfigStrValeur, x.ConfigStrTypeId))));
        return Ok(Listing.Build(request, rows));
    }

    /// <summary>An HTML value is shown as its text.</summary>
    private static string PlainText(string valeur, ConfigStrTypeEnum type) =>
        type == ConfigStrTypeEnum.Html ? Regex.Replace(Regex.Replace(valeur, "<[^>]*>", " "), @"\s+", " ").Trim() : valeur;

    private static Dictionary<string, object?> Row(ConfigTypeEnum type, byte id, string groupeNom, string nom, string valeur) => new()
    {
        ["ConfigId"] = $"{(byte)type}_{id}",
        ["ConfigGroupeNom"] = groupeNom,
        ["ConfigNom"] = nom,
        ["ConfigValeur"] = valeur,
    };
}
