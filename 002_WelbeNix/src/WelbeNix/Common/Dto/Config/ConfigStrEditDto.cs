/*
 * Holds one string setting with a byte id, group name, setting name and value, all text starting
 * empty.
 */
using GaldeZa.Enums;

namespace WelbeNix.Common.Dto.Config;

public class ConfigStrEditDto
{
    public byte ConfigStrId { get; set; } = 0;
    public string ConfigStrGroupeNom { get; set; } = string.Empty;
    public string ConfigStrNom { get; set; } = string.Empty;
    public string ConfigStrValeur { get; set; } = string.Empty;
    /// <summary>
    /// The string type defaults to ConfigStrTypeEnum.SingleLine.
    /// </summary>
    public ConfigStrTypeEnum ConfigStrTypeId { get; set; } = ConfigStrTypeEnum.SingleLine;
}
