/*
 * Carries a sender string and a search term, both empty by default.
 */
namespace WelbeNix.Common.Dto.PfUtilisateur;

public class PfUtilisateurListingRequestDto
{
    public string Sender { get; set; } = string.Empty;
    public string SearchTerm { get; set; } = string.Empty;
}
