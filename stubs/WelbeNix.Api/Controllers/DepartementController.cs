// Stand-in for the WelbeNix API server: départements (list, export, edit, delete, drop-down).
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Departement;

namespace WelbeNix.Api.Controllers;

public class DepartementController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<DepartementListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<DepartementListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Départements")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid departementUid)
    {
        var departement = Store.Departements.Find(x => x.DepartementUid == departementUid);
        return departement == null ? Refuse("Ce département n'existe plus.") : Ok(departement);
    }

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] DepartementEditDto departementEditDto) => Check(departementEditDto) is { } refused ? refused : Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] DepartementEditDto departementEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Check(departementEditDto) is { } refused) return refused;
        var departement = Store.Departements.Find(x => x.DepartementUid == departementEditDto.DepartementUid);
        if (departement == null)
        {
            departement = new DepartementEditDto { DepartementUid = departementEditDto.DepartementUid, DepartementValiditeId = Store.NextValiditeId() };
            Store.Departements.Add(departement);
        }
        departement.DepartementNom = departementEditDto.DepartementNom.Trim();
        return Ok(departement);
    }

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid departementUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.Utilisateurs.Exists(x => x.Departement?.Id == departementUid.ToString()))
            return Refuse("Ce département est utilisé par au moins un utilisateur : il ne peut pas être supprimé.");
        Store.Departements.RemoveAll(x => x.DepartementUid == departementUid);
        return Ok();
    }

    [HttpPost]
    public List<GenericStringItem> GetListOfGenericString() =>
        Store.Departements.OrderBy(x => x.DepartementNom, Listing.Comparer).Select(x => new GenericStringItem(x.DepartementUid.ToString(), x.DepartementNom)).ToList();

    private IEnumerable<object> Rows(DepartementListingRequestDto? parameters) =>
        Store.Departements.Where(x => Listing.Matches(parameters?.SearchTerm, x.DepartementNom));

    private ContentResult? Check(DepartementEditDto departementEditDto)
    {
        if (string.IsNullOrWhiteSpace(departementEditDto.DepartementNom)) return Refuse("Veuillez saisir le nom du département.");
        if (Store.Departements.Exists(x => x.DepartementUid != departementEditDto.DepartementUid && string.Equals(x.DepartementNom.Trim(), departementEditDto.DepartementNom.Trim(), StringComparison.OrdinalIgnoreCase)))
            return Refuse($"Le département '{departementEditDto.DepartementNom.Trim()}' existe déjà.");
        return null;
    }
}
