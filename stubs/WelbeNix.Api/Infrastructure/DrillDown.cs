// Stand-in for the WelbeNix API server: the drill-down engine shared by the "*/GetDrillDown",
// "*/GetDrillDownSubRows" and "*/DownloadDrillDownToExcel" URLs. A controller hands it flat rows (objects
// whose properties, or dictionary keys, are the level and value column names); the engine keeps the rows
// under the requested parent rows, groups them by the next level's id column, orders the groups by the
// level's order column and aggregates each value column over the group's rows by its formula.
using GaldeZa.Dto;
using GaldeZa.Enums;

namespace WelbeNix.Api.Infrastructure;

public static class DrillDown
{
    /// <summary>Top-level rows (or those under the request's parent rows) with the totals over all rows.</summary>
    public static DrillDownResponseDto Build<T>(DrillDownRequestDto<T> request, IEnumerable<object> rows)
    {
        var list = rows.ToList();
        return new DrillDownResponseDto
        {
            TotalValueColumnTexts = request.HideTotal ? null : request.ValueColumns.Select(c => Text(c, Aggregate(c, list, false))).ToList(),
            Rows = SubRows(request, list),
        };
    }

    /// <summary>Rows of the level below the request's last parent row (the top level when there is none).</summary>
    public static DrillDownRowResponseListDto SubRows<T>(DrillDownRequestDto<T> request, IEnumerable<object> rows)
    {
        var result = new DrillDownRowResponseListDto();
        var levelIndex = request.ParentRowIdentifiers.Count;
        if (levelIndex >= request.Levels.Count) return result;
        var under = rows.Where(row => request.ParentRowIdentifiers.All(p => p.LevelIndex < request.Levels.Count && Id(row, request.Levels[p.LevelIndex]) == p.RowIdentifierValue));
        var level = request.Levels[levelIndex];
        var lastLevel = levelIndex == request.Levels.Count - 1;
        foreach (var group in Groups(level, under))
        {
            result.Add(new DrillDownRowResponseDto
            {
                LevelIndex = levelIndex,
                RowUid = Guid.NewGuid(),
                RowIdentifierValue = group.Key,
                RowCssClass = level.RowCssClass,
                LevelColumnText = Listing.Format(Listing.GetValue(group.First(), level.TextColumnName), DataTypeEnum.String, null),
                LevelColumnTextCssClass = level.LevelColumnTextCssClass,
                ValueColumnTexts = request.ValueColumns.Select(c => Text(c, Aggregate(c, group.ToList(), lastLevel))).ToList(),
            });
        }
        return result;
    }

    /// <summary>Writes every level (each row followed by its sub-rows) and the total row to an .xlsx; returns its path under /files/.</summary>
    public static string ExportExcel<T>(FileStore fileStore, DrillDownRequestDto<T> request, IEnumerable<object> rows, string name)
    {
        var list = rows.ToList();
        var levelCount = request.Levels.Count;
        var header = request.Levels.Select(x => x.Title).Concat(request.ValueColumns.Select(x => x.Title)).ToList();
        var lines = new List<IReadOnlyList<object?>>();
        void AddLevel(int levelIndex, List<object> under)
        {
            foreach (var group in Groups(request.Levels[levelIndex], under))
            {
                var groupRows = group.ToList();
                lines.Add(Line(levelIndex, Listing.GetValue(groupRows[0], request.Levels[levelIndex].TextColumnName), groupRows, levelIndex == levelCount - 1));
                if (levelIndex + 1 < levelCount) AddLevel(levelIndex + 1, groupRows);
            }
        }
        object?[] Line(int column, object? text, List<object> groupRows, bool lastLevel)
        {
            var line = new object?[header.Count];
            line[column] = text?.ToString();
            for (var c = 0; c < request.ValueColumns.Count; c++)
            {
                var value = Aggregate(request.ValueColumns[c], groupRows, lastLevel);
                line[levelCount + c] = value is decimal d && request.ValueColumns[c].DataType is DataTypeEnum.Byte or DataTypeEnum.Short or DataTypeEnum.Int or DataTypeEnum.Long
                    ? Math.Round(d, MidpointRounding.AwayFromZero) : value;
            }
            return line;
        }
        if (levelCount > 0) AddLevel(0, list);
        if (!request.HideTotal) lines.Add(Line(0, "Total", list, false));
        return Listing.ExportTable(fileStore, name, header, lines);
    }

    /// <summary>
    /// Sum and Avg of the column over the rows (0 for no row); LastLevelData and CalculatedColumn give the
    /// row's own value on the last level and nothing above it.
    /// </summary>
    public static object? Aggregate(DrillDownValueColumnRequestDto column, List<object> rows, bool lastLevel)
    {
        var values = rows.Select(row => Listing.GetValue(row, column.ColumnName)).Where(v => v != null).Select(Convert.ToDecimal).ToList();
        return column.Formula switch
        {
            DrillDownFormulaEnum.Sum => values.Sum(),
            DrillDownFormulaEnum.Avg => values.Count == 0 ? 0m : values.Average(),
            _ => lastLevel && rows.Count > 0 ? Listing.GetValue(rows[0], column.ColumnName) : null,
        };
    }

    private static string Text(DrillDownValueColumnRequestDto column, object? value) => Listing.Format(value, column.DataType, column.DataFormat);

    private static string Id(object row, DrillDownLevelRequestDto level) => Listing.Format(Listing.GetValue(row, level.IdColumnName), DataTypeEnum.String, null);

    private static IEnumerable<IGrouping<string, object>> Groups(DrillDownLevelRequestDto level, IEnumerable<object> rows) =>
        rows.GroupBy(row => Id(row, level))
            .OrderBy(g => Listing.GetValue(g.First(), string.IsNullOrWhiteSpace(level.OrderByColumnName) ? level.TextColumnName : level.OrderByColumnName), Listing.Comparer);
}
