/*
 * Sign-in credentials: a mail address and password text, both starting empty.
 */
using System;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurSignInDto
    {
        public String UtilisateurMail { get; set; } = String.Empty;
        public String UtilisateurPassword { get; set; } = String.Empty;
    }
}
