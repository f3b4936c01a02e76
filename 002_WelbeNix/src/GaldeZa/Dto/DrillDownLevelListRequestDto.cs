/*
 * A List of DrillDownLevelRequestDto under its own type name.
 */
namespace GaldeZa.Dto;

public class DrillDownLevelListRequestDto : List<DrillDownLevelRequestDto>
{
}
