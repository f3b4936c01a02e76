/*
 * Carries the portal's list filters: a sender, a search term, and month and year picks whose Id
 * starts as "0" with empty text.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Actualite;

public class ActualiteListRequestPortailDto
{
	public string Sender { get; set; } = string.Empty;
	public string SearchTerm { get; set; } = string.Empty;
	public GenericStringItem ActualiteDateMois { get; set; } = new GenericStringItem(0.ToString(), string.Empty);
	public GenericStringItem ActualiteDateAnnee { get; set; } = new GenericStringItem(0.ToString(), string.Empty);
}
