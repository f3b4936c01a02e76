/*
 * A List of ListingColumnRequestDto under its own type name.
 */
namespace GaldeZa.Dto;

public class ListingColumnListRequestDto : List<ListingColumnRequestDto>
{
}
