/*
 * Summary row of a pending user-application request for the portal, with theme and application
 * names, request date, environment and status. Defaults are the empty Guid, empty names,
 * Constants.MinDate, the Test environment, and waiting for manager validation.
 */
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using System;
using GaldeZa.Constants;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationEnAttentePortailDto
    {
        public Guid UtilisateurApplicationUid { get; set; } = Guid.Empty;
        public string ThemeApplicationNom { get; set; } = String.Empty;
        public string ApplicationNom { get; set; } = String.Empty;
        public DateTime UtilisateurApplicationDemandeDate { get; set; } = Constants.MinDate;
        public EnvironnementApplicationEnum EnvironnementApplicationId { get; set; } = EnvironnementApplicationEnum.Test;
        public StatutUtilisateurApplicationEnum StatutUtilisateurApplicationId { get; set; } = StatutUtilisateurApplicationEnum.EnAttenteValidationManager;
    }
}
