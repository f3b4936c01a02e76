/*
 * Mail to send to a user: recipient id, address and full name, copy recipients, subject and body.
 * It can also carry a secret, whose inclusion is chosen by a BooleanHelper yes/no item that starts
 * at false.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using System;
using System.Collections.Generic;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurSendMailDto
    {
        public Guid UtilisateurUid { get; set; } = Guid.Empty;
        public String UtilisateurMail { get; set; } = String.Empty;
        public String UtilisateurNomComplet { get; set; } = String.Empty;
        public List<UtilisateurSendMailRecipientCopyDto> UtilisateurSendMailRecipientCopyDtos { get; set; } = new List<UtilisateurSendMailRecipientCopyDto>();
        public String UtilisateurSendMailObjet { get; set; } = String.Empty;
        public String UtilisateurSendMailMessage { get; set; } = String.Empty;
        public GenericStringItem UtilisateurSendMailSecretIs { get; set; } = BooleanHelper.ToGenericStringItem(false);
        /// <summary>
        /// The secret text starts empty, independent of the flag above.
        /// </summary>
        public String UtilisateurSendMailSecret { get; set; } = String.Empty;
    }
}
