/*
 * A List of DrillDownRowIdentifierRequestDto under its own type name.
 */
namespace GaldeZa.Dto;

public class DrillDownRowIdentifierListRequestDto : List<DrillDownRowIdentifierRequestDto>
{
}
