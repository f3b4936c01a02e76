/*
 * Holds one Mois and one Annee choice, each given both as an int and as a string.
 */
namespace WelbeNix.Common.Dto.Actualite;

public class ActualitePortailFilterMoisAnneeDto
{
	public int ActualiteIntMois { get; set; }
	public string ActualiteStringMois { get; set; } = string.Empty;
	public int ActualiteIntAnnee { get; set; }
	public string ActualiteStringAnnee { get; set; } = string.Empty;
}
