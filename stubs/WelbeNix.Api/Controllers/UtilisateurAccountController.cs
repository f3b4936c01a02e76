// Stand-in for the WelbeNix API server: the account page of the signed-in user (his profile, read only,
// and the change of his password).
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Controllers;

public class UtilisateurAccountController : StandInController
{
    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid utilisateurUid) =>
        utilisateurUid == CurrentUtilisateur.UtilisateurUid ? Ok(ToEditDto(CurrentUtilisateur)) : Refuse("Vous ne pouvez consulter que votre propre compte.");

    /// <summary>Changes the password: the old one must be right, the new one different, confirmed and strong enough.</summary>
    [HttpPost]
    public IActionResult SaveEditDto([FromBody] UtilisateurAccountEditDto utilisateurAccountEditDto)
    {
        var dto = utilisateurAccountEditDto;
        var utilisateur = CurrentUtilisateur;
        if (dto.UtilisateurUid != utilisateur.UtilisateurUid) return Refuse("Vous ne pouvez modifier que votre propre compte.");
        if (!Store.CheckPassword(utilisateur, dto.UtilisateurOldPassword)) return Refuse("L'ancien mot de passe est incorrect.");
        if (dto.UtilisateurNewPassword == dto.UtilisateurOldPassword) return Refuse("Le nouveau mot de passe doit être différent de l'ancien");
        if (dto.UtilisateurNewPassword != dto.UtilisateurNewPasswordConfirm) return Refuse("Les mots de passe saisis ne correspondent pas");
        if (!AuthenticationController.IsStrongPassword(dto.UtilisateurNewPassword)) return Refuse(AuthenticationController.PasswordRuleMessage);
        Store.SetPassword(utilisateur, dto.UtilisateurNewPassword);
        return Ok(ToEditDto(utilisateur));
    }

    private UtilisateurAccountEditDto ToEditDto(Utilisateur x) => new()
    {
        UtilisateurUid = x.UtilisateurUid,
        SocieteNomComplet = x.Societe?.Text ?? string.Empty,
        SocieteAgenceNomComplet = x.SocieteAgence?.Text ?? string.Empty,
        DepartementNom = x.Departement?.Text ?? string.Empty,
        ProfilUtilisateurNom = ProfilUtilisateur.ToString(x.ProfilUtilisateurId),
        StatutUtilisateurNom = StatutUtilisateur.ToString(x.StatutUtilisateurId),
        UtilisateurMatriculeCode = x.UtilisateurMatriculeCode,
        UtilisateurNom = x.UtilisateurNom,
        UtilisateurPrenom = x.UtilisateurPrenom,
        UtilisateurFonction = x.UtilisateurFonction,
        UtilisateurMail = x.UtilisateurMail,
        UtilisateurTel = x.UtilisateurTel,
        UtilisateurDebutDate = x.UtilisateurDebutDate,
        UtilisateurFinIs = x.UtilisateurFinIs,
        UtilisateurFinDate = x.UtilisateurFinDate,
        UtilisateurUtilisateurManagerNomComplet = Store.NomComplet(x.UtilisateurUtilisateurManager?.Id),
        UtilisateurValiditeId = x.UtilisateurValiditeId,
    };
}
