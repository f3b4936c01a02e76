/*
 * Has no members, so it can fill T of ListingRequestDto when no parameters are needed.
 */
namespace GaldeZa.Dto;

public class ListingRequestEmptyParametersDto
{
}
