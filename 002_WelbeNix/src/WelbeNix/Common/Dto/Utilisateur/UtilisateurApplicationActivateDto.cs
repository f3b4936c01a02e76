/*
 * Form model for activating a user's access to one application. It holds the user and manager
 * names and the manager's mail, the application and validation level, status and environment, and
 * the request and decision dates and comments. It also holds an optional notification mail with
 * copy recipients, subject and body, optional credentials to include, and the access questions
 * with their answers. The defaults describe a completed production activation with partial
 * validation and no mail.
 */
using GaldeZa.Models;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using System;
using System.Collections.Generic;

using GaldeZa.Helpers;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationActivateDto
    {
        #region UtilisateurApplication
        public Guid UtilisateurApplicationUid { get; set; } = Guid.NewGuid();
        public Guid UtilisateurUid { get; set; } = Guid.Empty;
        public string UtilisateurNomComplet { get; set; } = String.Empty;
        public string UtilisateurManagerNomComplet { get; set; } = String.Empty;
        public string UtilisateurManagerMail { get; set; } = String.Empty;
        /// <summary>
        /// Placeholder application built from the empty Guid's text and an empty label.
        /// </summary>
        public GenericStringItem Application { get; set; } = new GenericStringItem(Guid.Empty.ToString(), String.Empty);        
        /// <summary>
        /// Built by the ValidationApplication helper from the Partielle enum member, so the item's
        /// contents follow that helper.
        /// </summary>
        public GenericStringItem ValidationApplication { get; set; } = Enums.Application.ValidationApplication.ToGenericStringItem(ValidationApplicationEnum.Partielle);
        public StatutUtilisateurApplicationEnum StatutUtilisateurApplicationId { get; set; } = StatutUtilisateurApplicationEnum.Realise;
        public EnvironnementApplicationEnum EnvironnementApplicationId { get; set; } = EnvironnementApplicationEnum.Production;
        public String ApplicationCommentaire { get; set; } = String.Empty;
        /// <summary>
        /// Both dates use DateTime.Now, so they carry the construction time including time of day,
        /// unlike the add form, which uses today's date.
        /// </summary>
        public DateTime UtilisateurApplicationDemandeDate { get; set; } = DateTime.Now;
        public DateTime UtilisateurApplicationDecisionDate { get; set; } = DateTime.Now;
        public String? UtilisateurApplicationDecisionCommentaire { get; set; } = String.Empty;
        /// <summary>
        /// Yes/no choices are held as GenericStringItem values built by BooleanHelper from false
        /// rather than as bool.
        /// </summary>
        public GenericStringItem UtilisateurApplicationActivationSendMailIs { get; set; } = BooleanHelper.ToGenericStringItem(false);
        public String UtilisateurApplicationActivationSendMailRecipient { get; set; } = String.Empty;
        public List<UtilisateurApplicationActivationSendMailRecipientCopyDto> UtilisateurApplicationActivationSendMailRecipientCopyDtos { get; set; } = new List<UtilisateurApplicationActivationSendMailRecipientCopyDto>();
        public String UtilisateurApplicationActivationSendMailObjet { get; set; } = String.Empty;
        public String UtilisateurApplicationActivationSendMailMessage { get; set; } = String.Empty;
        public GenericStringItem UtilisateurApplicationActivationSendMailIdentifiantIs { get; set; } = BooleanHelper.ToGenericStringItem(false);
        public String UtilisateurApplicationActivationSendMailIdentifiant { get; set; } = String.Empty;
        public String UtilisateurApplicationActivationSendMailPassword { get; set; } = String.Empty;
        public Int32 UtilisateurApplicationValiditeId { get; set; }
        #endregion
        #region UtilisateurApplicationQuestion
        /// <summary>
        /// Starts empty; each entry carries one question and its answer.
        /// </summary>
        public List<UtilisateurApplicationQuestionEditDto> UtilisateurApplicationQuestionEditDtos { get; set; } = new List<UtilisateurApplicationQuestionEditDto>();
        #endregion
    }

    
}
