// Stand-in for the WelbeNix API server: agences of the sociétés (list filtered by société, export, edit,
// delete, drop-down).
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Societe;

namespace WelbeNix.Api.Controllers;

public class SocieteAgenceController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<SocieteAgenceListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<SocieteAgenceListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Agences")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid societeAgenceUid)
    {
        var agence = Store.SocieteAgences.Find(x => x.SocieteAgenceUid == societeAgenceUid);
        if (agence == null) return Refuse("Cette agence n'existe plus.");
        agence.Societe = new GenericStringItem(agence.Societe.Id, SocieteNomComplet(agence));
        return Ok(agence);
    }

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] SocieteAgenceEditDto societeAgenceEditDto) => Check(societeAgenceEditDto) is { } refused ? refused : Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] SocieteAgenceEditDto societeAgenceEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Check(societeAgenceEditDto) is { } refused) return refused;
        var agence = Store.SocieteAgences.Find(x => x.SocieteAgenceUid == societeAgenceEditDto.SocieteAgenceUid);
        if (agence == null)
        {
            agence = new SocieteAgenceEditDto { SocieteAgenceUid = societeAgenceEditDto.SocieteAgenceUid, SocieteAgenceValiditeId = Store.NextValiditeId() };
            Store.SocieteAgences.Add(agence);
        }
        agence.Societe = new GenericStringItem(societeAgenceEditDto.Societe.Id, string.Empty);
        agence.Societe.Text = SocieteNomComplet(agence);
        agence.SocieteAgenceCode = societeAgenceEditDto.SocieteAgenceCode.Trim();
        agence.SocieteAgenceNom = societeAgenceEditDto.SocieteAgenceNom.Trim();
        return Ok(agence);
    }

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid societeAgenceUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.Utilisateurs.Exists(x => x.SocieteAgence?.Id == societeAgenceUid.ToString()))
            return Refuse("Cette agence est utilisée par au moins un utilisateur : elle ne peut pas être supprimée.");
        Store.SocieteAgences.RemoveAll(x => x.SocieteAgenceUid == societeAgenceUid);
        return Ok();
    }

    /// <summary>Agences of one société when societeUid is given, else all.</summary>
    [HttpPost]
    public List<GenericStringItem> GetListOfGenericString([FromQuery] Guid? societeUid) =>
        Store.SocieteAgences.Where(x => societeUid == null || x.Societe?.Id == societeUid.ToString())
            .OrderBy(x => x.SocieteAgenceCode, Listing.Comparer)
            .Select(x => new GenericStringItem(x.SocieteAgenceUid.ToString(), x.ToString())).ToList();

    private IEnumerable<object> Rows(SocieteAgenceListingRequestDto? parameters)
    {
        var societe = parameters?.SocieteSelectedItem;
        var bySociete = societe != null && societe.IsValidAndNotEmptyGuid();
        return Store.SocieteAgences
            .Where(x => !bySociete || x.Societe?.Id == societe!.Id)
            .Where(x => Listing.Matches(parameters?.SearchTerm, x.SocieteAgenceCode, x.SocieteAgenceNom, SocieteNomComplet(x)))
            .Select(x => new SocieteAgenceGetDto { SocieteAgenceUid = x.SocieteAgenceUid, SocieteAgenceCode = x.SocieteAgenceCode, SocieteAgenceNom = x.SocieteAgenceNom, SocieteNomComplet = SocieteNomComplet(x) });
    }

    private string SocieteNomComplet(SocieteAgenceEditDto agence) =>
        Store.Societes.Find(s => s.SocieteUid.ToString() == agence.Societe?.Id)?.ToString() ?? string.Empty;

    private ContentResult? Check(SocieteAgenceEditDto societeAgenceEditDto)
    {
        var societeId = societeAgenceEditDto.Societe?.Id;
        if (!Store.Societes.Exists(x => x.SocieteUid.ToString() == societeId)) return Refuse("Veuillez sélectionner la société de l'agence.");
        if (string.IsNullOrWhiteSpace(societeAgenceEditDto.SocieteAgenceCode)) return Refuse("Veuillez saisir le code de l'agence.");
        if (string.IsNullOrWhiteSpace(societeAgenceEditDto.SocieteAgenceNom)) return Refuse("Veuillez saisir le nom de l'agence.");
        if (Store.SocieteAgences.Exists(x => x.SocieteAgenceUid != societeAgenceEditDto.SocieteAgenceUid && x.Societe?.Id == societeId
                && string.Equals(x.SocieteAgenceCode, societeAgenceEditDto.SocieteAgenceCode.Trim(), StringComparison.OrdinalIgnoreCase)))
            return Refuse($"Le code agence '{societeAgenceEditDto.SocieteAgenceCode.Trim()}' existe déjà pour cette société.");
        return null;
    }
}
