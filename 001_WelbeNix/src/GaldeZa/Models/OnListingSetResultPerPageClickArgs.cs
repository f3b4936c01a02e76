/*
 * Carries a new page size for a listing and builds a paging request from it, keeping the current
 * sort column and direction; Result50 is used when no size is set.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;

namespace GaldeZa.Models
{
    //Class contenant des paramètres qui sont envoyés à l'exécution de l'action
    public class OnListingSetResultPerPageClickArgs
    {
        public ResultPerPageEnum ResultPerPage { get; set; }

        public OnListingSetResultPerPageClickArgs()
        {
            this.ResultPerPage = ResultPerPageEnum.Result50;
        }

        public ListingPagingRequestDto ToListingPagingRequestDto(ListingPagingResponseDto listingPagingResponseDto)
        {
            // The page index is reset because an index computed for the old page size would point
            // at different rows under the new one.
            return new ListingPagingRequestDto
            {
                PageIndex = 0,//Première page
                ResultPerPage = this.ResultPerPage,
                SortColumnName = listingPagingResponseDto.SortColumnName,
                SortDirection = listingPagingResponseDto.SortDirection
            };
        }
    }
}
