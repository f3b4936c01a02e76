/*
 * Paging and sort choice for a listing. PageIndex and SortDirection may be null, and ResultPerPage
 * defaults to fifty.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;

namespace GaldeZa.Dto;

public class ListingPagingRequestDto
{
    public int? PageIndex { get; set; }
    public ResultPerPageEnum ResultPerPage { get; set; } = ResultPerPageEnum.Result50;
    public string SortColumnName { get; set; } = string.Empty;
    public SortDirectionEnum? SortDirection { get; set; }
}
