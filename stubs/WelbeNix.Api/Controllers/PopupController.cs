// Stand-in for the WelbeNix API server: portal popups (list, export, edit, order, delete) and the "Ne plus
// afficher" acknowledgement of a user. The list shows the lowest order first, so "MoveUp" lowers the order.
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Popup;

namespace WelbeNix.Api.Controllers;

public class PopupController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<PopupListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<PopupListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Popups")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid popupUid) => Find(popupUid) is { } popup ? Ok(popup) : Refuse("Cette popup n'existe plus.");

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] PopupEditDto dto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (string.IsNullOrWhiteSpace(dto.PopupNom)) return Refuse("Veuillez saisir le nom de la popup.");
        if (string.IsNullOrWhiteSpace(dto.PopupContent)) return Refuse("Veuillez saisir le contenu de la popup.");
        if (dto.PopupVisibiliteDebutIs && dto.PopupVisibiliteFinIs && dto.PopupVisibiliteFinDate.Date < dto.PopupVisibiliteDebutDate.Date)
            return Refuse("La date de fin de visibilité doit être postérieure ou égale à la date de début.");
        var popup = Find(dto.PopupUid);
        if (popup == null)
        {
            popup = new PopupEditDto { PopupUid = dto.PopupUid, PopupValiditeId = Store.NextValiditeId(), PopupOrdre = Store.NextOrdre(Store.Popups, x => x.PopupOrdre) };
            Store.Popups.Add(popup);
        }
        popup.PopupNom = dto.PopupNom.Trim();
        popup.PopupContent = dto.PopupContent;
        popup.PopupLienUrl = dto.PopupLienUrl.Trim();
        popup.PopupVisibiliteDebutIs = dto.PopupVisibiliteDebutIs;
        popup.PopupVisibiliteDebutDate = dto.PopupVisibiliteDebutDate.Date;
        popup.PopupVisibiliteFinIs = dto.PopupVisibiliteFinIs;
        popup.PopupVisibiliteFinDate = dto.PopupVisibiliteFinDate.Date;
        return Ok(popup);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid popupUid) => Move(popupUid, false);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid popupUid) => Move(popupUid, true);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid popupUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        Store.Popups.RemoveAll(x => x.PopupUid == popupUid);
        Store.PopupUtilisateurs.RemoveAll(x => x.PopupUid == popupUid);
        return Ok();
    }

    /// <summary>The signed-in user does not want to see this popup again.</summary>
    [HttpPost]
    public IActionResult SavePopupUtilisateur([FromQuery] Guid popupUid)
    {
        if (Find(popupUid) == null) return Refuse("Cette popup n'existe plus.");
        var utilisateurUid = CurrentUtilisateur.UtilisateurUid;
        if (!Store.PopupUtilisateurs.Exists(x => x.PopupUid == popupUid && x.UtilisateurUid == utilisateurUid))
        {
            Store.PopupUtilisateurs.Add(new PopupUtilisateurEditDto { PopupUid = popupUid, UtilisateurUid = utilisateurUid, PopupUtilisateurDate = DateTime.Now, PopupUtilisateurValiditeId = Store.NextValiditeId() });
        }
        return Ok();
    }

    private PopupEditDto? Find(Guid popupUid) => Store.Popups.Find(x => x.PopupUid == popupUid);

    private IActionResult Move(Guid popupUid, bool higher)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        return Store.SwapOrdre(Store.Popups, x => x.PopupUid == popupUid, x => x.PopupOrdre, (x, o) => x.PopupOrdre = o, higher) ? Ok() : Refuse("Cette popup n'existe plus.");
    }

    private IEnumerable<object> Rows(PopupListingRequestDto? p) =>
        Store.Popups
            .Where(x => p == null || (Listing.Matches(p.SearchTerm, x.PopupNom, x.PopupContent)
                && Store.IsInRange(x.PopupVisibiliteDebutIs, x.PopupVisibiliteDebutDate, p.PopupVisibiliteDebutDateDuIs, p.PopupVisibiliteDebutDateDuValeur, p.PopupVisibiliteDebutDateAuIs, p.PopupVisibiliteDebutDateAuValeur)
                && Store.IsInRange(x.PopupVisibiliteFinIs, x.PopupVisibiliteFinDate, p.PopupVisibiliteFinDateDuIs, p.PopupVisibiliteFinDateDuValeur, p.PopupVisibiliteFinDateAuIs, p.PopupVisibiliteFinDateAuValeur)))
            .Select(x => new
            {
                x.PopupUid,
                x.PopupNom,
                PopupVisibiliteDebutDate = x.PopupVisibiliteDebutIs ? x.PopupVisibiliteDebutDate : (DateTime?)null,
                PopupVisibiliteFinDate = x.PopupVisibiliteFinIs ? x.PopupVisibiliteFinDate : (DateTime?)null,
                x.PopupOrdre,
            });
}
