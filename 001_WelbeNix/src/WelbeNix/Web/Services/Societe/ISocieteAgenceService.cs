/*
 * Declares asynchronous edit and listing operations on SocieteAgence records keyed by Guid.
 * Checking an edit DTO yields a bare result, saving it yields a content result that carries an
 * edit DTO, and get and delete need only the Guid.
 */
namespace WelbeNix.Web.Services.Societe
{
    public interface ISocieteAgenceService
    {
        Task<GaldeZa.Models.GenericResult> CheckEditDtoAsync(WelbeNix.Common.Dto.Societe.SocieteAgenceEditDto societeAgenceEditDto);
        Task<GaldeZa.Models.GenericResult> DeleteAsync(Guid societeAgenceUid);
        /// <summary>
        /// Takes the same arguments as GetListingAsync, but the result is a string in a content
        /// result rather than listing data.
        /// </summary>
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadListingToExcelAsync(WelbeNix.Common.Dto.Societe.SocieteAgenceListingRequestDto societeAgenceListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.Societe.SocieteAgenceEditDto>> GetEditDtoAsync(Guid societeAgenceUid);
        Task<GaldeZa.Models.ListingData> GetListingAsync(WelbeNix.Common.Dto.Societe.SocieteAgenceListingRequestDto societeAgenceListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.Societe.SocieteAgenceEditDto>> SaveEditDtoAsync(WelbeNix.Common.Dto.Societe.SocieteAgenceEditDto societeAgenceEditDto);
    }
}
