/*
 * Declares the ApplicationQuestion operations as Guid-keyed delete, load, move up and move down,
 * plus a DTO-based check and save and a filtered listing.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Application
{
    public interface IApplicationQuestionService
    {
        //////////////////////////////////////////////////////////////////////
        // METHODS
        //////////////////////////////////////////////////////////////////////

        Task<GenericResult> CheckEditDtoAsync(ApplicationQuestionEditDto applicationQuestionEditDto);



        Task<GenericResult> DeleteAsync(Guid applicationQuestionUid);



        Task<GenericContentResult<ApplicationQuestionEditDto>> GetEditDtoAsync(Guid applicationQuestionUid);



        /// <summary>
        /// The only method here whose result is neither GenericResult nor GenericContentResult; it
        /// is also the only one that needs the current UtilisateurSessionDto.
        /// </summary>
        Task<ListingData> GetListingAsync(ApplicationQuestionListingRequestDto applicationQuestionListingRequestDto,
                                          ListingPagingRequestDto pagingRequestDto,
                                          UtilisateurSessionDto currentUtilisateurSessionDto);



        Task<GenericResult> MoveDownAsync(Guid applicationQuestionUid);



        Task<GenericResult> MoveUpAsync(Guid applicationQuestionUid);



        Task<GenericContentResult<ApplicationQuestionEditDto>> SaveEditDtoAsync(ApplicationQuestionEditDto applicationQuestionEditDto);
    }
}
