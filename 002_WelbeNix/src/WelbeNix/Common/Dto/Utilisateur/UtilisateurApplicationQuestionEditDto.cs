/*
 * One access question attached to a user-application request. It holds the source question id,
 * format, label, comment, required flag and display order. It also has answer slots for free text,
 * a single choice from one list, and several choices from another list.
 */
using GaldeZa.Models;
using WelbeNix.Common.Enums.FormatQuestion;
using System;
using System.Collections.Generic;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationQuestionEditDto
    {
        #region UtilisateurApplicationQuestion
        /// <summary>
        /// New questions get a fresh Guid, while the parent request and source question ids start
        /// empty.
        /// </summary>
        public Guid UtilisateurApplicationQuestionUid { get; set; } = Guid.NewGuid();
        public Guid UtilisateurApplicationUid { get; set; } = Guid.Empty;
        public Guid ApplicationQuestionUid { get; set; } = Guid.Empty;        
        public FormatQuestionEnum FormatQuestionId { get; set; } = FormatQuestionEnum.Texte;
        public String UtilisateurApplicationQuestionNom { get; set; } = String.Empty;
        public String UtilisateurApplicationQuestionCommentaire { get; set; } = String.Empty;
        public bool UtilisateurApplicationQuestionObligatoireIs { get; set; }
        public int UtilisateurApplicationQuestionOrdre { get; set; }
        public String UtilisateurApplicationQuestionTexteReponseValeur { get; set; } = String.Empty;
        /// <summary>
        /// The Lvs list pairs with the single LvReponse item, while Qcms pairs with the QcmReponses
        /// list, which can hold several items.
        /// </summary>
        public List<GenericStringItem> UtilisateurApplicationQuestionLvs { get; set; } = new List<GenericStringItem>();
        public GenericStringItem UtilisateurApplicationQuestionLvReponse { get; set; } = new GenericStringItem();
        public List<GenericStringItem> UtilisateurApplicationQuestionQcms { get; set; } = new List<GenericStringItem>();
        public List<GenericStringItem> UtilisateurApplicationQuestionQcmReponses { get; set; } = new List<GenericStringItem>();
        #endregion
    }
}
