/*
 * Declares the ThemeApplication operations: a DTO check, delete, edit load, move up and down,
 * save, listing and Excel export.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Application
{
    public interface IThemeApplicationService
    {
        Task<GenericResult> CheckEditDtoAsync(ThemeApplicationEditDto themeApplicationEditDto);



        Task<GenericResult> DeleteAsync(Guid themeApplicationUid);



        /// <summary>
        /// Listing and export take only paging and the user session, with no filter request, unlike
        /// the Actualite, Alerte and Departement services.
        /// </summary>
        Task<GenericContentResult<string>> DownloadListingToExcelAsync(ListingPagingRequestDto pagingRequestDto,
                                                                       UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericContentResult<ThemeApplicationEditDto>> GetEditDtoAsync(Guid themeApplicationUid);



        Task<ListingData> GetListingAsync(ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericResult> MoveDownAsync(Guid themeApplicationUid);



        Task<GenericResult> MoveUpAsync(Guid themeApplicationUid);



        Task<GenericContentResult<ThemeApplicationEditDto>> SaveEditDtoAsync(ThemeApplicationEditDto themeApplicationEditDto);
    }
}
