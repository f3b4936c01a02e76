/*
 * Refusal of a user account: the user id, the refusal comment, and whether the user is also to be
 * set inactive.
 */
using System;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurRefusDto
    {
        public Guid UtilisateurUid { get; set; } = Guid.NewGuid();
        public String UtilisateurCommentaireRefus { get; set; } = String.Empty;
        public Boolean SetStatutUtilisateurInactif { get; set; }
    }
}
