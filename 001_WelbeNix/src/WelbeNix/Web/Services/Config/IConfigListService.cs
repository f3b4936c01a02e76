/*
 * Declares one listing call that takes only paging and returns ListingData.
 */
using GaldeZa.Dto;
using GaldeZa.Models;

namespace WelbeNix.Web.Services.Config
{
    public interface IConfigListService
    {
        Task<ListingData> GetListingAsync(ListingPagingRequestDto pagingRequestDto);
    }
}
