/*
 * Describes one drill-down level: title, the columns it reads and orders by, and CSS classes.
 * Every string defaults to empty, never null.
 */
namespace GaldeZa.Dto;

public class DrillDownLevelRequestDto
{
    public string Title { get; set; } = string.Empty;
    public string RowCssClass { get; set; } = string.Empty;
    public string IdColumnName { get; set; } = string.Empty;
    public string TextColumnName { get; set; } = string.Empty;
    public string LevelColumnTextCssClass { get; set; } = string.Empty;
    public string OrderByColumnName { get; set; } = string.Empty;
}
