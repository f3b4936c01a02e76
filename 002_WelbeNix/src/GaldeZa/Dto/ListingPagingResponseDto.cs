/*
 * Paging state returned with a listing: current page, page and result totals, page size and sort.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;

namespace GaldeZa.Dto;

public class ListingPagingResponseDto
{
    public int PageIndex { get; set; }
    public int PageCount { get; set; }
    public int ResultCount { get; set; }
    public ResultPerPageEnum ResultPerPage { get; set; } = ResultPerPageEnum.Result50;
    public string SortColumnName { get; set; } = string.Empty;
    public SortDirectionEnum? SortDirection { get; set; }

    /// <summary>
    /// Copies what a follow-up request needs. PageCount and ResultCount are dropped, and PageIndex
    /// always comes across as a non-null value.
    /// </summary>
    public ListingPagingRequestDto ToListingPagingRequestDto()
    {
        return new()
        {
            PageIndex = PageIndex,
            ResultPerPage = ResultPerPage,
            SortColumnName = SortColumnName,
            SortDirection = SortDirection
        };
    }
}
