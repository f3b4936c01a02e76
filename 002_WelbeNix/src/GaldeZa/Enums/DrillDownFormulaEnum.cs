/*
 * Only Sum and Avg get SQL text from DrillDownFormula.ToSql.
 */
namespace GaldeZa.Enums;

public enum DrillDownFormulaEnum : byte
{
    Sum = 1,
    Avg = 2,
    CalculatedColumn = 3,
    LastLevelData = 4
}
