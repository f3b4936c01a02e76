// Stand-in for the WelbeNix API server: the steps of an access request after it is made. The user's
// manager (or an administrator) validates or refuses a request waiting for him; an administrator activates
// a request (or an application never asked for), with the optional activation mail, refuses it, or cancels
// an activation. Each step keeps its date (read by the processing-time report).
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;

namespace WelbeNix.Api.Controllers;

public partial class UtilisateurApplicationController
{
    [HttpPost]
    public IActionResult Validate([FromQuery] Guid utilisateurApplicationUid)
    {
        if (Decidable(utilisateurApplicationUid, out var request) is { } refused) return refused;
        if (request.StatutUtilisateurApplicationId != StatutUtilisateurApplicationEnum.EnAttenteValidationManager) return Refuse("Cette demande n'est plus en attente de validation.");
        request.StatutUtilisateurApplicationId = StatutUtilisateurApplicationEnum.EnAttenteActivation;
        request.UtilisateurApplicationValidationDate = DateTime.Now;
        return Ok();
    }

    /// <summary>
    /// The activation form of an existing request (its validity id above 0), or of an application and
    /// environment the user never asked for (validity id 0: the client then calls CreateActivate); the
    /// activation mail is prefilled from the application.
    /// </summary>
    [HttpPost]
    public IActionResult GetUtilisateurApplicationActivateDto([FromQuery] Guid? utilisateurApplicationUid, [FromQuery] Guid? applicationUid,
        [FromQuery] EnvironnementApplicationEnum? environnementApplicationId, [FromQuery] Guid? utilisateurUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var request = utilisateurApplicationUid is { } uid ? Find(uid) : null;
        if (utilisateurApplicationUid != null && request == null) return Refuse("Cette demande n'existe plus.");
        var application = Store.FindApplication(request?.ApplicationUid ?? applicationUid ?? Guid.Empty);
        var utilisateur = Store.FindUtilisateur(request?.UtilisateurUid ?? utilisateurUid ?? Guid.Empty);
        if (application == null || utilisateur == null) return Refuse("Cette application ou cet utilisateur n'existe plus.");
        var manager = Store.ManagerOf(utilisateur);
        return Ok(new UtilisateurApplicationActivateDto
        {
            UtilisateurApplicationUid = request?.UtilisateurApplicationUid ?? Guid.NewGuid(),
            UtilisateurUid = utilisateur.UtilisateurUid,
            UtilisateurNomComplet = utilisateur.UtilisateurNomComplet,
            UtilisateurManagerNomComplet = manager == null ? string.Empty : manager.UtilisateurNomComplet,
            UtilisateurManagerMail = manager?.UtilisateurMail ?? string.Empty,
            Application = new GenericStringItem(application.ApplicationUid.ToString(), application.ApplicationNom),
            ValidationApplication = application.ValidationApplication,
            StatutUtilisateurApplicationId = request?.StatutUtilisateurApplicationId ?? StatutUtilisateurApplicationEnum.Realise,
            EnvironnementApplicationId = request?.EnvironnementApplicationId ?? environnementApplicationId ?? EnvironnementApplicationEnum.Production,
            ApplicationCommentaire = application.ApplicationCommentaire,
            UtilisateurApplicationDemandeDate = request?.UtilisateurApplicationDemandeDate ?? DateTime.Now,
            UtilisateurApplicationActivationSendMailIs = application.ApplicationActivationSendMailIs,
            UtilisateurApplicationActivationSendMailRecipient = utilisateur.UtilisateurMail,
            UtilisateurApplicationActivationSendMailObjet = application.ApplicationActivationSendMailObjet,
            UtilisateurApplicationActivationSendMailMessage = application.ApplicationActivationSendMailMessage,
            UtilisateurApplicationActivationSendMailIdentifiantIs = application.ApplicationActivationSendMailIdentifiantIs,
            UtilisateurApplicationValiditeId = request?.UtilisateurApplicationValiditeId ?? 0,
            UtilisateurApplicationQuestionEditDtos = request?.UtilisateurApplicationQuestionEditDtos ?? Store.QuestionsOf(application.ApplicationUid).Select(ToAnswer).ToList(),
        });
    }

    /// <summary>Activates a pending or refused request.</summary>
    [HttpPost]
    public IActionResult Activate([FromBody] UtilisateurApplicationActivateDto utilisateurApplicationActivateDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(utilisateurApplicationActivateDto.UtilisateurApplicationUid) is not { } request) return Refuse("Cette demande n'existe plus.");
        if (request.StatutUtilisateurApplicationId is StatutUtilisateurApplicationEnum.Realise or StatutUtilisateurApplicationEnum.Annule) return Refuse("Cette demande est déjà activée ou annulée.");
        return Activation(request, utilisateurApplicationActivateDto) ?? (IActionResult)Ok();
    }

    /// <summary>Activates an application for a user who has no pending or active request for it in this environment.</summary>
    [HttpPost]
    public IActionResult CreateActivate([FromBody] UtilisateurApplicationActivateDto utilisateurApplicationActivateDto)
    {
        var dto = utilisateurApplicationActivateDto;
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (!Guid.TryParse(dto.Application?.Id, out var applicationUid) || Store.FindApplication(applicationUid) is not { } application || Store.FindUtilisateur(dto.UtilisateurUid) == null)
            return Refuse("Cette application ou cet utilisateur n'existe plus.");
        if (!(dto.EnvironnementApplicationId == EnvironnementApplicationEnum.Production ? application.ApplicationProdIs : application.ApplicationTestIs))
            return Refuse("Cette application n'est pas proposée dans cet environnement.");
        if (Store.HasLiveRequest(dto.UtilisateurUid, applicationUid, dto.EnvironnementApplicationId)) return Refuse("Cette application est déjà demandée ou activée dans cet environnement.");
        var request = new UtilisateurApplication
        {
            UtilisateurApplicationUid = dto.UtilisateurApplicationUid,
            UtilisateurApplicationValiditeId = Store.NextValiditeId(),
            UtilisateurUid = dto.UtilisateurUid,
            ApplicationUid = applicationUid,
            EnvironnementApplicationId = dto.EnvironnementApplicationId,
            ValidationApplicationId = (ValidationApplicationEnum)byte.Parse(application.ValidationApplication.Id),
            DemandeUtilisateurUid = CurrentUtilisateur.UtilisateurUid,
            UtilisateurApplicationQuestionEditDtos = Store.QuestionsOf(applicationUid).Select(ToAnswer).ToList(),
        };
        if (Activation(request, dto) is { } refused) return refused;
        Store.UtilisateurApplications.Add(request);
        return Ok();
    }

    [HttpPost]
    public IActionResult GetRefusDto([FromQuery] Guid utilisateurApplicationUid)
    {
        if (Decidable(utilisateurApplicationUid, out var request) is { } refused) return refused;
        var application = Store.FindApplication(request.ApplicationUid);
        return Ok(new UtilisateurApplicationRefusDto
        {
            UtilisateurApplicationUid = request.UtilisateurApplicationUid,
            ThemeApplicationNom = application?.ThemeApplication.Text ?? string.Empty,
            ApplicationNom = $"{application?.ApplicationNom} ({EnvironnementApplication.ToString(request.EnvironnementApplicationId)})",
            ValidationApplication = request.ValidationApplicationId.ToGenericStringItem(),
            UtilisateurApplicationValiditeId = request.UtilisateurApplicationValiditeId,
            UtilisateurApplicationQuestionEditDtos = request.UtilisateurApplicationQuestionEditDtos,
        });
    }

    /// <summary>Refuses a pending request with its reason (a manager only while it waits for his validation).</summary>
    [HttpPost]
    public IActionResult SaveRefusDto([FromBody] UtilisateurApplicationRefusDto utilisateurApplicationRefusDto)
    {
        if (Decidable(utilisateurApplicationRefusDto.UtilisateurApplicationUid, out var request) is { } refused) return refused;
        if (!request.IsPending || IsManager && request.StatutUtilisateurApplicationId != StatutUtilisateurApplicationEnum.EnAttenteValidationManager)
            return Refuse("Cette demande n'est plus en attente : elle ne peut pas être refusée.");
        if (string.IsNullOrWhiteSpace(utilisateurApplicationRefusDto.UtilisateurApplicationDecisionCommentaire)) return Refuse("Veuillez renseigner le champ 'Motif du refus'.");
        request.StatutUtilisateurApplicationId = StatutUtilisateurApplicationEnum.Refuse;
        request.UtilisateurApplicationRefusDate = DateTime.Now;
        request.UtilisateurApplicationDecisionCommentaire = utilisateurApplicationRefusDto.UtilisateurApplicationDecisionCommentaire.Trim();
        return Ok(utilisateurApplicationRefusDto);
    }

    [HttpPost]
    public IActionResult CancelActivate([FromQuery] Guid utilisateurApplicationUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(utilisateurApplicationUid) is not { } request) return Refuse("Cette demande n'existe plus.");
        if (request.StatutUtilisateurApplicationId != StatutUtilisateurApplicationEnum.Realise) return Refuse("Cette application n'est pas activée.");
        request.StatutUtilisateurApplicationId = StatutUtilisateurApplicationEnum.Annule;
        request.UtilisateurApplicationAnnulationDate = DateTime.Now;
        return Ok();
    }

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid utilisateurApplicationUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        return Store.UtilisateurApplications.RemoveAll(x => x.UtilisateurApplicationUid == utilisateurApplicationUid) > 0 ? Ok() : Refuse("Cette demande n'existe plus.");
    }

    /// <summary>The request, when the signed-in user may decide on it: an administrator, or the manager of its user.</summary>
    private ContentResult? Decidable(Guid utilisateurApplicationUid, out UtilisateurApplication request)
    {
        request = Find(utilisateurApplicationUid)!;
        if (request == null) return Refuse("Cette demande n'existe plus.");
        return Store.FindUtilisateur(request.UtilisateurUid) is { } utilisateur && Store.MayManage(CurrentUtilisateur, utilisateur) ? null : Refuse("Vous n'avez pas les droits nécessaires.");
    }

    /// <summary>Checks the answers and the activation mail, then activates the request and sends the mail if asked (identifiers as a one-time secret).</summary>
    private ContentResult? Activation(UtilisateurApplication request, UtilisateurApplicationActivateDto dto)
    {
        if (MissingAnswer(request.UtilisateurApplicationQuestionEditDtos, dto.UtilisateurApplicationQuestionEditDtos) is { } missing) return missing;
        var sendMail = dto.UtilisateurApplicationActivationSendMailIs?.Id == "1";
        var identifiants = sendMail && dto.UtilisateurApplicationActivationSendMailIdentifiantIs?.Id == "1";
        var copies = Store.Mails(dto.UtilisateurApplicationActivationSendMailRecipientCopyDtos.Select(x => x.UtilisateurApplicationActivationSendMailRecipientCopy));
        if (sendMail)
        {
            if (copies == null) return Refuse("Veuillez sélectionner une valeur pour le champ 'Destinataire en copie'.");
            if (string.IsNullOrWhiteSpace(dto.UtilisateurApplicationActivationSendMailObjet)) return Refuse("Veuillez renseigner le champ 'Objet'.");
            if (string.IsNullOrWhiteSpace(dto.UtilisateurApplicationActivationSendMailMessage)) return Refuse("Veuillez renseigner le champ 'Corps du mail'.");
            if (identifiants && (string.IsNullOrWhiteSpace(dto.UtilisateurApplicationActivationSendMailIdentifiant) || string.IsNullOrWhiteSpace(dto.UtilisateurApplicationActivationSendMailPassword)))
                return Refuse("Veuillez renseigner l'identifiant et le mot de passe.");
        }
        SetAnswers(request, dto.UtilisateurApplicationQuestionEditDtos);
        request.StatutUtilisateurApplicationId = StatutUtilisateurApplicationEnum.Realise;
        request.UtilisateurApplicationActivationDate = DateTime.Now;
        if (!sendMail) return null;

        var body = dto.UtilisateurApplicationActivationSendMailMessage;
        if (identifiants)
            body += Store.OneTimeSecretParagraph(MailOutbox, request.UtilisateurUid,
                $"Identifiant : {dto.UtilisateurApplicationActivationSendMailIdentifiant.Trim()}\nMot de passe : {dto.UtilisateurApplicationActivationSendMailPassword}");
        MailOutbox.Send(Store.FindUtilisateur(request.UtilisateurUid)!.UtilisateurMail, dto.UtilisateurApplicationActivationSendMailObjet.Trim(), body, copies!);
        return null;
    }
}
