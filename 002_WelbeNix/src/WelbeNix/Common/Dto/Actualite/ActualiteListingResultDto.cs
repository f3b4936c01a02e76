/*
 * Holds one row of the news listing: the item's identifier, name and tag text, plus the first and
 * last dates of its visibility.
 */
namespace WelbeNix.Common.Dto.Actualite;

/// <summary>
/// Ligne de la liste des actualités.
/// </summary>
public class ActualiteListingResultDto
{
    public Guid ActualiteUid { get; set; }
    /// <summary>
    /// The text properties start as empty strings, so a row built without them holds no null text.
    /// </summary>
    public string ActualiteNom { get; set; } = string.Empty;
    public string ActualiteTagValeur { get; set; } = string.Empty;
    public DateTime ActualiteVisibiliteDebutDate { get; set; }
    public DateTime ActualiteVisibiliteFinDate { get; set; }
}
