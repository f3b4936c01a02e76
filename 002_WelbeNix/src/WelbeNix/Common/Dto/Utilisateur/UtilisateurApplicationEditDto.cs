/*
 * Edit model for an existing user-application request: the application, validation level, request
 * and decision dates, status, decision comment, optional credential mail fields and the access
 * questions. Unlike the add and activate forms, the identifier starts as the empty Guid and the
 * dates start at Constants.MinDate, so every real value has to come from the record being edited.
 */
using GaldeZa.Constants;
using GaldeZa.Models;
using WelbeNix.Common.Enums.Application;
using System;
using System.Collections.Generic;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using GaldeZa.Helpers;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationEditDto
    {
        #region UtilisateurApplication
        /// <summary>
        /// Empty Guid rather than NewGuid, so an unfilled instance refers to no record.
        /// </summary>
        public Guid UtilisateurApplicationUid { get; set; } = Guid.Empty;
        public GenericStringItem Application { get; set; } = new GenericStringItem(Guid.Empty.ToString(), String.Empty);
        public GenericStringItem ValidationApplication { get; set; } = Enums.Application.ValidationApplication.ToGenericStringItem(ValidationApplicationEnum.Partielle);
        public DateTime UtilisateurApplicationDemandeDate { get; set; } = Constants.MinDate;
        public StatutUtilisateurApplicationEnum StatutUtilisateurApplicationId { get; set; } = StatutUtilisateurApplicationEnum.EnAttenteValidationManager;
        public DateTime UtilisateurApplicationDecisionDate { get; set; } = Constants.MinDate;
        /// <summary>
        /// Null by default here, whereas the add and activate forms start it empty.
        /// </summary>
        public String? UtilisateurApplicationDecisionCommentaire { get; set; } = null;
        public GenericStringItem UtilisateurApplicationActivationSendMailIdentifiantIs { get; set; } = BooleanHelper.ToGenericStringItem(false);
        public string UtilisateurApplicationActivationSendMailIdentifiantIdentifiant { get; set; } = String.Empty;
        public String UtilisateurApplicationActivationSendMailIdentifiantPassword { get; set; } = String.Empty;
        #endregion
        #region UtilisateurApplicationQuestion
        public List<UtilisateurApplicationQuestionEditDto> UtilisateurApplicationQuestionEditDtos { get; set; } = new List<UtilisateurApplicationQuestionEditDto>();
        #endregion
    }
}
