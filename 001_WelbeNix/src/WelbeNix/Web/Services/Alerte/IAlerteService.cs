/*
 * Declares the Alerte operations: delete, edit load and save, move up and move down by Guid, plus
 * a filtered listing and an Excel export. Listing and export share one argument set of filter
 * request, paging request and user session; GetListingAsync is the only method here that returns
 * ListingData rather than a result wrapper.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Alerte;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Alerte
{
    public interface IAlerteService
    {
        Task<GenericResult> DeleteAsync(Guid alerteUid);



        Task<GenericContentResult<string>> DownloadListingToExcelAsync(AlerteListingRequestDto alerteListingRequestDto,
                                                                       ListingPagingRequestDto pagingRequestDto,
                                                                       UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericContentResult<AlerteEditDto>> GetEditDtoAsync(Guid alerteUid);



        Task<ListingData> GetListingAsync(AlerteListingRequestDto alerteListingRequestDto,
                                          ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericResult> MoveDownAsync(Guid alerteUid);



        Task<GenericResult> MoveUpAsync(Guid alerteUid);



        Task<GenericContentResult<AlerteEditDto>> SaveEditDtoAsync(AlerteEditDto alerteEditDto);
    }
}
