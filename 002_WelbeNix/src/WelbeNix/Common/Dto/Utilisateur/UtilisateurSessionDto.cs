/*
 * Signed-in user's session data: id, profile, registration code, names, mail and validity id.
 * Helpers render the name, turn the user into a GenericStringItem, and test the profile against
 * the Manager and Administrateur roles.
 */
using GaldeZa.Models;
using WelbeNix.Common.Enums.Utilisateur;
using System;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurSessionDto
    {
        public Guid UtilisateurUid { get; set; } = Guid.Empty;
        public GenericStringItem ProfilUtilisateur { get; set; } = new GenericStringItem();
        public string UtilisateurMatriculeCode { get; set; } = string.Empty;
        public string UtilisateurNom { get; set; } = string.Empty;
        public string UtilisateurPrenom { get; set; } = string.Empty;
        public string UtilisateurMail { get; set; } = string.Empty;
        public Int32 UtilisateurValiditeId { get; set; }        
        public override string ToString()
        {
            return this.UtilisateurNom + " " + this.UtilisateurPrenom;
        }
        public GenericStringItem ToGenericStringItem()
        {
            // Pairs the user id as text with the label from ToString; for example, last name X and
            // first name Y give the label "X Y".
            return new GenericStringItem(this.UtilisateurUid.ToString(), this.ToString());
        }
        public bool IsAdministrateurOrManager()
        {
            // Converts the profile Id to a byte on each call and compares it with the enum members
            // cast to byte, so profile ids must match those enum values.
            return  this.ProfilUtilisateur.Id!.ToByte() == (byte)ProfilUtilisateurEnum.Manager ||
                    this.ProfilUtilisateur.Id!.ToByte() == (byte)ProfilUtilisateurEnum.Administrateur;            
        }
        public bool IsManager()
        {
            return this.ProfilUtilisateur.Id!.ToByte() == (byte)ProfilUtilisateurEnum.Manager;            
        }
        public bool IsAdministrateur()
        {
            return this.ProfilUtilisateur.Id!.ToByte() == (byte)ProfilUtilisateurEnum.Administrateur;
        }
    }
}
