/*
 * Declares the ApplicationQuestionLv operations: checking, deleting, loading, listing, moving and
 * saving. CheckEditDtoAsync and SaveEditDtoAsync take the same DTO, but the check returns only a
 * GenericResult while the save returns the DTO wrapped in GenericContentResult. Apart from listing
 * and that DTO-based pair, every operation takes a single Guid.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Application
{
    public interface IApplicationQuestionLvService
    {
        //////////////////////////////////////////////////////////////////////
        // METHODS
        //////////////////////////////////////////////////////////////////////

        Task<GenericResult> CheckEditDtoAsync(ApplicationQuestionLvEditDto applicationQuestionLvEditDto);



        Task<GenericResult> DeleteAsync(Guid applicationQuestionLvUid);



        Task<GenericContentResult<ApplicationQuestionLvEditDto>> GetEditDtoAsync(Guid applicationQuestionLvUid);



        Task<ListingData> GetListingAsync(ApplicationQuestionLvListingRequestDto applicationQuestionLvListingRequestDto,
                                          ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericResult> MoveDownAsync(Guid applicationQuestionLvUid);



        Task<GenericResult> MoveUpAsync(Guid applicationQuestionLvUid);



        Task<GenericContentResult<ApplicationQuestionLvEditDto>> SaveEditDtoAsync(ApplicationQuestionLvEditDto applicationQuestionLvEditDto);
    }
}
