/*
 * Declares the Application operations: checking and saving an edit DTO, deleting and reordering by
 * Guid, downloading and uploading illustration and logo files, and listing or exporting the
 * applications of one theme. Listing, export and edit loading are keyed by themeApplicationUid,
 * and no filter DTO is passed to them.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components.Forms;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Application
{
    public interface IApplicationService
    {
        Task<GenericResult> CheckEditDtoAsync(ApplicationEditDto applicationEditDto);



        Task<GenericResult> DeleteAsync(Guid applicationUid);



        Task<GenericContentResult<string>> DownloadApplicationIllustrationFichierAsync(Guid applicationUid);



        Task<GenericContentResult<string>> DownloadApplicationLogoFichierAsync(Guid applicationUid);



        Task<GenericContentResult<string>> DownloadListingToExcelAsync(Guid themeApplicationUid,
                                                                       ListingPagingRequestDto pagingRequestDto,
                                                                       UtilisateurSessionDto currentUtilisateurSessionDto);



        /// <summary>
        /// applicationUid is the only nullable Guid in this interface, while themeApplicationUid is
        /// always required.
        /// </summary>
        Task<GenericContentResult<ApplicationEditDto>> GetEditDtoAsync(Guid themeApplicationUid, Guid? applicationUid);



        Task<ListingData> GetListingAsync(Guid themeApplicationUid,
                                          ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericResult> MoveDownAsync(Guid applicationUid);



        Task<GenericResult> MoveUpAsync(Guid applicationUid);



        Task<GenericContentResult<ApplicationEditDto>> SaveEditDtoAsync(ApplicationEditDto applicationEditDto);



        /// <summary>
        /// The upload methods take an IBrowserFile and return a string; the matching download
        /// methods also return a string but take the application's Guid instead.
        /// </summary>
        Task<GenericContentResult<string>> UploadApplicationIllustrationFichierAsync(IBrowserFile applicationIllustrationFichierFile);



        Task<GenericContentResult<string>> UploadApplicationLogoFichierAsync(IBrowserFile applicationLogoFichierFile);
    }
}
