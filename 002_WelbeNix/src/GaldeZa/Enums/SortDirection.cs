/*
 * Maps Ascending to "ASC" and Descending to "DESC"; None or any other value gives an empty string.
 */
namespace GaldeZa.Enums;

public static class SortDirection
{
    public static string ToSql(SortDirectionEnum sortDirection)
    {
        return sortDirection switch
        {
            SortDirectionEnum.Ascending => "ASC",
            SortDirectionEnum.Descending => "DESC",
            _ => string.Empty
        };
    }
}
