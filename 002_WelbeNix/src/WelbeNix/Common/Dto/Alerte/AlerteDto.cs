/*
 * Carries the three displayed parts of an alert: its name, its content and its link URL.
 */
namespace WelbeNix.Common.Dto.Alerte;

public class AlerteDto
{
	public string AlerteNom { get; set; } = string.Empty;
	public string AlerteContent { get; set; } = string.Empty;
	public string AlerteLienUrl { get; set; } = string.Empty;
}
