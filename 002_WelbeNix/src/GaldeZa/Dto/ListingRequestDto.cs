/*
 * Listing request with identifier and CSS column names, a column list and paging, all non-null by
 * default. Caller-specific Parameters of type T stay null unless set.
 */
namespace GaldeZa.Dto;

public class ListingRequestDto<T>
{
    public string RowIdentifierColumnName { get; set; } = string.Empty;
    public string RowCssClassColumnName { get; set; } = string.Empty;
    public ListingColumnListRequestDto Columns { get; set; } = new();
    public ListingPagingRequestDto Paging { get; set; } = new();

    public T? Parameters { get; set; }
}
