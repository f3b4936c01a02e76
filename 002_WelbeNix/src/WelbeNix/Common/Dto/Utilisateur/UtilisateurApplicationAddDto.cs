/*
 * Request model for one application a user asks to access, nested under a theme within a user
 * creation. It has separate production and test flags, both for the chosen environments and for
 * those that exist. It also carries the responsible users, status and dates, optional credentials
 * to mail, two UI state flags and the access questions. A new request starts as waiting for
 * manager validation with partial validation level.
 */
using GaldeZa.Models;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using System;
using System.Collections.Generic;

using GaldeZa.Helpers;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationAddDto
    {
        #region UtilisateurApplication
        /// <summary>
        /// Each new request gets a fresh Guid, while the owning user id starts as the empty Guid.
        /// </summary>
        public Guid UtilisateurApplicationUid { get; set; } = Guid.NewGuid();
        public Guid UtilisateurUid { get; set; } = Guid.Empty;
        /// <summary>
        /// Placeholder application built from the empty Guid's text and an empty label until a real
        /// one is assigned.
        /// </summary>
        public GenericStringItem Application { get; set; } = new GenericStringItem(Guid.Empty.ToString(), String.Empty);
        public GenericStringItem ValidationApplication { get; set; } = Enums.Application.ValidationApplication.ToGenericStringItem(ValidationApplicationEnum.Partielle);
        public bool ApplicationProdIs { get; set; }
        public bool ApplicationTestIs { get; set; }
        public bool EnvironnementApplicationProdIs { get; set; }
        public bool EnvironnementApplicationTestIs { get; set; }
        public bool EnvironnementApplicationProdExist { get; set; }
        public bool EnvironnementApplicationTestExist { get; set; }
        public String ApplicationCommentaire { get; set; } = String.Empty;        
        public Guid ApplicationUtilisateurResponsableUid { get; set; } = Guid.Empty;
        /// <summary>
        /// Both responsible ids default to the empty Guid when none is assigned.
        /// </summary>
        public Guid ApplicationUtilisateurResponsable2Uid { get; set; } = Guid.Empty;
        public StatutUtilisateurApplicationEnum StatutUtilisateurApplicationId { get; set; } = StatutUtilisateurApplicationEnum.EnAttenteValidationManager;
        /// <summary>
        /// The request date is today at midnight; the decision date starts at DateTime.MinValue.
        /// </summary>
        public DateTime UtilisateurApplicationDemandeDate { get; set; } = DateTime.Today;
        public DateTime UtilisateurApplicationDecisionDate { get; set; } = DateTime.MinValue;
        public String? UtilisateurApplicationDecisionCommentaire { get; set; } = String.Empty;
        public GenericStringItem UtilisateurApplicationActivationSendMailIdentifiantIs { get; set; } = BooleanHelper.ToGenericStringItem(false);
        public string UtilisateurApplicationActivationSendMailIdentifiantIdentifiant { get; set; } = String.Empty;
        public String UtilisateurApplicationActivationSendMailIdentifiantPassword { get; set; } = String.Empty;
        public Int32 UtilisateurApplicationValiditeId { get; set; }
        public bool ApplicationCollapseIs { get; set; }
        public bool ApplicationForceIs { get; set; }
        #endregion
        #region UtilisateurApplicationQuestion
        /// <summary>
        /// Starts empty; each entry carries one question and its answer.
        /// </summary>
        public List<UtilisateurApplicationQuestionEditDto> UtilisateurApplicationQuestionEditDtos { get; set; } = new List<UtilisateurApplicationQuestionEditDto>();
        #endregion
    }

    
}
