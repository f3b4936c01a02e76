/*
 * Declares asynchronous edit and listing operations on PfUtilisateur records keyed by Guid.
 * Checking an edit DTO yields a bare result, while saving it yields a content result that carries
 * an edit DTO back. Get and delete need only the Guid.
 */
namespace WelbeNix.Web.Services.PfUtilisateur
{
    public interface IPfUtilisateurService
    {
        Task<GaldeZa.Models.GenericResult> CheckEditDtoAsync(WelbeNix.Common.Dto.PfUtilisateur.PfUtilisateurEditDto pfUtilisateurEditDto);
        Task<GaldeZa.Models.GenericResult> DeleteAsync(Guid pfUtilisateurUid);
        /// <summary>
        /// Takes the same filter DTO, paging request and current session DTO as GetListingAsync,
        /// but returns a string in a content result instead of listing data.
        /// </summary>
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadListingToExcelAsync(WelbeNix.Common.Dto.PfUtilisateur.PfUtilisateurListingRequestDto pfUtilisateurListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.PfUtilisateur.PfUtilisateurEditDto>> GetEditDtoAsync(Guid pfUtilisateurUid);
        Task<GaldeZa.Models.ListingData> GetListingAsync(WelbeNix.Common.Dto.PfUtilisateur.PfUtilisateurListingRequestDto pfUtilisateurListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.PfUtilisateur.PfUtilisateurEditDto>> SaveEditDtoAsync(WelbeNix.Common.Dto.PfUtilisateur.PfUtilisateurEditDto pfUtilisateurEditDto);
    }
}
