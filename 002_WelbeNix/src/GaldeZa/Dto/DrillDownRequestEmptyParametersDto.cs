/*
 * Has no members, so it can fill T of DrillDownRequestDto when no parameters are needed.
 */
namespace GaldeZa.Dto;

public class DrillDownRequestEmptyParametersDto
{
}
