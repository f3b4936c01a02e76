/*
 * Theme group within a user creation: theme id and name with the application requests under it.
 * That list starts null and must be created before adding.
 */
using System;
using System.Collections.Generic;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurThemeApplicationAddDto
    {
        #region UtilisateurThemeApplication
        public Guid ThemeApplicationUid { get; set; } = Guid.Empty;
        public string ThemeApplicationNom { get; set; } = String.Empty;
        #endregion
        #region UtilisateurApplication 
        public List<UtilisateurApplicationAddDto> UtilisateurApplicationAddDtos { get; set; } = null!;
        #endregion        
    }
}
