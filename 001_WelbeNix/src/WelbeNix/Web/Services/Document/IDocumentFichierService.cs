/*
 * Declares the DocumentFichier operations: delete, edit load and reordering by Guid, a DTO save,
 * an upload from an IBrowserFile and two URL lookups. GetDocumentFichierMiniatureUrlAsync and
 * GetDocumentFichierUrlAsync both take the file's Guid and return a string, so the caller chooses
 * which URL it gets by the method it calls.
 */
using GaldeZa.Models;
using Microsoft.AspNetCore.Components.Forms;
using WelbeNix.Common.Dto.Document;

namespace WelbeNix.Web.Services.Document
{
    public interface IDocumentFichierService
    {
        Task<GenericResult> DeleteAsync(Guid documentFichierUid);



        Task<GenericContentResult<string>> GetDocumentFichierMiniatureUrlAsync(Guid documentFichierUid);



        Task<GenericContentResult<string>> GetDocumentFichierUrlAsync(Guid documentFichierUid);



        Task<GenericContentResult<DocumentFichierEditDto>> GetEditDtoAsync(Guid documentFichierUid);



        Task<GenericResult> MoveDownAsync(Guid documentFichierUid);



        Task<GenericResult> MoveUpAsync(Guid documentFichierUid);



        Task<GenericContentResult<DocumentFichierEditDto>> SaveEditDtoAsync(DocumentFichierEditDto documentFichierEditDto);



        Task<GenericContentResult<string>> UploadDocumentFichierAsync(IBrowserFile documentFichierFile);
    }
}
