/*
 * A List of ListingCellValueDto under its own type name.
 */
namespace GaldeZa.Dto;

public class ListingCellValueListDto : List<ListingCellValueDto>
{
}
