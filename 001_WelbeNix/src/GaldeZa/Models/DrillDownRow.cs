/*
 * Models the rows of a drill-down table as a tree in which each row may hold SubRows, which stay
 * null until children are loaded. Rows are built from response DTOs with their open and selected
 * flags cleared. Three recursive helpers walk the whole tree: one finds a row by uid, one finds
 * the row whose direct children include a uid, and one clears every selection.
 */
using GaldeZa.Dto;

namespace GaldeZa.Models
{
    public class DrillDownRow
    {
        public Guid RowUid { get; set; } = Guid.Empty;
        public string RowIdentifierValue { get; set; } = string.Empty;
        public string RowCssClass { get; set; } = string.Empty;
        public int LevelIndex { get; set; }
        public string LevelColumnText { get; set; } = string.Empty;
        public string LevelColumnTextCssClass { get; set; } = string.Empty;
        public List<string> ValueColumnTexts { get; set; } = new List<string>();

        public bool IsChildrenOpen { get; set; } = false;
        public bool IsSelected { get; set; } = false;
        /// <summary>
        /// Null means no children have been loaded; the search helpers skip such rows.
        /// </summary>
        public DrillDownRowList? SubRows { get; set; } = null;
    }

    public class DrillDownRowList : List<DrillDownRow>
    {
        public static List<DrillDownRow> FromDrillDownRowResponseListDto(DrillDownRowResponseListDto rows)
        {
            // Copies only the data fields; UI state (open, selected, children) always starts
            // cleared, so mapped rows appear collapsed and unselected.
            return rows.ConvertAll<DrillDownRow>(x =>
                new DrillDownRow()
                {
                    RowUid = x.RowUid
                    , RowIdentifierValue = x.RowIdentifierValue
                    , RowCssClass = x.RowCssClass
                    , LevelIndex = x.LevelIndex
                    , LevelColumnText = x.LevelColumnText
                    , LevelColumnTextCssClass = x.LevelColumnTextCssClass
                    , ValueColumnTexts = x.ValueColumnTexts
                    , IsChildrenOpen = false
                    , IsSelected = false
                    , SubRows = null
                }
            );
        }

        /// <summary>
        /// Depth-first search that checks a row before its descendants and returns the first match,
        /// or null when the uid is not found anywhere in the tree.
        /// </summary>
        public static DrillDownRow? FindRowByUid(Guid rowUid, DrillDownRowList drillDownRowList)
        {
            foreach (DrillDownRow drillDownRow in drillDownRowList)
            {
                if (drillDownRow.RowUid == rowUid)
                {
                    return drillDownRow;
                }
                if (drillDownRow.SubRows != null)
                {
                    DrillDownRow? foundRow = FindRowByUid(rowUid, drillDownRow.SubRows);
                    if (foundRow != null)
                    {
                        return foundRow;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the row whose direct SubRows contain the uid, checking a row's children before
        /// it descends into them. A top-level row or an unknown uid gives null, which ends the
        /// ancestor walk in DrillDownData.GetRequestDto.
        /// </summary>
        public static DrillDownRow? FindParentRowByUid(Guid rowUid, DrillDownRowList drillDownRowList)
        {
            foreach (DrillDownRow drillDownRow in drillDownRowList)
            {
                if (drillDownRow.SubRows != null)
                {
                    foreach (DrillDownRow subDrillDownRow in drillDownRow.SubRows)
                    {
                        if (subDrillDownRow.RowUid == rowUid)
                        {
                            return drillDownRow;
                        }
                    }
                    DrillDownRow? foundRow = FindParentRowByUid(rowUid, drillDownRow.SubRows);
                    if (foundRow != null)
                    {
                        return foundRow;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clears IsSelected at every depth, including rows whose parent is not open, as long as
        /// their SubRows are loaded.
        /// </summary>
        public static void UnSelectAllRows(DrillDownRowList drillDownRowList)
        {
            foreach (DrillDownRow drillDownRow in drillDownRowList)
            {
                drillDownRow.IsSelected = false;
                if (drillDownRow.SubRows != null)
                {
                    UnSelectAllRows(drillDownRow.SubRows);
                }
            }
        }
    }
}
