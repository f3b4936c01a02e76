/*
 * Defines the columns of a listing grid and prepares their display values. Add builds a column,
 * fills in a missing subtitle or format, appends it and returns it. ToListingColumnRequestDto
 * sends the server a subset of each column's fields. CalcWidthInCssPixels and
 * CalcCellAlignementCssClass write WidthInCssPixels and AlignementCssClass, which stay null until
 * those methods run.
 */
using GaldeZa.Dto;
using WelbeNix.Web.Components.Shared.AutoComplete;
using Enums = GaldeZa.Enums;

namespace GaldeZa.Models
{
    public class ListingColumn
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string ColumnName { get; set; }
        public Enums.DataTypeEnum DataType { get; set; }
        public string DataFormat { get; set; }
        public Enums.HorizontalAlignmentEnum HorizontalAlignment { get; set; }
        public int WidthInPercent { get; set; }
        public bool AllowSorting { get; set; }
        public bool HasTotal { get; set; }
        public bool TotalAutoCalc { get; set; }
        public object TotalValue { get; set; }
        public string HeaderCellCssClass { get; set; }
        public string TotalCellCssClass { get; set; }
        public string CellCssClass { get; set; }
        public string CellCssClassColumnName { get; set; }

        /// <summary>
        /// Set only by CalcWidthInCssPixels; it holds a percentage string such as "25%", not
        /// pixels.
        /// </summary>
        public string WidthInCssPixels { get; set; }
        public string AlignementCssClass { get; set; }

        /// <summary>
        /// Sorting and automatic totals are on by default; the total value and all CSS class fields
        /// start null, while the text fields start empty.
        /// </summary>
        public ListingColumn()
        {
            Title = string.Empty;
            SubTitle = string.Empty;
            ColumnName = string.Empty;
            DataType = Enums.DataTypeEnum.Unknown;
            DataFormat = string.Empty;
            HorizontalAlignment = Enums.HorizontalAlignmentEnum.Default;
            WidthInPercent = 0;
            AllowSorting = true;
            HasTotal = false;
            TotalAutoCalc = true;
            TotalValue = null;
            HeaderCellCssClass = null;
            TotalCellCssClass = null;
            CellCssClass = null;
            CellCssClassColumnName = null;
            WidthInCssPixels = null;
            AlignementCssClass = null;

        }

    }

    public class ListingColumnList : List<ListingColumn>
    {
        public ListingColumnList()
        {
        }

        public ListingColumn Add(
            string title
            , string subTitle
            , string columnName
            , Enums.DataTypeEnum dataType
            , string dataFormat = null
            , Enums.HorizontalAlignmentEnum horizontalAlignment = Enums.HorizontalAlignmentEnum.Default
            , int widthInPercent = 0
            , bool allowSorting = true
            , bool hasTotal = false
            , bool totalAutoCalc = true
            , object totalValue = null
            , string headerCellCssClass = null
            , string totalCellCssClass = null
            , string cellCssClass = null
            , string cellCssClassColumnName = null
        )
        {
            // A null subTitle becomes empty and a null dataFormat is looked up by dataType, but
            // horizontalAlignment is used as passed, so Default stays Default instead of taking a
            // per-type alignment.
            ListingColumn listingColumn = new ListingColumn()
            {
                Title = title
                , SubTitle = subTitle is not null ? subTitle : string.Empty
                , ColumnName = columnName
                , DataType = dataType
                , DataFormat = dataFormat is not null ? dataFormat : Enums.DataType.DataTypeToDataFormat[dataType]
                , HorizontalAlignment = horizontalAlignment
                , WidthInPercent = widthInPercent
                , AllowSorting = allowSorting
                , HasTotal = hasTotal
                , TotalAutoCalc = totalAutoCalc
                , TotalValue = totalValue
                , HeaderCellCssClass = headerCellCssClass
                , TotalCellCssClass = totalCellCssClass
                , CellCssClass = cellCssClass
                , CellCssClassColumnName = cellCssClassColumnName
            };
            Add(listingColumn);
            return listingColumn;
        }

        public List<ListingColumnRequestDto> ToListingColumnRequestDto()
        {
            // The subtitle, the sorting flag and the cell, header and total CSS classes are not
            // sent; only the CSS class column name is, with null turned into an empty string.
            return ConvertAll<ListingColumnRequestDto>(x => new ListingColumnRequestDto()
            {
                Title = x.Title
                , ColumnName = x.ColumnName
                , DataType = x.DataType
                , DataFormat = x.DataFormat
                , HorizontalAlignment = x.HorizontalAlignment
                , WidthInPercent = x.WidthInPercent
                , HasTotal = x.HasTotal
                , TotalAutoCalc = x.TotalAutoCalc
                , TotalValue = x.TotalValue
                , CellCssClassColumnName = x.CellCssClassColumnName is not null ? x.CellCssClassColumnName : string.Empty
            });
        }

        public void CalcWidthInCssPixels()
        {
            // An empty list returns early, so there is no division by zero below.
            if (Count == 0) return;
            int totalWidthInPercent = 0;
            foreach (ListingColumn listingColumn in this)
            {
                totalWidthInPercent += listingColumn.WidthInPercent;
            }
            // Widths that do not sum to exactly 100 become an equal integer share with no
            // remainder correction: 3 columns get 33% each, 99% in all.
            if (totalWidthInPercent != 100)
            {
                foreach (ListingColumn listingColumn in this)
                {
                    listingColumn.WidthInPercent = Convert.ToInt32(Math.Floor((decimal)(100 / Count)));
                }
            }

            foreach (ListingColumn listingColumn in this)
            {
                listingColumn.WidthInCssPixels = Convert.ToString(listingColumn.WidthInPercent) + "%";
            }
        }

        public void CalcCellAlignementCssClass()
        {
            foreach (ListingColumn listingColumn in this)
            {
                // Only a non-default alignment gets a class, built by
                // Enums.HorizontalAlignment.ToCssClass with the "txt-" prefix; Default yields an
                // empty string, never null, once this has run.
                if (listingColumn.HorizontalAlignment != Enums.HorizontalAlignmentEnum.Default)
                {
                    listingColumn.AlignementCssClass = Enums.HorizontalAlignment.ToCssClass(listingColumn.HorizontalAlignment, "txt-");
                }
                else
                {
                    listingColumn.AlignementCssClass = string.Empty;
                }
            }
        }

    }
}
