/*
 * Edit model for an existing user: identity, organisation references, profile, status, contact and
 * dates, manager, comments including a refusal comment, and the user's applications split into
 * production and test lists grouped by theme. Unlike the add form, status is a GenericStringItem
 * rather than the enum, and there are no password or token fields.
 */
using GaldeZa.Models;
using System;
using System.Collections.Generic;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurEditDto
    {
        #region Utilisateur
        public Guid UtilisateurUid { get; set; }
        /// <summary>
        /// default! leaves these null until assigned; the operator only hides nullable warnings.
        /// </summary>
        public GenericStringItem Societe { get; set; } = default!;
        public GenericStringItem SocieteAgence { get; set; } = default!;
        public GenericStringItem PfUtilisateur { get; set; } = default!;
        public GenericStringItem Departement { get; set; } = default!;
        public GenericStringItem ProfilUtilisateur { get; set; } = default!;
        public GenericStringItem StatutUtilisateur { get; set; } = default!;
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
        public string? UtilisateurCommentaireRefus { get; set; }
        public Int32 UtilisateurValiditeId { get; set; }
        #endregion        
        #region UtilisateurThemeApplication 
        /// <summary>
        /// Both theme lists start null, so callers must assign them before iterating.
        /// </summary>
        public List<UtilisateurThemeApplicationViewDto> UtilisateurThemeApplicationProdDtos { get; set; } = default!;
        public List<UtilisateurThemeApplicationViewDto> UtilisateurThemeApplicationTestDtos { get; set; } = default!;
        #endregion        
        #region ValidationsInfos
        public override string ToString()
        {
            // Joins the last and first names with one space, as the add and session models do.
            return this.UtilisateurNom + " " + this.UtilisateurPrenom;
        }
        #endregion
    }
}
