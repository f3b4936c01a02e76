/*
 * One listing row: identifier text, CSS class and cell values, all non-null by default.
 */
namespace GaldeZa.Dto;

public class ListingRowResponseDto
{
    public string RowIdentifierValue { get; set; } = string.Empty;
    public string RowCssClass { get; set; } = string.Empty;
    public ListingCellValueListDto CellValues { get; set; } = new();
}
