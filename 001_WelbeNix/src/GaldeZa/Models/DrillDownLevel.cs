/*
 * Describes the hierarchy levels of a drill-down table, one entry per level, and converts them
 * into request DTOs field by field. The Add helper builds a level, appends it and returns it so
 * the caller can adjust it further.
 */
using GaldeZa.Dto;

namespace GaldeZa.Models
{
    public class DrillDownLevel
    {
        public string Title { get; set; } = string.Empty;
        public string RowCssClass { get; set; } = string.Empty;
        public string IdColumnName { get; set; } = string.Empty;
        public string TextColumnName { get; set; } = string.Empty;
        public string LevelColumnTextCssClass { get; set; } = string.Empty;
        public string OrderByColumnName { get; set; } = string.Empty;
    }

    public class DrillDownLevelList : List<DrillDownLevel>
    {
        public DrillDownLevel Add(
            string title
            , string idColumnName
            , string textColumnName
            , string orderByColumnName = ""
            , string rowCssClass = ""
            , string levelColumnTextCssClass = ""
        )
        {
            // The sort column falls back to textColumnName when orderByColumnName is null or
            // empty, so a level sorts by its displayed text unless told otherwise.
            DrillDownLevel drillDownLevel = new DrillDownLevel()
            {
                Title = title
                , RowCssClass = rowCssClass
                , IdColumnName = idColumnName
                , TextColumnName = textColumnName
                , LevelColumnTextCssClass = levelColumnTextCssClass
                , OrderByColumnName = string.IsNullOrEmpty(orderByColumnName) ? textColumnName : orderByColumnName
            };
            Add(drillDownLevel);
            return drillDownLevel;
        }

        public List<DrillDownLevelRequestDto> ToDrillDownLevelRequestDto()
        {
            // Produces one DTO per level, keeping the list order.
            return ConvertAll<DrillDownLevelRequestDto>(x => new DrillDownLevelRequestDto()
            {
                Title = x.Title
                , RowCssClass = x.RowCssClass
                , IdColumnName = x.IdColumnName
                , TextColumnName = x.TextColumnName
                , LevelColumnTextCssClass = x.LevelColumnTextCssClass
                , OrderByColumnName = x.OrderByColumnName
            });
        }
    }
}
