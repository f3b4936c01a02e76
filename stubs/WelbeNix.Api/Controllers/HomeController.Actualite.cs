// Stand-in for the WelbeNix API server: the home page blocks of the support links, alerts, news and popups.
using GaldeZa.Enums;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Alerte;
using WelbeNix.Common.Dto.Home;
using WelbeNix.Common.Dto.Popup;

namespace WelbeNix.Api.Controllers;

public partial class HomeController
{
    partial void FillActualite(HomeDto homeDto)
    {
        var today = DateTime.Today;
        homeDto.HomeSupportOasis = Support(ConfigStrEnum.SupportOasis);
        homeDto.HomeSupportObvorio = Support(ConfigStrEnum.SupportObvorio);
        homeDto.HomeSupportChat = Support(ConfigStrEnum.SupportChat);

        // The page shows the alerts to administrators and managers only.
        if (IsAdministrateur || IsManager)
        {
            homeDto.AlerteDtos = Store.Alertes
                .Where(x => Data.Store.IsInWindow(x.AlerteVisibiliteDebutIs, x.AlerteVisibiliteDebutDate, x.AlerteVisibiliteFinIs, x.AlerteVisibiliteFinDate, today))
                .OrderBy(x => x.AlerteOrdre)
                .Select(x => new AlerteDto { AlerteNom = x.AlerteNom, AlerteContent = x.AlerteContent, AlerteLienUrl = x.AlerteLienUrl })
                .ToList();
        }

        homeDto.ActualitePortailPreviewDtos = Store.Actualites
            .Where(x => x.IsVisible(today) && x.IsAccueil(today))
            .OrderByDescending(x => x.ActualiteOrdre)
            .Select(x => x.ToPreviewDto(today))
            .ToList();

        var utilisateurUid = CurrentUtilisateur.UtilisateurUid;
        homeDto.PopupPortailEditDtos = Store.Popups
            .Where(x => Data.Store.IsInWindow(x.PopupVisibiliteDebutIs, x.PopupVisibiliteDebutDate, x.PopupVisibiliteFinIs, x.PopupVisibiliteFinDate, today)
                && !Store.PopupUtilisateurs.Exists(pu => pu.PopupUid == x.PopupUid && pu.UtilisateurUid == utilisateurUid))
            .OrderBy(x => x.PopupOrdre)
            .Select(x => new PopupPortailEditDto { PopupUid = x.PopupUid, PopupNom = x.PopupNom, PopupContent = x.PopupContent, PopupLienUrl = x.PopupLienUrl })
            .ToList();
    }

    /// <summary>A support link of the home page: the URL is the parameter's value, the text its name.</summary>
    private GenericStringItem Support(ConfigStrEnum configStrId)
    {
        var configStr = Store.ConfigStrs.Find(x => x.ConfigStrId == (byte)configStrId);
        return new GenericStringItem(configStr?.ConfigStrValeur ?? string.Empty, configStr?.ConfigStrNom ?? string.Empty);
    }
}
