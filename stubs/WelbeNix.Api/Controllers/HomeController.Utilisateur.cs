// Stand-in for the WelbeNix API server: the counts of the home page's banners for administrators and
// managers.
using WelbeNix.Common.Dto.Home;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Controllers;

public partial class HomeController
{
    /// <summary>
    /// Declarations waiting for validation (administrators), and the users with a request waiting for the
    /// signed-in user: his validation as their manager, or, for an administrator, the activation of an
    /// application he is responsable of (the lists the banners open show the same users).
    /// </summary>
    partial void FillUtilisateur(HomeDto homeDto)
    {
        if (IsAdministrateur) homeDto.UtilisateurEnAttenteCount = Store.Utilisateurs.Count(x => x.StatutUtilisateurId == StatutUtilisateurEnum.AValider);
        var me = CurrentUtilisateur.UtilisateurUid.ToString();
        homeDto.UtilisateurApplicationEnAttenteCount = Store.UtilisateurApplications
            .Where(x => IsManager
                ? x.StatutUtilisateurApplicationId == StatutUtilisateurApplicationEnum.EnAttenteValidationManager && Store.FindUtilisateur(x.UtilisateurUid)?.UtilisateurUtilisateurManager?.Id == me
                : IsAdministrateur && x.StatutUtilisateurApplicationId == StatutUtilisateurApplicationEnum.EnAttenteActivation && Store.FindApplication(x.ApplicationUid) is { } application
                    && (application.ApplicationUtilisateurResponsable.Id == me || application.ApplicationUtilisateurResponsable2.Id == me))
            .Select(x => x.UtilisateurUid).Distinct().Count();
    }
}
