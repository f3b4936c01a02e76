/*
 * One listing column: the source and CSS-class column names, display type (default String),
 * format, alignment (default Left), width percentage and total settings. TotalValue is an untyped
 * object that stays null unless set.
 */
using GaldeZa.Enums;

namespace GaldeZa.Dto;

public class ListingColumnRequestDto
{
    public string Title { get; set; } = string.Empty;
    public string ColumnName { get; set; } = string.Empty;
    public DataTypeEnum DataType { get; set; } = DataTypeEnum.String;
    public string DataFormat { get; set; } = string.Empty;
    public HorizontalAlignmentEnum HorizontalAlignment { get; set; } = HorizontalAlignmentEnum.Left;
    public int WidthInPercent { get; set; }
    public string CellCssClassColumnName { get; set; } = string.Empty;
    public bool HasTotal { get; set; }
    public bool TotalAutoCalc { get; set; }
    public object? TotalValue { get; set; }
}
