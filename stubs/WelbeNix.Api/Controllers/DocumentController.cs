// Stand-in for the WelbeNix API server: the document library lists (admin: every item; portal: visible items only).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Document;

namespace WelbeNix.Api.Controllers;

public class DocumentController : StandInController
{
    /// <summary>Sender "search" with a term: matching names across the tree; otherwise the children of the parent folder.</summary>
    [HttpPost]
    public IActionResult GetList([FromBody] DocumentListRequestDto request) =>
        RefuseUnlessAdministrateur() ?? List(request.Sender, request.SearchTerm, request.DocumentDossierParentUid);

    [HttpPost]
    public IActionResult GetFolder([FromQuery] Guid documentDossierParentUid) =>
        RefuseUnlessAdministrateur() ?? List(string.Empty, string.Empty, documentDossierParentUid);

    [HttpPost]
    public IActionResult GetDocumentListPortail([FromBody] DocumentListRequestPortailDto request) =>
        ListPortail(request.Sender, request.SearchTerm, request.DocumentDossierParentUid);

    [HttpPost]
    public IActionResult GetFolderPortail([FromQuery] Guid documentDossierParentUid) =>
        ListPortail(string.Empty, string.Empty, documentDossierParentUid);

    private IActionResult List(string sender, string searchTerm, Guid parentUid)
    {
        if (Items(sender, searchTerm, parentUid, false) is not (var dossiers, var fichiers)) return Refuse("Ce dossier n'existe plus.");
        return Ok(new DocumentListDto
        {
            DocumentDossierDtos = dossiers.Cast<DocumentDossierDto>().ToList(),
            DocumentFichierDtos = fichiers.Select(x =>
            {
                x.DocumentFichierHistoriqueNb = Store.DocumentFichierHistoriques.Count(h => h.DocumentFichierUid == x.DocumentFichierUid);
                return (DocumentFichierDto)x;
            }).ToList(),
            Breadcrumbs = Store.DocumentBreadcrumbs(Searching(sender, searchTerm) ? Guid.Empty : parentUid),
        });
    }

    private IActionResult ListPortail(string sender, string searchTerm, Guid parentUid)
    {
        if (Items(sender, searchTerm, parentUid, true) is not (var dossiers, var fichiers)) return Refuse("Ce dossier n'existe plus.");
        return Ok(new DocumentListPortailDto
        {
            DocumentDossierPortailDtos = dossiers.Select(x => new DocumentDossierPortailDto
            {
                DocumentDossierUid = x.DocumentDossierUid, DocumentDossierParentUid = x.DocumentDossierParentUid, DocumentDossierNom = x.DocumentDossierNom,
            }).ToList(),
            DocumentFichierPortailDtos = fichiers.Select(x => new DocumentFichierPortailDto
            {
                DocumentFichierUid = x.DocumentFichierUid, TypeDocumentFichierId = x.TypeDocumentFichierId, DocumentDossierParentUid = x.DocumentDossierParentUid,
                DocumentFichierNom = x.DocumentFichierNom, DocumentFichierFichierNom = x.DocumentFichierFichierNom, DocumentFichierFichierExtension = x.DocumentFichierFichierExtension,
                DocumentFichierFichierMiniatureNom = x.DocumentFichierFichierMiniatureNom, DocumentFichierFichierMiniatureExtension = x.DocumentFichierFichierMiniatureExtension,
                DocumentFichierPoids = x.DocumentFichierPoids, DocumentFichierValiditeCreationDate = x.DocumentFichierValiditeCreationDate,
                DocumentFichierFichierMiniatureUrl = x.ImageIs ? AbsoluteUrl(x.Path) : string.Empty,
            }).ToList(),
            Breadcrumbs = Store.DocumentBreadcrumbs(Searching(sender, searchTerm) ? Guid.Empty : parentUid),
        });
    }

    private static bool Searching(string sender, string searchTerm) => sender == "search" && !string.IsNullOrWhiteSpace(searchTerm);

    /// <summary>Folders and files to show, in their order; null when the folder does not exist (or is hidden from the portal).</summary>
    private (List<DocumentDossier>, List<DocumentFichier>)? Items(string sender, string searchTerm, Guid parentUid, bool portail)
    {
        if (Searching(sender, searchTerm))
            return (Store.DocumentDossiers.Where(x => Listing.Matches(searchTerm, x.DocumentDossierNom) && (!portail || Store.DocumentDossierPortailIs(x.DocumentDossierUid)))
                        .OrderBy(x => x.DocumentDossierNom, Listing.Comparer).ToList(),
                    Store.DocumentFichiers.Where(x => Listing.Matches(searchTerm, x.DocumentFichierNom) && (!portail || Store.DocumentFichierPortailIs(x)))
                        .OrderBy(x => x.DocumentFichierNom, Listing.Comparer).ToList());
        if (parentUid != Guid.Empty && (portail ? !Store.DocumentDossierPortailIs(parentUid) : Store.DocumentDossierPath(parentUid).Count == 0)) return null;
        return (Store.DocumentDossiers.Where(x => x.DocumentDossierParentUid == parentUid && (!portail || x.DocumentDossierVisibleIs)).OrderBy(x => x.DocumentDossierOrdre).ToList(),
                Store.DocumentFichiers.Where(x => x.DocumentDossierParentUid == parentUid && (!portail || x.DocumentFichierVisibleIs)).OrderBy(x => x.DocumentFichierOrdre).ToList());
    }
}
