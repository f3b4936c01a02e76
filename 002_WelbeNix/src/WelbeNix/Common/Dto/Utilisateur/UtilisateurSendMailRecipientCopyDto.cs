/*
 * Wraps one copy recipient of a user mail in a GenericStringItem, starting from a
 * default-constructed item.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurSendMailRecipientCopyDto
    {
        #region UtilisateurSendMailRecipientCopy
        public GenericStringItem UtilisateurSendMailRecipientCopy { get; set; } = new GenericStringItem();
        #endregion
    }
}
