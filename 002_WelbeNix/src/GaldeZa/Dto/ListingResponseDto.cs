/*
 * Total stays null unless set, while Paging and Rows start as empty objects.
 */
namespace GaldeZa.Dto;

public class ListingResponseDto
{
    public ListingCellValueListDto? Total { get; set; }
    public ListingPagingResponseDto Paging { get; set; } = new();
    public ListingRowResponseListDto Rows { get; set; } = new();
}
