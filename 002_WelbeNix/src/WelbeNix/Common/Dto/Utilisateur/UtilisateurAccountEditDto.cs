/*
 * Account page model for the signed-in user. It holds display-only names for company, branch,
 * department, profile, status and manager, the user's own contact fields and dates, and three
 * password fields for a change request. Every string starts empty rather than null.
 */
using System;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurAccountEditDto
    {
        public Guid UtilisateurUid { get; set; } = Guid.Empty;
        public string SocieteNomComplet { get; set; } = String.Empty;
        public string SocieteAgenceNomComplet { get; set; } = String.Empty;
        public string DepartementNom { get; set; } = String.Empty;
        public string ProfilUtilisateurNom { get; set; } = String.Empty;
        public string StatutUtilisateurNom { get; set; } = String.Empty;
        public string UtilisateurMatriculeCode { get; set; } = String.Empty;        
        public string UtilisateurNom { get; set; } = String.Empty;
        public string UtilisateurPrenom { get; set; } = String.Empty;
        public string UtilisateurFonction { get; set; } = String.Empty;
        public string UtilisateurMail { get; set; } = String.Empty;
        public string UtilisateurTel { get; set; } = String.Empty;        
        /// <summary>
        /// Both dates default to today's date at midnight, captured when the object is built;
        /// whether an end applies is carried separately by UtilisateurFinIs.
        /// </summary>
        public DateTime UtilisateurDebutDate { get; set; } = DateTime.Today;
        public DateTime UtilisateurFinDate { get; set; } = DateTime.Today;
        public bool UtilisateurFinIs { get; set; }
        public String UtilisateurUtilisateurManagerNomComplet { get; set; } = String.Empty;        
        /// <summary>
        /// Old, new and confirmation passwords travel together; nothing in this class compares
        /// them.
        /// </summary>
        public String UtilisateurOldPassword { get; set; } = String.Empty;
        public String UtilisateurNewPassword { get; set; } = String.Empty;
        public String UtilisateurNewPasswordConfirm { get; set; } = String.Empty;
        public Int32 UtilisateurValiditeId { get; set; }
    }
}
