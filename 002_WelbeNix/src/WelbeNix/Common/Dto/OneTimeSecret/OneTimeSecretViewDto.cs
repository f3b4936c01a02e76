/*
 * Pairs a secret's Guid, fresh per instance, with its content string.
 */
namespace WelbeNix.Common.Dto.OneTimeSecret;

public class OneTimeSecretViewDto
{
    public Guid OneTimeSecretUid { get; set; } = Guid.NewGuid();
    public string OneTimeSecretContent { get; set; } = string.Empty;
}
