// Stand-in for the WelbeNix API server: sociétés (list, export, edit, delete, drop-down).
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Societe;

namespace WelbeNix.Api.Controllers;

public class SocieteController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<SocieteListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<SocieteListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Sociétés")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid societeUid)
    {
        var societe = Store.Societes.Find(x => x.SocieteUid == societeUid);
        return societe == null ? Refuse("Cette société n'existe plus.") : Ok(societe);
    }

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] SocieteEditDto societeEditDto) => Check(societeEditDto) is { } refused ? refused : Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] SocieteEditDto societeEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Check(societeEditDto) is { } refused) return refused;
        var societe = Store.Societes.Find(x => x.SocieteUid == societeEditDto.SocieteUid);
        if (societe == null)
        {
            societe = new SocieteEditDto { SocieteUid = societeEditDto.SocieteUid, SocieteValiditeId = Store.NextValiditeId() };
            Store.Societes.Add(societe);
        }
        societe.SocieteCode = societeEditDto.SocieteCode.Trim();
        societe.SocieteNom = societeEditDto.SocieteNom.Trim();
        return Ok(societe);
    }

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid societeUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.SocieteAgences.Exists(x => x.Societe?.Id == societeUid.ToString()))
            return Refuse("Cette société a au moins une agence : elle ne peut pas être supprimée.");
        if (Store.Utilisateurs.Exists(x => x.Societe?.Id == societeUid.ToString()))
            return Refuse("Cette société est utilisée par au moins un utilisateur : elle ne peut pas être supprimée.");
        Store.Societes.RemoveAll(x => x.SocieteUid == societeUid);
        return Ok();
    }

    [HttpPost]
    public List<GenericStringItem> GetListOfGenericString() =>
        Store.Societes.OrderBy(x => x.SocieteCode, Listing.Comparer).Select(x => new GenericStringItem(x.SocieteUid.ToString(), x.ToString())).ToList();

    private IEnumerable<object> Rows(SocieteListingRequestDto? parameters) =>
        Store.Societes.Where(x => Listing.Matches(parameters?.SearchTerm, x.SocieteCode, x.SocieteNom));

    private ContentResult? Check(SocieteEditDto societeEditDto)
    {
        if (string.IsNullOrWhiteSpace(societeEditDto.SocieteCode)) return Refuse("Veuillez saisir le code de la société.");
        if (string.IsNullOrWhiteSpace(societeEditDto.SocieteNom)) return Refuse("Veuillez saisir le nom de la société.");
        if (Store.Societes.Exists(x => x.SocieteUid != societeEditDto.SocieteUid && string.Equals(x.SocieteCode, societeEditDto.SocieteCode.Trim(), StringComparison.OrdinalIgnoreCase)))
            return Refuse($"Le code société '{societeEditDto.SocieteCode.Trim()}' existe déjà.");
        return null;
    }
}
