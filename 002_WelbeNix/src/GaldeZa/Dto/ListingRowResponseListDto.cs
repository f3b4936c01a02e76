/*
 * A List of ListingRowResponseDto under its own type name.
 */
namespace GaldeZa.Dto;

public class ListingRowResponseListDto : List<ListingRowResponseDto>
{
}
