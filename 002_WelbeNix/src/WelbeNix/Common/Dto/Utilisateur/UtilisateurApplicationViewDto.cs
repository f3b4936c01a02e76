/*
 * Read-only view of one application with the user's request state for it. The request fields are
 * nullable and start null, whereas the application id, name and both responsible ids are
 * non-nullable with empty defaults.
 */
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using System;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationViewDto
    {
        #region UtilisateurApplication
        /// <summary>
        /// default! on a nullable type is plain null here.
        /// </summary>
        public Guid? UtilisateurApplicationUid { get; set; } = default!;
        public Guid ApplicationUid { get; set; } = Guid.Empty;
        public string ApplicationNom { get; set; } = String.Empty;
        public Guid ApplicationUtilisateurResponsableUid { get; set; } = Guid.Empty;
        public Guid ApplicationUtilisateurResponsable2Uid { get; set; } = Guid.Empty;
        public DateTime? UtilisateurApplicationDemandeDate { get; set; } = default!;
        public StatutUtilisateurApplicationEnum? StatutUtilisateurApplicationId { get; set; } = default!;
        public DateTime? UtilisateurApplicationDecisionDate { get; set; } = default!;
        public String? UtilisateurApplicationDecisionCommentaire { get; set; } = default!;
        public bool UtilisateurApplicationActivationSendMailIdentifiantIs { get; set; }
        #endregion
    }
}
