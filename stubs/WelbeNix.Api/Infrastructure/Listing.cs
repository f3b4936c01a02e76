// Stand-in for the WelbeNix API server: the listing engine shared by every "*/GetListing" URL. A controller
// hands it the rows it may show (filtered by the request's parameters), each row being an object whose
// properties (or dictionary keys) are the column names; the engine sorts by the requested column list and
// direction, pages, and formats each requested column's cell by its data type. The "*ToExcel" URLs run the
// same engine without paging and write a real .xlsx file.
using System.Collections;
using System.Globalization;
using ClosedXML.Excel;
using GaldeZa.Dto;
using GaldeZa.Enums;

namespace WelbeNix.Api.Infrastructure;

/// <summary>
/// Sort runs first for Build and for ExportExcel. It chains OrderBy and ThenBy over the
/// comma-separated column names, using one direction for all of them. Each key comes from GetValue,
/// which matches a dictionary key or a public property regardless of case. Build then pages the
/// sorted list. A page size of zero or less gives one page holding every row. Otherwise the page
/// count is the rounded-up quotient, at least 1, and the requested index is clamped, so 25 rows at
/// 10 per page give 3 pages and index 7 becomes 2. Comparer puts nulls first when ascending.
/// </summary>
public static class Listing
{
    private static readonly CultureInfo French = CultureInfo.GetCultureInfo("fr-FR");

    public static ListingResponseDto Build<T>(ListingRequestDto<T> request, IEnumerable<object> rows)
    {
        var paging = request.Paging ?? new ListingPagingRequestDto();
        var sorted = Sort(rows, paging).ToList();
        var resultPerPage = (int)paging.ResultPerPage;
        var pageCount = resultPerPage <= 0 ? 1 : Math.Max(1, (sorted.Count + resultPerPage - 1) / resultPerPage);
        var pageIndex = Math.Clamp(paging.PageIndex ?? 0, 0, pageCount - 1);
        var page = resultPerPage <= 0 ? sorted : sorted.Skip(pageIndex * resultPerPage).Take(resultPerPage);

        var response = new ListingResponseDto
        {
            Paging = new ListingPagingResponseDto
            {
                PageIndex = pageIndex,
                PageCount = pageCount,
                ResultCount = sorted.Count,
                ResultPerPage = paging.ResultPerPage,
                SortColumnName = paging.SortColumnName,
                SortDirection = paging.SortDirection,
            },
        };
        foreach (var row in page)
        {
            var rowDto = new ListingRowResponseDto
            {
                RowIdentifierValue = Format(GetValue(row, request.RowIdentifierColumnName), DataTypeEnum.String, null),
                RowCssClass = Format(GetValue(row, request.RowCssClassColumnName), DataTypeEnum.String, null),
            };
            foreach (var column in request.Columns)
            {
                rowDto.CellValues.Add(new ListingCellValueDto
                {
                    CellCssClass = string.IsNullOrEmpty(column.CellCssClassColumnName) ? null : Format(GetValue(row, column.CellCssClassColumnName), DataTypeEnum.String, null),
                    Text = Format(GetValue(row, column.ColumnName), column.DataType, column.DataFormat),
                });
            }
            response.Rows.Add(rowDto);
        }
        return response;
    }

    /// <summary>Writes every row (sorted, not paged) of the requested columns to an .xlsx; returns its path under /files/.</summary>
    public static string ExportExcel<T>(FileStore fileStore, ListingRequestDto<T> request, IEnumerable<object> rows, string sheetName)
    {
        var sorted = Sort(rows, request.Paging ?? new ListingPagingRequestDto()).ToList();
        using var workbook = new XLWorkbook();
        var sheet = workbook.Worksheets.Add(SheetName(sheetName));
        for (var c = 0; c < request.Columns.Count; c++)
        {
            sheet.Cell(1, c + 1).Value = request.Columns[c].Title;
            sheet.Cell(1, c + 1).Style.Font.Bold = true;
        }
        for (var r = 0; r < sorted.Count; r++)
        {
            for (var c = 0; c < request.Columns.Count; c++)
            {
                SetCell(sheet.Cell(r + 2, c + 1), GetValue(sorted[r], request.Columns[c].ColumnName), request.Columns[c].DataType, request.Columns[c].DataFormat);
            }
        }
        sheet.Columns().AdjustToContents();
        return fileStore.Write("exports", FileName(sheetName) + ".xlsx", Save(workbook));
    }

    /// <summary>Writes a ready table (header row, then rows of cell values) to an .xlsx; returns its path under /files/.</summary>
    public static string ExportTable(FileStore fileStore, string name, IReadOnlyList<string> header, IEnumerable<IReadOnlyList<object?>> rows)
    {
        using var workbook = new XLWorkbook();
        var sheet = workbook.Worksheets.Add(SheetName(name));
        for (var c = 0; c < header.Count; c++)
        {
            sheet.Cell(1, c + 1).Value = header[c];
            sheet.Cell(1, c + 1).Style.Font.Bold = true;
        }
        var r = 2;
        foreach (var row in rows)
        {
            for (var c = 0; c < row.Count; c++)
            {
                sheet.Cell(r, c + 1).Value = row[c] switch
                {
                    null => Blank.Value,
                    int i => i,
                    long l => l,
                    decimal d => d,
                    double d => d,
                    DateTime d => d,
                    var v => v.ToString(),
                };
            }
            r++;
        }
        sheet.Columns().AdjustToContents();
        return fileStore.Write("exports", FileName(name) + ".xlsx", Save(workbook));
    }

    /// <summary>True when the search term is empty or one of the values contains it (case and accents ignored).</summary>
    public static bool Matches(string? searchTerm, params string?[] values)
    {
        if (string.IsNullOrWhiteSpace(searchTerm)) return true;
        var term = GaldeZa.Helpers.StringAccentHelper.RemoveAccent(searchTerm.Trim());
        return values.Any(v => v != null && GaldeZa.Helpers.StringAccentHelper.RemoveAccent(v).Contains(term, StringComparison.OrdinalIgnoreCase));
    }

    public static object? GetValue(object row, string? columnName)
    {
        if (string.IsNullOrWhiteSpace(columnName)) return null;
        if (row is IDictionary dictionary)
        {
            foreach (DictionaryEntry entry in dictionary)
            {
                if (string.Equals(entry.Key.ToString(), columnName, StringComparison.OrdinalIgnoreCase)) return entry.Value;
            }
            return null;
        }
        return row.GetType().GetProperty(columnName.Trim(), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase)?.GetValue(row);
    }

    /// <summary>Sorts by the comma-separated column list; the direction applies to every column (none given: ascending).</summary>
    public static IEnumerable<object> Sort(IEnumerable<object> rows, ListingPagingRequestDto paging)
    {
        var columns = (paging.SortColumnName ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (columns.Length == 0) return rows;
        var descending = paging.SortDirection == SortDirectionEnum.Descending;
        IOrderedEnumerable<object>? ordered = null;
        foreach (var column in columns)
        {
            Func<object, object?> key = row => GetValue(row, column);
            ordered = ordered == null
                ? (descending ? rows.OrderByDescending(key, Comparer) : rows.OrderBy(key, Comparer))
                : (descending ? ordered.ThenByDescending(key, Comparer) : ordered.ThenBy(key, Comparer));
        }
        return ordered!;
    }

    /// <summary>Texts compare without case or accents (French order); other values by their own order.</summary>
    public static readonly IComparer<object?> Comparer = Comparer<object?>.Create((a, b) =>
    {
        if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
        if (a is string sa && b is string sb) return French.CompareInfo.Compare(sa, sb, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);
        if (a is IComparable ca && a.GetType() == b.GetType()) return ca.CompareTo(b);
        return French.CompareInfo.Compare(a.ToString(), b.ToString(), CompareOptions.IgnoreCase);
    });

    /// <summary>Cell text by data type; the data format may override the type's default format.</summary>
    public static string Format(object? value, DataTypeEnum dataType, string? dataFormat)
    {
        if (value == null) return string.Empty;
        var format = string.IsNullOrWhiteSpace(dataFormat) || dataFormat.StartsWith('@')
            ? (DataType.DataTypeToDataFormat.TryGetValue(dataType, out var defaultFormat) ? defaultFormat : string.Empty)
            : dataFormat;
        switch (value)
        {
            case bool b:
                return DataType.GetBooleanTextValue(b, dataFormat ?? string.Empty);
            case DateTime d:
                if (d == DateTime.MinValue) return string.Empty;
                return d.ToString(string.IsNullOrEmpty(format) || dataType is not (DataTypeEnum.Date or DataTypeEnum.DateTime) ? "dd/MM/yyyy HH:mm" : format, French);
            case IFormattable f when value is byte or short or int or long or decimal or double or float:
                return string.IsNullOrEmpty(format) ? f.ToString(null, French) : f.ToString(format, French);
            case Enum e:
                return Convert.ToInt64(e).ToString(French);
            default:
                return value.ToString() ?? string.Empty;
        }
    }

    private static void SetCell(IXLCell cell, object? value, DataTypeEnum dataType, string? dataFormat)
    {
        switch (value)
        {
            case null:
                return;
            case DateTime d when d != DateTime.MinValue:
                cell.Value = d;
                cell.Style.DateFormat.Format = dataType == DataTypeEnum.DateTime ? "dd/mm/yyyy hh:mm" : "dd/mm/yyyy";
                return;
            case byte or short or int or long:
                cell.Value = Convert.ToInt64(value);
                return;
            case decimal or double or float:
                cell.Value = Convert.ToDecimal(value);
                return;
            default:
                cell.Value = Format(value, dataType, dataFormat);
                return;
        }
    }

    private static byte[] Save(XLWorkbook workbook)
    {
        using var stream = new MemoryStream();
        workbook.SaveAs(stream);
        return stream.ToArray();
    }

    private static string SheetName(string name)
    {
        var clean = string.Concat(name.Where(ch => !"[]:*?/\\".Contains(ch))).Trim();
        return string.IsNullOrEmpty(clean) ? "Export" : clean[..Math.Min(31, clean.Length)];
    }

    private static string FileName(string name)
    {
        var clean = string.Concat(name.Split(Path.GetInvalidFileNameChars())).Trim();
        return string.IsNullOrEmpty(clean) ? "export" : clean;
    }
}
