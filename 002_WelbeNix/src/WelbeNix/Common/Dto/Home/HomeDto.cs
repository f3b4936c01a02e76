/*
 * Gathers the home data in one object: three support GenericStringItem entries; popup, alert, news
 * preview, application theme and pending-application lists; and two pending counts. Every list
 * starts empty. The two query methods read only the theme list, and the stored flags beside them
 * are set from outside.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Actualite;
using WelbeNix.Common.Dto.Alerte;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Common.Dto.Home;

public class HomeDto
{
    public GenericStringItem HomeSupportOasis { get; set; } = new GenericStringItem();
    public GenericStringItem HomeSupportObvorio { get; set; } = new GenericStringItem();
    public GenericStringItem HomeSupportChat { get; set; } = new GenericStringItem();
    public List<PopupPortailEditDto> PopupPortailEditDtos { get; set; } = new List<PopupPortailEditDto>();
    public List<AlerteDto> AlerteDtos { get; set; } = new List<AlerteDto>();
    public List<ActualitePortailPreviewDto> ActualitePortailPreviewDtos { get; set; } = new List<ActualitePortailPreviewDto>();
    public List<ThemeApplicationPortailDto> ThemeApplicationPortailDtos { get; set; } = new List<ThemeApplicationPortailDto>();
    public List<UtilisateurApplicationEnAttentePortailDto> UtilisateurApplicationEnAttentePortailDtos { get; set; } = new List<UtilisateurApplicationEnAttentePortailDto>();
    public int UtilisateurEnAttenteCount { get; set; } = 0;
    public int UtilisateurApplicationEnAttenteCount { get; set; } = 0;

    /// <summary>
    /// ApplicationTestIs and ApplicationBtnIs are plain stored flags. Nothing here derives them
    /// from the theme list, so they can disagree with HasApplicationTest.
    /// </summary>
    public bool ApplicationTestIs { get; set; } = false;
    public bool ApplicationBtnIs { get; set; } = false;
    /// <summary>
    /// Uses List.Exists, which returns true as soon as any theme's HasApplicationTest returns true.
    /// An empty list gives false.
    /// </summary>
    public bool HasApplicationTest()
    {
        return ThemeApplicationPortailDtos.Exists(x => x.HasApplicationTest() == true);
    }
    /// <summary>
    /// Runs the same scan for production. For themes answering false then true, the scan stops at
    /// the second and returns true.
    /// </summary>
    public bool HasApplicationProduction()
    {
        return ThemeApplicationPortailDtos.Exists(x => x.HasApplicationProduction() == true);
    }
}
