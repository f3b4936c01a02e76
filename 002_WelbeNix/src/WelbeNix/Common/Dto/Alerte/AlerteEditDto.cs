/*
 * Holds an editable alert: a new Guid is generated per instance, and each optional visibility
 * bound is a flag plus a date defaulting to today, alongside an order and a validity id.
 */
namespace WelbeNix.Common.Dto.Alerte;

public class AlerteEditDto
{
	public Guid AlerteUid { get; set; } = Guid.NewGuid();
	public string AlerteNom { get; set; } = string.Empty;
	public string AlerteContent { get; set; } = string.Empty;
	public string AlerteLienUrl { get; set; } = string.Empty;
	public bool AlerteVisibiliteDebutIs { get; set; }
	public DateTime AlerteVisibiliteDebutDate { get; set; } = DateTime.Today;
	public bool AlerteVisibiliteFinIs { get; set; }
	public DateTime AlerteVisibiliteFinDate { get; set; } = DateTime.Today;
	public int AlerteOrdre { get; set; }
	public int AlerteValiditeId { get; set; }
}
