/*
 * Declares asynchronous operations on popups keyed by Guid: get, save and delete for an edit DTO,
 * and moving a popup up or down. SavePopupUtilisateurAsync, like the move calls, needs only the
 * Guid and returns a bare result.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Popup
{
    public interface IPopupService
    {
        Task<GenericResult> DeleteAsync(Guid popupUid);
        /// <summary>
        /// Shares its filter, paging and session arguments with GetListingAsync, but returns a
        /// string rather than listing data.
        /// </summary>
        Task<GenericContentResult<string>> DownloadListingToExcelAsync(PopupListingRequestDto popupListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GenericContentResult<PopupEditDto>> GetEditDtoAsync(Guid popupUid);
        Task<ListingData> GetListingAsync(PopupListingRequestDto popupListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GenericResult> MoveDownAsync(Guid popupUid);
        Task<GenericResult> MoveUpAsync(Guid popupUid);
        Task<GenericContentResult<PopupEditDto>> SaveEditDtoAsync(PopupEditDto popupEditDto);
        Task<GenericResult> SavePopupUtilisateurAsync(Guid popupUid);
    }
}
