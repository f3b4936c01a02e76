/*
 * Carries the page index chosen in a listing and turns it into a paging request that keeps the
 * page size and sort from the last paging response.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;

namespace GaldeZa.Models
{
    //Class contenant des paramètres qui sont envoyés à l'exécution de l'action
    public class OnListingGotoPageClickArgs
    {
        public int PageIndex { get; set; }

        public OnListingGotoPageClickArgs()
        {
            // If PageIndex is never set, this -1 is copied into the request unchanged.
            this.PageIndex = -1;
        }

        public ListingPagingRequestDto ToListingPagingRequestDto(ListingPagingResponseDto listingPagingResponseDto)
        {
            return new ListingPagingRequestDto
            {
                PageIndex = this.PageIndex,
                ResultPerPage = listingPagingResponseDto.ResultPerPage,
                SortColumnName = listingPagingResponseDto.SortColumnName,
                SortDirection = listingPagingResponseDto.SortDirection
            };
        }
    }
}
