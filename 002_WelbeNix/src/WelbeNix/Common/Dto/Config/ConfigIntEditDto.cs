/*
 * Has the same shape again, holding an int value starting at zero under a byte id of 0 to 255.
 */
namespace WelbeNix.Common.Dto.Config;

public class ConfigIntEditDto
{
    public byte ConfigIntId { get; set; } = 0;
    public string ConfigIntGroupeNom { get; set; } = string.Empty;
    public string ConfigIntNom { get; set; } = string.Empty;
    public int ConfigIntValeur { get; set; } = 0;
}
