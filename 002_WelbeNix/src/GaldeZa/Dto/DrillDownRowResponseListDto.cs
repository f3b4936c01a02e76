/*
 * A List of DrillDownRowResponseDto under its own type name.
 */
namespace GaldeZa.Dto;

public class DrillDownRowResponseListDto : List<DrillDownRowResponseDto>
{
}
