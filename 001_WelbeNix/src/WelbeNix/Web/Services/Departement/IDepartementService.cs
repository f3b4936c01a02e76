/*
 * Declares the Departement operations: a DTO check, delete, edit load, save, a filtered listing
 * and an Excel export; unlike several sibling services it has no MoveUpAsync or MoveDownAsync.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Departement;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Departement
{
    public interface IDepartementService
    {
        Task<GenericResult> CheckEditDtoAsync(DepartementEditDto departementEditDto);



        Task<GenericResult> DeleteAsync(Guid departementUid);



        /// <summary>
        /// Export takes the same filter, paging and session arguments as GetListingAsync and
        /// returns a string inside GenericContentResult.
        /// </summary>
        Task<GenericContentResult<string>> DownloadListingToExcelAsync(DepartementListingRequestDto departementListingRequestDto,
                                                                       ListingPagingRequestDto pagingRequestDto,
                                                                       UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericContentResult<DepartementEditDto>> GetEditDtoAsync(Guid departementUid);



        Task<ListingData> GetListingAsync(DepartementListingRequestDto departementListingRequestDto,
                                          ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);


        Task<GenericContentResult<DepartementEditDto>> SaveEditDtoAsync(DepartementEditDto departementEditDto);
    }
}
