/*
 * Wraps one copy recipient of the activation mail in a GenericStringItem, starting from a
 * default-constructed item.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurApplicationActivationSendMailRecipientCopyDto
    {
        #region UtilisateurActivationSendMailRecipientCopy
        public GenericStringItem UtilisateurApplicationActivationSendMailRecipientCopy { get; set; } = new GenericStringItem();        
        #endregion
    }
}
