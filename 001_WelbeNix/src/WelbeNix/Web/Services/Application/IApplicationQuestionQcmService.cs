/*
 * Declares the ApplicationQuestionQcm operations: a DTO check, delete and reordering by Guid, edit
 * load, a filtered listing and a save that returns the saved DTO.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Application
{
    public interface IApplicationQuestionQcmService
    {
        //////////////////////////////////////////////////////////////////////
        // METHODS
        //////////////////////////////////////////////////////////////////////

        Task<GenericResult> CheckEditDtoAsync(ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto);



        Task<GenericResult> DeleteAsync(Guid applicationQuestionQcmUid);



        Task<GenericContentResult<ApplicationQuestionQcmEditDto>> GetEditDtoAsync(Guid applicationQuestionQcmUid);



        /// <summary>
        /// Listing takes a filter request, paging and the current user session, and returns
        /// ListingData directly rather than inside a GenericContentResult.
        /// </summary>
        Task<ListingData> GetListingAsync(ApplicationQuestionQcmListingRequestDto applicationQuestionQcmListingRequestDto,
                                          ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericResult> MoveDownAsync(Guid applicationQuestionQcmUid);



        Task<GenericResult> MoveUpAsync(Guid applicationQuestionQcmUid);



        Task<GenericContentResult<ApplicationQuestionQcmEditDto>> SaveEditDtoAsync(ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto);
    }
}
