/*
 * Settings made of an environment code and four Adfs values. All are strings that default to empty
 * rather than null.
 */
namespace GaldeZa.Dto;

public class WebAppSettingsDto
{
    public string ApplicationEnvironmentCode { get; set; } = string.Empty;
    public string AdfsDomain { get; set; } = string.Empty;
    public string AdfsResource { get; set; } = string.Empty;
    public string AdfsRedirectUri { get; set; } = string.Empty;
    public string AdfsClientId { get; set; } = string.Empty;
}
