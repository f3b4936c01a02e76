/*
 * Carries one application as shown on the portal: its name, creation date, environment (Production
 * by default), production and test URLs, and logo and illustration files as name, extension and
 * path. ThemeApplicationPortailDto reads EnvironnementApplicationId to tell whether a theme has
 * test or production applications.
 */
using WelbeNix.Common.Enums.Application;

namespace WelbeNix.Common.Dto.Application;

public class ApplicationPortailDto
{
	public Guid ApplicationUid { get; set; } = Guid.Empty;
	public string ApplicationNom { get; set; } = string.Empty;
	public DateTime ApplicationValiditeCreationDate { get; set; } = DateTime.Today;
	public EnvironnementApplicationEnum EnvironnementApplicationId { get; set; } = EnvironnementApplicationEnum.Production;
	public string ApplicationProdUrl { get; set; } = string.Empty;
	public string ApplicationTestUrl { get; set; } = string.Empty;
	public string ApplicationLogoFichierNom { get; set; } = string.Empty;
	public string ApplicationLogoFichierExtension { get; set; } = string.Empty;
	public string ApplicationIllustrationFichierNom { get; set; } = string.Empty;
	public string ApplicationIllustrationFichierExtension { get; set; } = string.Empty;
	public string ApplicationLogoFichierPath { get; set; } = string.Empty;
	public string ApplicationIllustrationFichierPath { get; set; } = string.Empty;
}
