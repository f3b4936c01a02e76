/*
 * Carries the column and direction a listing should be sorted by and builds a paging request from
 * them.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;

namespace GaldeZa.Models
{
    //Class contenant des paramètres qui sont envoyés à l'exécution de l'action
    public class OnListingSortClickArgs
    {
        public string ColumnName { get; set; }
        public SortDirectionEnum SortDirection { get; set; }

        public OnListingSortClickArgs()
        {
            this.ColumnName = string.Empty;
            this.SortDirection = SortDirectionEnum.None;
        }

        /// <summary>
        /// Unlike the page-size change, this keeps the current page index as well as the page size.
        /// Sorting while on index 3 therefore requests index 3 of the newly sorted rows.
        /// </summary>
        public ListingPagingRequestDto ToListingPagingRequestDto(ListingPagingResponseDto listingPagingResponseDto)
        {
            return new ListingPagingRequestDto
            {
                PageIndex = listingPagingResponseDto.PageIndex,
                ResultPerPage = listingPagingResponseDto.ResultPerPage,
                SortColumnName = this.ColumnName,
                SortDirection = this.SortDirection
            };
        }
    }
}
