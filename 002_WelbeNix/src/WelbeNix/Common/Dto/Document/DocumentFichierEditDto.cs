/*
 * Editable file state. Type, parent folder and visibility are GenericStringItem choices, and the
 * stored file fields sit beside upload fields: the user's file name, a FileStateEnum and a new
 * file name.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using WelbeNix.Common.Enums.TypeDocumentFichier;

namespace WelbeNix.Common.Dto.Document;

public class DocumentFichierEditDto
{
    /// <summary>
    /// Each new instance gets its own random Guid.
    /// </summary>
    public Guid DocumentFichierUid { get; set; } = Guid.NewGuid();
    /// <summary>
    /// Starts from TypeDocumentFichierEnum.Document via ToGenericStringItem, matching the enum
    /// default on the display shapes.
    /// </summary>
    public GenericStringItem TypeDocumentFichier { get; set; } = TypeDocumentFichierEnum.Document.ToGenericStringItem();
    public GenericStringItem DocumentDossierParent { get; set; } = new GenericStringItem(Guid.Empty.ToString());
    public string DocumentFichierNom { get; set; } = string.Empty;
    public string DocumentFichierFichierNom { get; set; } = string.Empty;
    public string DocumentFichierFichierExtension { get; set; } = string.Empty;
    public int DocumentFichierPoids { get; set; } = 0;
    public GenericStringItem DocumentFichierVisibleIs { get; set; } = new GenericStringItem(BooleanHelper.ToIntString(false), BooleanHelper.ToOuiNon(false));
    public int DocumentFichierOrdre { get; set; } = 0;
    public int DocumentFichierValiditeId { get; set; } = 0;
    public string DocumentFichierUserFileName { get; set; } = string.Empty;
    /// <summary>
    /// Starts at FileStateEnum.NoFile, with both file name fields beside it empty.
    /// </summary>
    public FileStateEnum DocumentFichierFileState { get; set; } = FileStateEnum.NoFile;
    public string DocumentFichierNewFileName { get; set; } = string.Empty;
}
