namespace WelbeNix.Common.Dto.Societe;

/// <summary>
/// Ligne de la liste des sociétés.
/// </summary>
public class SocieteGetDto
{
    public Guid SocieteUid { get; set; }
    public string SocieteCode { get; set; } = string.Empty;
    public string SocieteNom { get; set; } = string.Empty;
}
