// Stand-in for the WelbeNix API server: errors reported by the client's UnhandledExceptionProvider
// (critical log entries), without sign-in.
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;

namespace WelbeNix.Api.Controllers;

public class ServerErrorController : StandInController
{
    [HttpPost, Anonymous]
    public IActionResult AddWebError([FromQuery] string? serverErrorNom, [FromBody] List<GenericStringItem>? details)
    {
        Store.AddServerError(string.IsNullOrWhiteSpace(serverErrorNom) ? "Erreur du client web" : serverErrorNom, details ?? new());
        return Ok();
    }
}
