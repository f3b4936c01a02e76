/*
 * Declares asynchronous edit and listing operations on Societe records keyed by Guid. Checking an
 * edit DTO yields a bare result, saving it yields a content result that carries an edit DTO, and
 * get and delete need only the Guid.
 */
namespace WelbeNix.Web.Services.Societe
{
    public interface ISocieteService
    {
        Task<GaldeZa.Models.GenericResult> CheckEditDtoAsync(WelbeNix.Common.Dto.Societe.SocieteEditDto societeEditDto);
        Task<GaldeZa.Models.GenericResult> DeleteAsync(Guid societeUid);
        /// <summary>
        /// Takes the same arguments as GetListingAsync, but returns a string in a content result.
        /// </summary>
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadListingToExcelAsync(WelbeNix.Common.Dto.Societe.SocieteListingRequestDto societeListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.Societe.SocieteEditDto>> GetEditDtoAsync(Guid societeUid);
        Task<GaldeZa.Models.ListingData> GetListingAsync(WelbeNix.Common.Dto.Societe.SocieteListingRequestDto societeListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.Societe.SocieteEditDto>> SaveEditDtoAsync(WelbeNix.Common.Dto.Societe.SocieteEditDto societeEditDto);
    }
}
