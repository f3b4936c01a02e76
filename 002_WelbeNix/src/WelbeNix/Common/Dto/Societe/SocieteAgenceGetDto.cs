namespace WelbeNix.Common.Dto.Societe;

/// <summary>
/// Ligne de la liste des agences ; SocieteNomComplet est "code - nom" de la société.
/// </summary>
public class SocieteAgenceGetDto
{
    public Guid SocieteAgenceUid { get; set; }
    public string SocieteAgenceCode { get; set; } = string.Empty;
    public string SocieteAgenceNom { get; set; } = string.Empty;
    public string SocieteNomComplet { get; set; } = string.Empty;
}
