/*
 * Pairs the table settings a listing needs (CSS classes, sticky flag, checkable rows, columns,
 * actions) with the last server response (paging, rows, total line). GetRequestDto builds the
 * request from the row identifier, the row CSS column and the column list. The caller sends that
 * request and passes the reply to HandleResponse, which stores it and recomputes column alignment
 * and widths. Paging, Rows and Total stay null until a response has been handled.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using System.Collections.Generic;

namespace GaldeZa.Models
{
    //Class contenant toutes les données nécessaires pour affiché une liste à travers GaldeZaListing
    public class ListingData
    {
        public string TableCssClass { get; set; } = string.Empty;

        public bool IsSticky { get; set; } = true;

        public bool IsCheckable { get; set; } = false;
        public List<string> CheckedValues { get; set; } = new List<string>();
        public string CheckableColumnName { get; set; } = string.Empty;

        public string DefaultAction { get; set; } = string.Empty;

        public string TotalTitle { get; set; } = string.Empty;

        public string RowIdentifierColumnName { get; set; } = string.Empty;

        public string RowCssClass { get; set; } = string.Empty;
        public string RowCssClassColumnName { get; set; } = string.Empty;

        public ListingColumnList Columns { get; set; } = new ListingColumnList();
        public ListingActionList Actions { get; set; } = new ListingActionList();

        public ListingPagingResponseDto? Paging { get; set; } = null;
        public ListingRowResponseListDto? Rows { get; set; } = null;
        public ListingCellValueListDto? Total { get; set; } = null;

        /// <summary>
        /// Overload for listings with no filter parameters: it fills Parameters with a new
        /// ListingRequestEmptyParametersDto and otherwise builds the same request as the generic
        /// overload.
        /// </summary>
        public ListingRequestDto<ListingRequestEmptyParametersDto> GetRequestDto(ListingPagingRequestDto pagingRequestDto)
        {
            ListingRequestDto<ListingRequestEmptyParametersDto> requestDto = new ListingRequestDto<ListingRequestEmptyParametersDto>();
            requestDto.RowIdentifierColumnName = this.RowIdentifierColumnName;
            requestDto.RowCssClassColumnName = this.RowCssClassColumnName;
            requestDto.Columns.AddRange(this.Columns.ToListingColumnRequestDto());
            requestDto.Parameters = new ListingRequestEmptyParametersDto();
            requestDto.Paging = pagingRequestDto;
            return requestDto;
        }

        /// <summary>
        /// Columns are appended to the new DTO's own Columns list through
        /// ToListingColumnRequestDto. The paging comes from the caller, for example from one of the
        /// OnListing...ClickArgs conversions.
        /// </summary>
        public ListingRequestDto<T> GetRequestDto<T>(T requestParameters, ListingPagingRequestDto pagingRequestDto)
        {
            ListingRequestDto<T> requestDto = new ListingRequestDto<T>();
            requestDto.RowIdentifierColumnName = this.RowIdentifierColumnName;
            requestDto.RowCssClassColumnName = this.RowCssClassColumnName;
            requestDto.Columns.AddRange(this.Columns.ToListingColumnRequestDto());
            requestDto.Parameters = requestParameters;
            requestDto.Paging = pagingRequestDto;
            return requestDto;
        }

        public void MapListingResponseDto(ListingResponseDto listingResponseDto)
        {
            this.Paging = listingResponseDto.Paging;
            this.Rows = listingResponseDto.Rows;
            this.Total = listingResponseDto.Total;
        }

        /// <summary>
        /// Calling this again discards earlier checks, because CheckedValues is replaced with a new
        /// empty list.
        /// </summary>
        public void SetCheckable(string checkableColumnName)
        {
            this.IsCheckable = true;
            this.CheckableColumnName = checkableColumnName;
            this.CheckedValues = new List<string>();
        }

        /// <summary>
        /// Stores the response before the column calculations run, and runs those calculations
        /// again on every response.
        /// </summary>
        public void HandleResponse(ListingResponseDto listingResponseDto)
        {
            this.MapListingResponseDto(listingResponseDto);
            this.Columns.CalcCellAlignementCssClass();
            this.Columns.CalcWidthInCssPixels();
        }
    }
}
