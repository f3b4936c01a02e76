/*
 * Records one history entry linking a file and a user as GenericStringItem values. Its date comes
 * from DateTime.Now at construction, so unlike the date-only defaults elsewhere it includes the
 * time of day.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Document;

public class DocumentFichierHistoriqueEditDto
{
    public Guid DocumentFichierHistoriqueUid { get; set; } = Guid.NewGuid();
    public GenericStringItem DocumentFichier { get; set; } = new GenericStringItem();
    public GenericStringItem Utilisateur { get; set; } = new GenericStringItem();
    public DateTime DocumentFichierHistoriqueDate { get; set; } = DateTime.Now;
    public int DocumentFichierHistoriqueValiditeId { get; set; } = 0;
}
