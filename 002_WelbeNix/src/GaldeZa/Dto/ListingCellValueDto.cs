/*
 * One listing cell, serialised by System.Text.Json under the short names "c" and "t".
 */
using System.Text.Json.Serialization;

namespace GaldeZa.Dto;

public class ListingCellValueDto
{
    [JsonPropertyName("c")]
    public string? CellCssClass { get; set; }
    [JsonPropertyName("t")]
    public string Text { get; set; } = string.Empty;
}
