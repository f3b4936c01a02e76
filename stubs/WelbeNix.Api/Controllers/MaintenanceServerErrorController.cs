// Stand-in for the WelbeNix API server: the list of the recorded errors, download of one as an .html
// page, deletion of one, of a selection or of all.
using System.Net;
using System.Text;
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;

namespace WelbeNix.Api.Controllers;

public class MaintenanceServerErrorController : StandInController
{
    [HttpPost]
    public IActionResult GetListing([FromBody] ListingRequestDto<ListingRequestEmptyParametersDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(Listing.Build(request, Store.ServerErrors));

    /// <summary>Writes the error as an .html page; answers its path (the client puts ApiUrl in front).</summary>
    [HttpPost]
    public IActionResult Download([FromQuery] int serverErrorId)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var serverError = Store.ServerErrors.Find(x => x.ServerErrorId == serverErrorId);
        if (serverError == null) return Refuse("Cette erreur n'existe plus.");
        var html = new StringBuilder($"<!DOCTYPE html><html lang=\"fr\"><head><meta charset=\"utf-8\"><title>Erreur n° {serverError.ServerErrorId}</title></head><body>");
        html.Append($"<h1>Erreur n° {serverError.ServerErrorId} du {serverError.ServerErrorDate:dd/MM/yyyy HH:mm:ss}</h1><p>{WebUtility.HtmlEncode(serverError.ServerErrorNom)}</p><table>");
        foreach (var detail in serverError.Details)
            html.Append($"<tr><th style=\"text-align:left;vertical-align:top\">{WebUtility.HtmlEncode(detail.Id)}</th><td><pre>{WebUtility.HtmlEncode(detail.Text)}</pre></td></tr>");
        html.Append("</table></body></html>");
        return Text(FileStore.Write("servererror", $"{serverError.ServerErrorId}.html", Encoding.UTF8.GetBytes(html.ToString())));
    }

    [HttpPost]
    public IActionResult Kill([FromQuery] int serverErrorId) => Kills([serverErrorId]);

    [HttpPost]
    public IActionResult Kills([FromBody] List<int>? serverErrorIds)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        Store.ServerErrors.RemoveAll(x => serverErrorIds?.Contains(x.ServerErrorId) == true);
        return Ok();
    }

    [HttpPost]
    public IActionResult KillAll()
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        Store.ServerErrors.Clear();
        return Ok();
    }
}
