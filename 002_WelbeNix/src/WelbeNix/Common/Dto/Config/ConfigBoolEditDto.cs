/*
 * Holds one boolean setting under a byte id, with group and setting names. The byte type limits
 * ids to 0 through 255.
 */
namespace WelbeNix.Common.Dto.Config;

public class ConfigBoolEditDto
{
    public byte ConfigBoolId { get; set; } = 0;
    public string ConfigBoolGroupeNom { get; set; } = string.Empty;
    public string ConfigBoolNom { get; set; } = string.Empty;
    public bool ConfigBoolValeur { get; set; } = false;
}
