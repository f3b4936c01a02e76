/*
 * Holds a code, a name and a validity id under a fresh Guid per instance.
 */
using GaldeZa.Helpers;

namespace WelbeNix.Common.Dto.PfUtilisateur;

public class PfUtilisateurEditDto
{
    public Guid PfUtilisateurUid { get; set; } = Guid.NewGuid();
    public string PfUtilisateurCode { get; set; } = string.Empty;
    public string PfUtilisateurNom { get; set; } = string.Empty;
    public int PfUtilisateurValiditeId { get; set; } = 0;

    /// <summary>
    /// Passes the code, the name and " - " as the separator to StringHelper.FormatCode and returns
    /// its result.
    /// </summary>
    public override string ToString()
    {
        return StringHelper.FormatCode(PfUtilisateurCode, PfUtilisateurNom, " - ");
    }
}
