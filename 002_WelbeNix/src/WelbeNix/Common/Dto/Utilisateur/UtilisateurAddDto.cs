/*
 * Full data for creating a user: identity and organisation references, profile, status, contact
 * and employment dates, manager, the password and token fields, and a nested list of theme groups
 * that each hold requested applications. Reference fields are GenericStringItem values, while
 * status is stored as the StatutUtilisateurEnum value itself. ToString joins the last and first
 * names with a space.
 */
using GaldeZa.Models;
using System;
using System.Collections.Generic;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurAddDto
    {
        #region Utilisateur
        public Guid UtilisateurUid { get; set; }
        /// <summary>
        /// Fields initialised with default! start as null; the operator only silences nullable
        /// warnings, so each one must be set before use.
        /// </summary>
        public GenericStringItem Societe { get; set; } = default!;
        public GenericStringItem SocieteAgence { get; set; } = default!;
        public GenericStringItem PfUtilisateur { get; set; } = default!;
        public GenericStringItem Departement { get; set; } = default!;
        public GenericStringItem ProfilUtilisateur { get; set; } = default!;
        public StatutUtilisateurEnum StatutUtilisateurId { get; set; }
        public string UtilisateurMatriculeCode { get; set; } = default!;
        public string UtilisateurNom { get; set; } = default!;
        public string UtilisateurPrenom { get; set; } = default!;
        public string UtilisateurFonction { get; set; } = default!;
        public string UtilisateurMail { get; set; } = default!;
        public string UtilisateurTel { get; set; } = default!;
        public DateTime UtilisateurDebutDate { get; set; }
        public bool UtilisateurFinIs { get; set; }
        public DateTime UtilisateurFinDate { get; set; }
        public GenericStringItem UtilisateurUtilisateurManager { get; set; } = default!;
        public string? UtilisateurCommentaire { get; set; }        
        /// <summary>
        /// Hash and salt stay null until assigned; the token and expiration fields below default to
        /// the empty Guid and DateTime.MinValue.
        /// </summary>
        public string? UtilisateurPasswordHash { get; set; }
        public string? UtilisateurPasswordSalt { get; set; }
        public Guid UtilisateurLostPasswordToken { get; set; }
        public DateTime UtilisateurLostPasswordExpirationDate { get; set; }
        public int UtilisateurSignInAttemptNb { get; set; }
        public DateTime UtilisateurSignInAttemptExpirationDate { get; set; }
        public bool UtilisateurSetPasswordIs { get; set; }
        public Guid UtilisateurSetPasswordToken { get; set; }
        public DateTime UtilisateurSetPasswordExpirationDate { get; set; }
        public Guid UtilisateurWebTokenUid { get; set; }
        public Guid UtilisateurWebTokenRefreshUid { get; set; }
        public DateTime UtilisateurWebTokenAbsolutExpirationDate { get; set; }
        public DateTime UtilisateurWebTokenIdleExpirationDate { get; set; }
        public Int32 UtilisateurValiditeId { get; set; }
        #endregion
        #region UtilisateurThemeApplication 
        /// <summary>
        /// Null by default, not empty, so code that adds themes must create the list first.
        /// </summary>
        public List<UtilisateurThemeApplicationAddDto> UtilisateurThemeApplicationAddDtos { get; set; } = null!;
        #endregion
        #region ValidationsInfos
        public override string ToString()
        {
            // For example, Nom "X" and Prenom "Y" give "X Y"; a null part concatenates as an empty
            // string.
            return this.UtilisateurNom + " " + this.UtilisateurPrenom;
        }
        #endregion
    }
}
