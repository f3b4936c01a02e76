// Stand-in for the WelbeNix API server: the application blocks of the portal home page.
using WelbeNix.Api.Data;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Home;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;

namespace WelbeNix.Api.Controllers;

public partial class HomeController
{
    /// <summary>
    /// Tiles of the visible applications by theme (one per link: production and test), the user's own
    /// pending requests, and whether some application may still be asked for.
    /// </summary>
    partial void FillApplication(HomeDto homeDto)
    {
        foreach (var theme in Store.ThemeApplications)
        {
            var tiles = Store.ApplicationsOf(theme.ThemeApplicationUid).Where(x => x.ApplicationVisibleIs.Id == "1")
                .SelectMany(x => new[] { (x.ApplicationProdIs, EnvironnementApplicationEnum.Production), (x.ApplicationTestIs, EnvironnementApplicationEnum.Test) }
                    .Where(e => e.Item1).Select(e => ToApplicationPortailDto(x, e.Item2)))
                .ToList();
            if (tiles.Count > 0) homeDto.ThemeApplicationPortailDtos.Add(new ThemeApplicationPortailDto { ThemeApplicationUid = theme.ThemeApplicationUid, ThemeApplicationNom = theme.ThemeApplicationNom, ApplicationPortailDtos = tiles });
        }

        foreach (var request in Store.UtilisateurApplications.Where(x => x.UtilisateurUid == CurrentUtilisateur.UtilisateurUid && x.IsPending).OrderBy(x => x.UtilisateurApplicationDemandeDate))
        {
            var application = Store.FindApplication(request.ApplicationUid);
            homeDto.UtilisateurApplicationEnAttentePortailDtos.Add(new UtilisateurApplicationEnAttentePortailDto
            {
                UtilisateurApplicationUid = request.UtilisateurApplicationUid,
                ThemeApplicationNom = application?.ThemeApplication.Text ?? string.Empty,
                ApplicationNom = application?.ApplicationNom ?? string.Empty,
                UtilisateurApplicationDemandeDate = request.UtilisateurApplicationDemandeDate,
                EnvironnementApplicationId = request.EnvironnementApplicationId,
                StatutUtilisateurApplicationId = request.StatutUtilisateurApplicationId,
            });
        }

        homeDto.ApplicationBtnIs = Store.RequestableApplications(CurrentUtilisateur.UtilisateurUid).Any();
    }

    private static ApplicationPortailDto ToApplicationPortailDto(ApplicationEditDto application, EnvironnementApplicationEnum environnementApplicationId) => new()
    {
        ApplicationUid = application.ApplicationUid,
        ApplicationNom = application.ApplicationNom,
        EnvironnementApplicationId = environnementApplicationId,
        ApplicationProdUrl = application.ApplicationProdUrl,
        ApplicationTestUrl = application.ApplicationTestUrl,
        ApplicationLogoFichierNom = application.ApplicationLogoFichierNom,
        ApplicationLogoFichierExtension = application.ApplicationLogoFichierExtension,
        ApplicationIllustrationFichierNom = application.ApplicationIllustrationFichierNom,
        ApplicationIllustrationFichierExtension = application.ApplicationIllustrationFichierExtension,
        ApplicationLogoFichierPath = Store.ApplicationFichierPath(application.ApplicationUid, application.ApplicationLogoFichierNom, application.ApplicationLogoFichierExtension),
        ApplicationIllustrationFichierPath = Store.ApplicationFichierPath(application.ApplicationUid, application.ApplicationIllustrationFichierNom, application.ApplicationIllustrationFichierExtension),
    };
}
