/*
 * Declares the operations on Actualite items, most keyed by a single Guid; the portal list,
 * listing, export, save and upload calls take a DTO or file instead. Results come back in
 * GenericResult, or in GenericContentResult carrying a DTO or a string, while GetListingAsync
 * returns ListingData unwrapped. Listing and Excel export take the same three arguments: a filter
 * request, a paging request and the current user session.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components.Forms;
using WelbeNix.Common.Dto.Actualite;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Actualite
{
    public interface IActualiteService
    {
        Task<GenericResult> DeleteAsync(Guid actualiteUid);



        /// <summary>
        /// The document and illustration downloads both return a string inside the result rather
        /// than file bytes.
        /// </summary>
        Task<GenericContentResult<string>> DownloadActualiteDocumentFichierAsync(Guid actualiteUid);



        Task<GenericContentResult<string>> DownloadActualiteIllustrationFichierAsync(Guid actualiteUid);



        /// <summary>
        /// Takes exactly the same arguments as GetListingAsync, so an export can reuse the filter
        /// and paging objects already built for the on-screen listing.
        /// </summary>
        Task<GenericContentResult<string>> DownloadListingToExcelAsync(ActualiteListingRequestDto actualiteListingRequestDto,
                                                                       ListingPagingRequestDto pagingRequestDto,
                                                                       UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericContentResult<ActualitePortailListDto>> GetActualitePortailListAsync(ActualiteListRequestPortailDto actualiteListRequestPortailDto);



        Task<GenericContentResult<ActualiteEditDto>> GetEditDtoAsync(Guid actualiteUid);



        Task<ListingData> GetListingAsync(ActualiteListingRequestDto actualiteListingRequestDto,
                                          ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericContentResult<ActualitePortailViewDto>> GetPortailViewDtoAsync(Guid actualiteUid);



        Task<GenericResult> MoveDownAsync(Guid actualiteUid);



        Task<GenericResult> MoveUpAsync(Guid actualiteUid);



        Task<GenericContentResult<ActualiteEditDto>> SaveEditDtoAsync(ActualiteEditDto actualiteEditDto);



        /// <summary>
        /// Both uploads take an IBrowserFile, the Blazor browser file handle, and return a string
        /// rather than a Guid or a DTO.
        /// </summary>
        Task<GenericContentResult<string>> UploadActualiteDocumentFichierAsync(IBrowserFile actualiteDocumentFichierFile);



        Task<GenericContentResult<string>> UploadActualiteIllustrationFichierAsync(IBrowserFile actualiteIllustrationFichierFile);
    }
}
