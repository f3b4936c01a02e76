// Stand-in for the WelbeNix API server: alerts (list, export, edit, order, delete). The list shows the lowest
// order first, so "MoveUp" lowers the order.
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Alerte;

namespace WelbeNix.Api.Controllers;

public class AlerteController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<AlerteListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<AlerteListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Alertes")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid alerteUid) => Find(alerteUid) is { } alerte ? Ok(alerte) : Refuse("Cette alerte n'existe plus.");

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] AlerteEditDto dto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (string.IsNullOrWhiteSpace(dto.AlerteNom)) return Refuse("Veuillez saisir le nom de l'alerte.");
        if (string.IsNullOrWhiteSpace(dto.AlerteContent)) return Refuse("Veuillez saisir le contenu de l'alerte.");
        if (dto.AlerteVisibiliteDebutIs && dto.AlerteVisibiliteFinIs && dto.AlerteVisibiliteFinDate.Date < dto.AlerteVisibiliteDebutDate.Date)
            return Refuse("La date de fin de visibilité doit être postérieure ou égale à la date de début.");
        var alerte = Find(dto.AlerteUid);
        if (alerte == null)
        {
            alerte = new AlerteEditDto { AlerteUid = dto.AlerteUid, AlerteValiditeId = Store.NextValiditeId(), AlerteOrdre = Store.NextOrdre(Store.Alertes, x => x.AlerteOrdre) };
            Store.Alertes.Add(alerte);
        }
        alerte.AlerteNom = dto.AlerteNom.Trim();
        alerte.AlerteContent = dto.AlerteContent.Trim();
        alerte.AlerteLienUrl = dto.AlerteLienUrl.Trim();
        alerte.AlerteVisibiliteDebutIs = dto.AlerteVisibiliteDebutIs;
        alerte.AlerteVisibiliteDebutDate = dto.AlerteVisibiliteDebutDate.Date;
        alerte.AlerteVisibiliteFinIs = dto.AlerteVisibiliteFinIs;
        alerte.AlerteVisibiliteFinDate = dto.AlerteVisibiliteFinDate.Date;
        return Ok(alerte);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid alerteUid) => Move(alerteUid, false);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid alerteUid) => Move(alerteUid, true);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid alerteUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        Store.Alertes.RemoveAll(x => x.AlerteUid == alerteUid);
        return Ok();
    }

    private AlerteEditDto? Find(Guid alerteUid) => Store.Alertes.Find(x => x.AlerteUid == alerteUid);

    private IActionResult Move(Guid alerteUid, bool higher)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        return Store.SwapOrdre(Store.Alertes, x => x.AlerteUid == alerteUid, x => x.AlerteOrdre, (x, o) => x.AlerteOrdre = o, higher) ? Ok() : Refuse("Cette alerte n'existe plus.");
    }

    private IEnumerable<object> Rows(AlerteListingRequestDto? p) =>
        Store.Alertes
            .Where(x => p == null || (Listing.Matches(p.SearchTerm, x.AlerteNom, x.AlerteContent)
                && Store.IsInRange(x.AlerteVisibiliteDebutIs, x.AlerteVisibiliteDebutDate, p.AlerteVisibiliteDebutDateDuIs, p.AlerteVisibiliteDebutDateDuValeur, p.AlerteVisibiliteDebutDateAuIs, p.AlerteVisibiliteDebutDateAuValeur)
                && Store.IsInRange(x.AlerteVisibiliteFinIs, x.AlerteVisibiliteFinDate, p.AlerteVisibiliteFinDateDuIs, p.AlerteVisibiliteFinDateDuValeur, p.AlerteVisibiliteFinDateAuIs, p.AlerteVisibiliteFinDateAuValeur)))
            .Select(x => new
            {
                x.AlerteUid,
                x.AlerteNom,
                AlerteVisibiliteDebutDate = x.AlerteVisibiliteDebutIs ? x.AlerteVisibiliteDebutDate : (DateTime?)null,
                AlerteVisibiliteFinDate = x.AlerteVisibiliteFinIs ? x.AlerteVisibiliteFinDate : (DateTime?)null,
                x.AlerteOrdre,
            });
}
