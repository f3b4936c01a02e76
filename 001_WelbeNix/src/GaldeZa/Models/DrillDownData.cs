/*
 * Holds the state of one drill-down table: its level and value-column configuration, display
 * flags, and the tree of rows loaded so far. GetRequestDto packs the configuration, the caller's
 * parameters and the ancestor chain of an optional parent row into a request. HandleResponse
 * stores the returned rows and totals and then recomputes column widths. Rows is shared between
 * them: the ancestor lookup walks it, and each response replaces it.
 */
using GaldeZa.Dto;
using Enums = GaldeZa.Enums;

namespace GaldeZa.Models
{
    public class DrillDownData
    {
        public DrillDownRowList Rows { get; set; }

        public bool HideHeader { get; set; }
        public bool HideTotal { get; set; }
        public List<string> TotalValueColumnTexts { get; set; }
        // Components parameters

        public string TableCssClass { get; set; } = string.Empty;
        public bool IsSticky { get; set; } = true;
        public string LevelColumnTitle { get; set; } = string.Empty;
        public DrillDownLevelList Levels { get; set; } = new DrillDownLevelList();
        public DrillDownValueColumnList ValueColumns { get; set; } = new DrillDownValueColumnList();
        public bool AllowRowClickOnLastLevel { get; set; } = true;
        public bool AutoRemoveOneEntryTopLevel { get; set; }
        public string LevelColumnTotalTitle { get; set; } = string.Empty;

        public DrillDownRequestDto<T> GetRequestDto<T>(T drillDownRequestParametersDto, DrillDownRow parentRow = null)
        {
            DrillDownRequestDto<T> requestDto = new DrillDownRequestDto<T>();
            requestDto.Levels.AddRange(Levels.ToDrillDownLevelRequestDto());
            requestDto.ValueColumns.AddRange(ValueColumns.ToDrillDownValueColumnRequestDto());
            requestDto.HideHeader = HideHeader;
            requestDto.HideTotal = HideTotal;
            requestDto.AutoRemoveOneEntryTopLevel = AutoRemoveOneEntryTopLevel;
            requestDto.Parameters = drillDownRequestParametersDto;

            // Walks up from parentRow to the top level, inserting each identifier at index 0 so
            // the list ends root first: for a row C under B under A it yields A, B, C. The loop
            // ends when FindParentRowByUid returns null for a top-level row, and adds nothing
            // while Rows is still null.
            while (parentRow != null && Rows != null)
            {
                requestDto.ParentRowIdentifiers.Insert(0, new DrillDownRowIdentifierRequestDto()
                {
                    RowUid = parentRow.RowUid
                    , RowIdentifierValue = parentRow.RowIdentifierValue
                    , LevelIndex = parentRow.LevelIndex
                });
                parentRow = DrillDownRowList.FindParentRowByUid(parentRow.RowUid, Rows);
            }

            return requestDto;
        }

        public void MapDrillDownResponseDto(DrillDownResponseDto drillDownResponseDto)
        {
            // Starts a fresh list, dropping any earlier rows together with their loaded SubRows.
            Rows = new DrillDownRowList();
            Rows.AddRange(DrillDownRowList.FromDrillDownRowResponseListDto(drillDownResponseDto.Rows));
            if (!HideTotal && drillDownResponseDto.TotalValueColumnTexts != null)
            {
                TotalValueColumnTexts = drillDownResponseDto.TotalValueColumnTexts;
            }
        }

        public void HandleResponse(DrillDownResponseDto drillDownResponseDto)
        {
            MapDrillDownResponseDto(drillDownResponseDto);
            ValueColumns.CalcWidthInPixels();
        }

    }
}
