/*
 * A List of DrillDownValueColumnRequestDto under its own type name.
 */
namespace GaldeZa.Dto;

public class DrillDownValueColumnListRequestDto : List<DrillDownValueColumnRequestDto>
{
}
