/*
 * One output row: the same LevelIndex, RowUid and RowIdentifierValue trio as
 * DrillDownRowIdentifierRequestDto, plus CSS classes, level text and one text per value column.
 */
namespace GaldeZa.Dto;

public class DrillDownRowResponseDto
{
    public int LevelIndex { get; set; }
    public Guid RowUid { get; set; } = Guid.Empty;
    public string RowIdentifierValue { get; set; } = string.Empty;
    public string RowCssClass { get; set; } = string.Empty;
    public string LevelColumnText { get; set; } = string.Empty;
    public string LevelColumnTextCssClass { get; set; } = string.Empty;
    public List<string> ValueColumnTexts { get; set; } = [];
}
