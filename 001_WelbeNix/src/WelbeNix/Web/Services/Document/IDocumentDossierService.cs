/*
 * Declares Guid-keyed delete, edit load, move up and move down for DocumentDossier items, plus a
 * save that returns the saved DTO; it offers no check or listing call.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Document;

namespace WelbeNix.Web.Services.Document
{
    public interface IDocumentDossierService
    {
        Task<GenericResult> DeleteAsync(Guid documentDossierUid);



        Task<GenericContentResult<DocumentDossierEditDto>> GetEditDtoAsync(Guid documentDossierUid);



        Task<GenericResult> MoveDownAsync(Guid documentDossierUid);



        Task<GenericResult> MoveUpAsync(Guid documentDossierUid);



        Task<GenericContentResult<DocumentDossierEditDto>> SaveEditDtoAsync(DocumentDossierEditDto documentDossierEditDto);
    }
}
