/*
 * Has the same shape as the boolean setting but holds a decimal value starting at 0.0M. The byte
 * id allows 0 to 255.
 */
namespace WelbeNix.Common.Dto.Config;

public class ConfigDecEditDto
{
    public byte ConfigDecId { get; set; } = 0;
    public string ConfigDecGroupeNom { get; set; } = string.Empty;
    public string ConfigDecNom { get; set; } = string.Empty;
    public decimal ConfigDecValeur { get; set; } = 0.0M;
}
