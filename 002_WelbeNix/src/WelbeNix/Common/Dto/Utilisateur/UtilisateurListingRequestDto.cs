/*
 * Filter criteria for the user listing. It has multi-select lists for profile and status, and
 * single selections for manager, both pending-request holders, application, application
 * responsible, company, branch and department. It also has a sender and a search term.
 */
using GaldeZa.Models;
using System;
using System.Collections.Generic;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurListingRequestDto
    {
        public string Sender { get; set; } = String.Empty;
        /// <summary>
        /// Every filter is nullable and starts null, except the search term, which starts empty.
        /// </summary>
        public List<GenericStringItem>? ProfilUtilisateurSelectedItems { get; set; }
        public List<GenericStringItem>? StatutUtilisateurSelectedItems { get; set; }
        public GenericStringItem? UtilisateurManagerSelectedItem { get; set; }
        public GenericStringItem? UtilisateurApplicationEnAttenteManagerSelectedItem { get; set; }
        public GenericStringItem? UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem { get; set; }
        public GenericStringItem? ApplicationSelectedItem { get; set; }
        public GenericStringItem? ApplicationUtilisateurResponsableSelectedItem { get; set; }
        public GenericStringItem? SocieteSelectedItem { get; set; }
        public GenericStringItem? SocieteAgenceSelectedItem { get; set; }
        public GenericStringItem? DepartementSelectedItem { get; set; }
        public string? SearchTerm { get; set; } = String.Empty;
    }    
}
