// Stand-in for the WelbeNix API server: PF (list, export, edit, delete, drop-down).
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.PfUtilisateur;

namespace WelbeNix.Api.Controllers;

public class PfUtilisateurController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<PfUtilisateurListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<PfUtilisateurListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "PF")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid pfUtilisateurUid)
    {
        var pfUtilisateur = Store.PfUtilisateurs.Find(x => x.PfUtilisateurUid == pfUtilisateurUid);
        return pfUtilisateur == null ? Refuse("Ce PF n'existe plus.") : Ok(pfUtilisateur);
    }

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] PfUtilisateurEditDto pfUtilisateurEditDto) => Check(pfUtilisateurEditDto) is { } refused ? refused : Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] PfUtilisateurEditDto pfUtilisateurEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Check(pfUtilisateurEditDto) is { } refused) return refused;
        var pfUtilisateur = Store.PfUtilisateurs.Find(x => x.PfUtilisateurUid == pfUtilisateurEditDto.PfUtilisateurUid);
        if (pfUtilisateur == null)
        {
            pfUtilisateur = new PfUtilisateurEditDto { PfUtilisateurUid = pfUtilisateurEditDto.PfUtilisateurUid, PfUtilisateurValiditeId = Store.NextValiditeId() };
            Store.PfUtilisateurs.Add(pfUtilisateur);
        }
        pfUtilisateur.PfUtilisateurCode = pfUtilisateurEditDto.PfUtilisateurCode.Trim();
        pfUtilisateur.PfUtilisateurNom = pfUtilisateurEditDto.PfUtilisateurNom.Trim();
        return Ok(pfUtilisateur);
    }

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid pfUtilisateurUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.Utilisateurs.Exists(x => x.PfUtilisateur?.Id == pfUtilisateurUid.ToString()))
            return Refuse("Ce PF est utilisé par au moins un utilisateur : il ne peut pas être supprimé.");
        Store.PfUtilisateurs.RemoveAll(x => x.PfUtilisateurUid == pfUtilisateurUid);
        return Ok();
    }

    [HttpPost]
    public List<GenericStringItem> GetListOfGenericString() =>
        Store.PfUtilisateurs.OrderBy(x => x.PfUtilisateurCode, Listing.Comparer).Select(x => new GenericStringItem(x.PfUtilisateurUid.ToString(), x.ToString())).ToList();

    private IEnumerable<object> Rows(PfUtilisateurListingRequestDto? parameters) =>
        Store.PfUtilisateurs.Where(x => Listing.Matches(parameters?.SearchTerm, x.PfUtilisateurCode, x.PfUtilisateurNom));

    private ContentResult? Check(PfUtilisateurEditDto pfUtilisateurEditDto)
    {
        if (string.IsNullOrWhiteSpace(pfUtilisateurEditDto.PfUtilisateurCode)) return Refuse("Veuillez saisir le code du PF.");
        if (string.IsNullOrWhiteSpace(pfUtilisateurEditDto.PfUtilisateurNom)) return Refuse("Veuillez saisir le nom du PF.");
        if (Store.PfUtilisateurs.Exists(x => x.PfUtilisateurUid != pfUtilisateurEditDto.PfUtilisateurUid && string.Equals(x.PfUtilisateurCode, pfUtilisateurEditDto.PfUtilisateurCode.Trim(), StringComparison.OrdinalIgnoreCase)))
            return Refuse($"Le code PF '{pfUtilisateurEditDto.PfUtilisateurCode.Trim()}' existe déjà.");
        return null;
    }
}
