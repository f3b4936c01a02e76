/*
 * Identifies one row by level index, RowUid (default Guid.Empty) and identifier text.
 */
namespace GaldeZa.Dto;

public class DrillDownRowIdentifierRequestDto
{
    public int LevelIndex { get; set; }
    public Guid RowUid { get; set; } = Guid.Empty;
    public string RowIdentifierValue { get; set; } = string.Empty;
}
