/*
 * Rows start empty, while TotalValueColumnTexts stays null unless set.
 */
namespace GaldeZa.Dto;

public class DrillDownResponseDto
{
    public List<string>? TotalValueColumnTexts { get; set; }
    public DrillDownRowResponseListDto Rows { get; set; } = new();
}
