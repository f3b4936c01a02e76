/*
 * Configures the value columns of a drill-down table and turns their percentage widths into CSS
 * width strings. Add fills in a missing format and alignment from per-data-type tables.
 * CalcWidthInPixels spreads the space left after the level column across the value columns.
 * ToDrillDownValueColumnRequestDto sends the column definitions to the server without their
 * subtitles or widths.
 */
using GaldeZa.Dto;
using Enums = GaldeZa.Enums;

namespace GaldeZa.Models
{
    public class DrillDownValueColumn
    {
        public string Title { get; set; } = string.Empty;
        public string SubTitle { get; set; } = string.Empty;
        public string ColumnName { get; set; } = string.Empty;
        public int WidthInPercent { get; set; }
        public int RealWidthInPercent { get; set; }
        public Enums.DataTypeEnum DataType { get; set; } = Enums.DataTypeEnum.String;
        public string DataFormat { get; set; } = string.Empty;
        public Enums.HorizontalAlignmentEnum HorizontalAlignment { get; set; } = Enums.HorizontalAlignmentEnum.Default;
        public Enums.DrillDownFormulaEnum Formula { get; set; } = Enums.DrillDownFormulaEnum.Sum;
        /// <summary>
        /// Despite its name, CalcWidthInPixels stores a percentage string here, such as "28%".
        /// </summary>
        public string WidthInPixels { get; set; } = string.Empty;
    }

    public class DrillDownValueColumnList : List<DrillDownValueColumn>
    {
        /// <summary>
        /// Share of the table width reserved for the level column; the value columns split the
        /// rest, which is 100 minus this value.
        /// </summary>
        public int LevelColumnWidthInPercent { get; set; } = 20;

        public DrillDownValueColumn Add(
            string title
            , string subTitle
            , string columnName
            , Enums.DataTypeEnum dataType
            , string? dataFormat = null
            , Enums.HorizontalAlignmentEnum? horizontalAlignment = null
            , int widthInPercent = 0
            , Enums.DrillDownFormulaEnum formula = Enums.DrillDownFormulaEnum.Sum
        )
        {
            // A null dataFormat or horizontalAlignment is replaced by the entry for dataType in
            // the Enums.DataType lookups; an explicit value is kept, even an empty format string.
            DrillDownValueColumn drillDownValueColumn = new DrillDownValueColumn()
            {
                Title = title
                , SubTitle = subTitle
                , ColumnName = columnName
                , DataType = dataType
                , DataFormat = dataFormat ?? Enums.DataType.DataTypeToDataFormat[dataType]
                , HorizontalAlignment = horizontalAlignment ?? Enums.DataType.DataTypeToHorizontalAlignment[dataType]
                , WidthInPercent = widthInPercent
                , Formula = formula
                , WidthInPixels = string.Empty
                , RealWidthInPercent = 0
            };
            Add(drillDownValueColumn);
            return drillDownValueColumn;
        }

        public void CalcWidthInPixels()
        {
            // An empty list returns early, which also keeps this[0] below from being read on an
            // empty list.
            if (Count == 0) return;
            int totalWidthInPercent = 0;
            foreach (DrillDownValueColumn drillDownValueColumn in this)
            {
                totalWidthInPercent += drillDownValueColumn.WidthInPercent;
            }

            // Widths that do not sum to exactly 100 are all replaced by an equal integer share:
            // 100 / Count uses integer division, so 3 columns get 33 each.
            if (totalWidthInPercent != 100)
            {
                foreach (DrillDownValueColumn drillDownValueColumn in this)
                {
                    drillDownValueColumn.WidthInPercent = Convert.ToInt32(Math.Floor((decimal)(100 / Count)));
                }
            }

            // Scales each width into the space left by the level column. With the default of 20
            // and three 33% columns, each gets 33 * 80 / 100 = 26, and the total is 20 + 78 = 98.
            int totalRealWidthInPercent = LevelColumnWidthInPercent;
            for (int i = 0; i < Count; i++)
            {
                this[i].RealWidthInPercent = this[i].WidthInPercent * (100 - LevelColumnWidthInPercent) / 100;
                totalRealWidthInPercent += this[i].RealWidthInPercent;
            }

            // Gives the rounding remainder to the first column, here 26 + 2 = 28, so the level
            // column and the value columns sum to exactly 100.
            if (totalRealWidthInPercent != 100)
            {
                this[0].RealWidthInPercent += (100 - totalRealWidthInPercent);
            }

            for (int i = 0; i < Count; i++)
            {
                this[i].WidthInPixels = Convert.ToString(this[i].RealWidthInPercent) + "%";
            }
        }

        public List<DrillDownValueColumnRequestDto> ToDrillDownValueColumnRequestDto()
        {
            return ConvertAll<DrillDownValueColumnRequestDto>(x => new DrillDownValueColumnRequestDto()
            {
                Title = x.Title
                , ColumnName = x.ColumnName
                , Formula = x.Formula
                , DataType = x.DataType
                , DataFormat = x.DataFormat
                , HorizontalAlignment = x.HorizontalAlignment
            });
        }
    }
}
