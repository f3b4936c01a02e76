/*
 * Theme group for viewing a user's applications: theme id and name plus its application views, a
 * list that starts null until assigned.
 */
using System;
using System.Collections.Generic;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurThemeApplicationViewDto
    {
        #region UtilisateurThemeApplication
        public Guid ThemeApplicationUid { get; set; } = Guid.Empty;
        public string ThemeApplicationNom { get; set; } = String.Empty;
        #endregion
        #region UtilisateurApplication 
        public List<UtilisateurApplicationViewDto> UtilisateurApplicationViewDtos { get; set; } = null!;
        #endregion        
    }
}
