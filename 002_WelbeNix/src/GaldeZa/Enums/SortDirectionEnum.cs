/*
 * None (0) yields empty SQL text from SortDirection.ToSql.
 */
namespace GaldeZa.Enums;

public enum SortDirectionEnum : byte
{
    None = 0,
    Ascending = 1,
    Descending = 2
}
