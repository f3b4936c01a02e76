/*
 * Editable folder state. Unlike the display shape, the parent and visibility are GenericStringItem
 * choices, and a new instance gets a fresh Guid instead of Guid.Empty.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Document;

public class DocumentDossierEditDto
{
    public Guid DocumentDossierUid { get; set; } = Guid.NewGuid();
    public GenericStringItem DocumentDossierParent { get; set; } = new GenericStringItem(Guid.Empty.ToString());
    public string DocumentDossierNom { get; set; } = string.Empty;
    /// <summary>
    /// Starts from the false values given by BooleanHelper.ToIntString and BooleanHelper.ToOuiNon.
    /// </summary>
    public GenericStringItem DocumentDossierVisibleIs { get; set; } = new GenericStringItem(BooleanHelper.ToIntString(false), BooleanHelper.ToOuiNon(false));
    public int DocumentDossierOrdre { get; set; } = 0;
    public int DocumentDossierValiditeId { get; set; } = 0;
}
