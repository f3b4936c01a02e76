/*
 * Refusal form for a user-application request: the request id, theme and application names,
 * validation level, the refusal comment, the validity id, and the request's questions and answers.
 */
using System;
using System.Collections.Generic;
using GaldeZa.Helpers;
using GaldeZa.Models;
using WelbeNix.Common.Enums.Application;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationRefusDto
    {
        #region UtilisateurApplication
        /// <summary>
        /// Starts with a fresh Guid, so a caller must assign the id of the request being refused.
        /// </summary>
        public Guid UtilisateurApplicationUid { get; set; } = Guid.NewGuid();
        public string ThemeApplicationNom { get; set; } = String.Empty;        
        public GenericStringItem ValidationApplication { get; set; } = Enums.Application.ValidationApplication.ToGenericStringItem(ValidationApplicationEnum.Partielle);
        public String ApplicationNom { get; set; } = String.Empty;
        public String UtilisateurApplicationDecisionCommentaire { get; set; } = String.Empty;
        public int UtilisateurApplicationValiditeId { get; set; }
        #endregion        
        #region UtilisateurApplicationQuestion
        public List<UtilisateurApplicationQuestionEditDto> UtilisateurApplicationQuestionEditDtos { get; set; } = new List<UtilisateurApplicationQuestionEditDto>();
        #endregion        
    }
}
