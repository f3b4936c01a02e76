/*
 * Declares document list queries: two take a request DTO and two take a parent folder Guid. The
 * methods with Portail in their name return DocumentListPortailDto, the others DocumentListDto.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Document;

namespace WelbeNix.Web.Services.Document
{
    public interface IDocumentService
    {
        Task<GenericContentResult<DocumentListPortailDto>> GetDocumentListPortailAsync(DocumentListRequestPortailDto documentListRequestPortailDto);



        Task<GenericContentResult<DocumentListDto>> GetFolderAsync(Guid documentDossierParentUid);



        Task<GenericContentResult<DocumentListPortailDto>> GetFolderPortailAsync(Guid documentDossierParentUid);



        Task<GenericContentResult<DocumentListDto>> GetListAsync(DocumentListRequestDto documentListRequestDto);
    }
}
