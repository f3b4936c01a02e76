/*
 * Declares asynchronous operations on Utilisateur records. Add and edit DTOs each have check, get
 * and save calls: checks return a bare result, and saves return the DTO in a content result. A
 * listing and two string-returning downloads share the same filter, paging and session arguments.
 * Separate calls reject or validate a declaration and send mail.
 */
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Utilisateur
{
    public interface IUtilisateurService
    {
        Task<GaldeZa.Models.GenericResult> CheckAddDtoAsync(UtilisateurAddDto utilisateurAddDto);
        Task<GaldeZa.Models.GenericResult> CheckEditDtoAsync(UtilisateurEditDto utilisateurEditDto);
        /// <summary>
        /// Takes a refus DTO rather than an edit DTO and returns only a bare result.
        /// </summary>
        Task<GaldeZa.Models.GenericResult> RejectDeclarationAsync(UtilisateurRefusDto utilisateurRefusDto);
        Task<GaldeZa.Models.GenericResult> DeleteAsync(Guid utilisateurUid);
        /// <summary>
        /// Takes the same arguments as DownloadListingToExcelAsync and GetListingAsync, so only the
        /// name separates the two downloads here.
        /// </summary>
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadCompletToExcelAsync(UtilisateurListingRequestDto utilisateurListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadListingToExcelAsync(UtilisateurListingRequestDto utilisateurListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurAddDto>> GetAddDtoAsync();
        Task<GaldeZa.Models.GenericContentResult<UtilisateurEditDto>> GetEditDtoAsync(Guid utilisateurUid);
        Task<GaldeZa.Models.ListingData> GetListingAsync(UtilisateurListingRequestDto utilisateurListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurAddDto>> SaveAddDtoAsync(UtilisateurAddDto utilisateurAddDto);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurEditDto>> SaveEditDtoAsync(UtilisateurEditDto utilisateurEditDto);
        /// <summary>
        /// Unlike RejectDeclarationAsync, this takes the full edit DTO and returns an edit DTO in a
        /// content result.
        /// </summary>
        Task<GaldeZa.Models.GenericContentResult<UtilisateurEditDto>> ValidateDeclarationAsync(UtilisateurEditDto utilisateurEditDto);

        Task<GaldeZa.Models.GenericResult> UtilisateurSendMailAsync(UtilisateurSendMailDto utilisateurSendMailDto);
    }
}
