/*
 * Holds the editable state of one application record: names, comment, production and test URLs and
 * flags, mail settings, two responsible-user picks, and a logo and an illustration. Choice values
 * are GenericStringItem objects rather than raw strings or bools. Each image has a stored Nom and
 * Extension plus three upload fields.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using WelbeNix.Common.Enums.Application;

namespace WelbeNix.Common.Dto.Application;

public class ApplicationEditDto
{
    /// <summary>
    /// A new instance gets a fresh random Guid, so every new edit object has its own identity.
    /// Assign it explicitly when editing an existing record.
    /// </summary>
    public Guid ApplicationUid { get; set; } = Guid.NewGuid();
    public GenericStringItem ThemeApplication { get; set; } = new GenericStringItem(Guid.Empty.ToString());
    /// <summary>
    /// Defaults to Partielle through ToGenericStringItem. The theme and responsible-user picks
    /// instead start from the empty Guid's string.
    /// </summary>
    public GenericStringItem ValidationApplication { get; set; } = ValidationApplicationEnum.Partielle.ToGenericStringItem();
    public string ApplicationNom { get; set; } = string.Empty;
    public string ApplicationCommentaire { get; set; } = string.Empty;
    public string ApplicationProdUrl { get; set; } = string.Empty;
    public string ApplicationTestUrl { get; set; } = string.Empty;
    public string ApplicationLogoFichierNom { get; set; } = string.Empty;
    public string ApplicationLogoFichierExtension { get; set; } = string.Empty;
    public string ApplicationIllustrationFichierNom { get; set; } = string.Empty;
    public string ApplicationIllustrationFichierExtension { get; set; } = string.Empty;
    /// <summary>
    /// All three yes/no items start from BooleanHelper.ToIntString(false) and
    /// BooleanHelper.ToOuiNon(false).
    /// </summary>
    public GenericStringItem ApplicationVisibleIs { get; set; } = new GenericStringItem(BooleanHelper.ToIntString(false), BooleanHelper.ToOuiNon(false));
    public GenericStringItem ApplicationActivationSendMailIs { get; set; } = new GenericStringItem(BooleanHelper.ToIntString(false), BooleanHelper.ToOuiNon(false));
    public string ApplicationActivationSendMailObjet { get; set; } = string.Empty;
    public string ApplicationActivationSendMailMessage { get; set; } = string.Empty;
    public GenericStringItem ApplicationActivationSendMailIdentifiantIs { get; set; } = new GenericStringItem(BooleanHelper.ToIntString(false), BooleanHelper.ToOuiNon(false));
    public GenericStringItem ApplicationUtilisateurResponsable { get; set; } = new GenericStringItem(Guid.Empty.ToString());
    public GenericStringItem ApplicationUtilisateurResponsable2 { get; set; } = new GenericStringItem(Guid.Empty.ToString());
    public int ApplicationValiditeId { get; set; } = 0;
    public int ApplicationOrdre { get; set; } = 0;
    public bool ApplicationProdIs { get; set; } = false;
    public bool ApplicationTestIs { get; set; } = false;
    public string ApplicationLogoFichierUserFileName { get; set; } = string.Empty;
    /// <summary>
    /// Starts at FileStateEnum.NoFile, with the user and new file names empty beside it. The
    /// illustration repeats this pattern.
    /// </summary>
    public FileStateEnum ApplicationLogoFichierFileState { get; set; } = FileStateEnum.NoFile;
    public string ApplicationLogoFichierNewFileName { get; set; } = string.Empty;
    public string ApplicationIllustrationFichierUserFileName { get; set; } = string.Empty;
    public FileStateEnum ApplicationIllustrationFichierFileState { get; set; } = FileStateEnum.NoFile;
    public string ApplicationIllustrationFichierNewFileName { get; set; } = string.Empty;
}
