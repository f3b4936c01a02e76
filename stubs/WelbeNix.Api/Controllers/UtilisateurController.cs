// Stand-in for the WelbeNix API server: users. This part holds the search of administrators (responsables
// of the applications); the other user URLs are in their own parts.
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Controllers;

public partial class UtilisateurController : StandInController
{
    /// <summary>Administrators whose name, first name or mail contains the term: {uid, "Nom Prénom"}.</summary>
    [HttpPost]
    public List<GenericStringItem> SearchAdministrateur([FromQuery] string? searchterm) =>
        Store.Utilisateurs
            .Where(x => x.ProfilUtilisateurId == ProfilUtilisateurEnum.Administrateur && Listing.Matches(searchterm, x.UtilisateurNom, x.UtilisateurPrenom, x.UtilisateurMail))
            .OrderBy(x => x.UtilisateurNom + " " + x.UtilisateurPrenom, Listing.Comparer)
            .Select(x => new GenericStringItem(x.UtilisateurUid.ToString(), $"{x.UtilisateurNom} {x.UtilisateurPrenom}"))
            .ToList();
}
