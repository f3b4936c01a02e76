/*
 * Gives SQL aggregate names for Sum and Avg; CalculatedColumn and LastLevelData return an empty
 * string.
 */
namespace GaldeZa.Enums;

public static class DrillDownFormula
{
    public static string ToSql(DrillDownFormulaEnum value)
    {
        return value switch
        {
            DrillDownFormulaEnum.Sum => "SUM",
            DrillDownFormulaEnum.Avg => "AVG",
            _ => string.Empty
        };
    }
}
