/*
 * One value column. Formula defaults to Sum, which DrillDownFormula.ToSql turns into "SUM";
 * DataType defaults to Byte and alignment to Left.
 */
using GaldeZa.Enums;

namespace GaldeZa.Dto;

public class DrillDownValueColumnRequestDto
{
    public string Title { get; set; } = string.Empty;
    public string ColumnName { get; set; } = string.Empty;
    public DrillDownFormulaEnum Formula { get; set; } = DrillDownFormulaEnum.Sum;
    public DataTypeEnum DataType { get; set; } = DataTypeEnum.Byte;
    public string DataFormat { get; set; } = string.Empty;
    public HorizontalAlignmentEnum HorizontalAlignment { get; set; } = HorizontalAlignmentEnum.Left;
}
