// Stand-in for the WelbeNix API server: users' access requests. This part holds the request form (one
// request per chosen environment, with the questionnaire's answers) and the view/completion of a request;
// the validation, activation, refusal and cancellation steps are in their own parts.
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;

namespace WelbeNix.Api.Controllers;

public partial class UtilisateurApplicationController : StandInController
{
    /// <summary>Request form of an application for a user: environments still open, information, questionnaire.</summary>
    [HttpPost]
    public IActionResult GetAddDto([FromQuery] Guid applicationUid, [FromQuery] Guid utilisateurUid)
    {
        if (RefuseUnlessAllowed(utilisateurUid) is { } forbidden) return forbidden;
        if (Store.FindApplication(applicationUid) is not { } application) return Refuse("Cette application n'existe plus.");
        var environnements = Store.RequestableEnvironnements(utilisateurUid, application);
        var prodOpen = environnements.Contains(EnvironnementApplicationEnum.Production);
        var testOpen = environnements.Contains(EnvironnementApplicationEnum.Test);
        return Ok(new UtilisateurApplicationAddDto
        {
            UtilisateurUid = utilisateurUid,
            Application = new GenericStringItem(application.ApplicationUid.ToString(), application.ApplicationNom),
            ValidationApplication = application.ValidationApplication,
            ApplicationProdIs = application.ApplicationProdIs,
            ApplicationTestIs = application.ApplicationTestIs,
            // An environment already asked for (or not offered) is "existing": the form then shows the other one alone, chosen.
            EnvironnementApplicationProdExist = !prodOpen,
            EnvironnementApplicationTestExist = !testOpen,
            EnvironnementApplicationProdIs = prodOpen && !testOpen,
            EnvironnementApplicationTestIs = testOpen && !prodOpen,
            ApplicationCommentaire = application.ApplicationCommentaire,
            ApplicationUtilisateurResponsableUid = Guid.TryParse(application.ApplicationUtilisateurResponsable.Id, out var responsable) ? responsable : Guid.Empty,
            ApplicationUtilisateurResponsable2Uid = Guid.TryParse(application.ApplicationUtilisateurResponsable2.Id, out var responsable2) ? responsable2 : Guid.Empty,
            UtilisateurApplicationQuestionEditDtos = Store.QuestionsOf(applicationUid).Select(ToAnswer).ToList(),
        });
    }

    /// <summary>Creates one request per chosen environment still open, with the answers.</summary>
    [HttpPost]
    public IActionResult SaveAddDto([FromBody] UtilisateurApplicationAddDto utilisateurApplicationAddDto)
    {
        var dto = utilisateurApplicationAddDto;
        if (RefuseUnlessAllowed(dto.UtilisateurUid) is { } forbidden) return forbidden;
        if (Store.FindUtilisateur(dto.UtilisateurUid) == null) return Refuse("Cet utilisateur n'existe plus.");
        if (!Guid.TryParse(dto.Application?.Id, out var applicationUid) || Store.FindApplication(applicationUid) is not { } application)
            return Refuse("Veuillez sélectionner une application.");
        var open = Store.RequestableEnvironnements(dto.UtilisateurUid, application);
        var environnements = new[] { (dto.EnvironnementApplicationProdIs, EnvironnementApplicationEnum.Production), (dto.EnvironnementApplicationTestIs, EnvironnementApplicationEnum.Test) }
            .Where(x => x.Item1 && open.Contains(x.Item2)).Select(x => x.Item2).ToList();
        if (environnements.Count == 0) return Refuse("Veuillez sélectionner au moins un environnement.");
        var questions = Store.QuestionsOf(applicationUid).Select(ToAnswer).ToList();
        if (MissingAnswer(questions, dto.UtilisateurApplicationQuestionEditDtos) is { } missing) return missing;

        var statut = dto.ApplicationForceIs && Enum.IsDefined(dto.StatutUtilisateurApplicationId) ? dto.StatutUtilisateurApplicationId : StatutUtilisateurApplicationEnum.EnAttenteValidationManager;
        foreach (var environnement in environnements)
        {
            var utilisateurApplication = new UtilisateurApplication
            {
                UtilisateurApplicationUid = environnement == environnements[0] ? dto.UtilisateurApplicationUid : Guid.NewGuid(),
                UtilisateurApplicationValiditeId = Store.NextValiditeId(),
                UtilisateurUid = dto.UtilisateurUid,
                ApplicationUid = applicationUid,
                EnvironnementApplicationId = environnement,
                ValidationApplicationId = (ValidationApplicationEnum)byte.Parse(application.ValidationApplication.Id),
                StatutUtilisateurApplicationId = statut,
                DemandeUtilisateurUid = CurrentUtilisateur.UtilisateurUid,
                UtilisateurApplicationValidationDate = statut == StatutUtilisateurApplicationEnum.EnAttenteActivation ? DateTime.Now : null,
            };
            utilisateurApplication.UtilisateurApplicationQuestionEditDtos = environnement == environnements[0] ? questions : Store.QuestionsOf(applicationUid).Select(ToAnswer).ToList();
            SetAnswers(utilisateurApplication, dto.UtilisateurApplicationQuestionEditDtos);
            Store.UtilisateurApplications.Add(utilisateurApplication);
        }
        dto.StatutUtilisateurApplicationId = statut;
        dto.UtilisateurApplicationValiditeId = Store.UtilisateurApplications.Find(x => x.UtilisateurApplicationUid == dto.UtilisateurApplicationUid)!.UtilisateurApplicationValiditeId;
        return Ok(dto);
    }

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid utilisateurApplicationUid)
    {
        if (Find(utilisateurApplicationUid) is not { } utilisateurApplication) return Refuse("Cette demande n'existe plus.");
        if (RefuseUnlessAllowed(utilisateurApplication.UtilisateurUid) is { } forbidden) return forbidden;
        var application = Store.FindApplication(utilisateurApplication.ApplicationUid);
        return Ok(new UtilisateurApplicationEditDto
        {
            UtilisateurApplicationUid = utilisateurApplication.UtilisateurApplicationUid,
            Application = new GenericStringItem(utilisateurApplication.ApplicationUid.ToString(), $"{application?.ApplicationNom} ({EnvironnementApplication.ToString(utilisateurApplication.EnvironnementApplicationId)})"),
            ValidationApplication = utilisateurApplication.ValidationApplicationId.ToGenericStringItem(),
            UtilisateurApplicationDemandeDate = utilisateurApplication.UtilisateurApplicationDemandeDate,
            StatutUtilisateurApplicationId = utilisateurApplication.StatutUtilisateurApplicationId,
            UtilisateurApplicationDecisionDate = utilisateurApplication.UtilisateurApplicationDecisionDate ?? GaldeZa.Constants.Constants.MinDate,
            UtilisateurApplicationDecisionCommentaire = utilisateurApplication.UtilisateurApplicationDecisionCommentaire,
            UtilisateurApplicationQuestionEditDtos = utilisateurApplication.UtilisateurApplicationQuestionEditDtos,
        });
    }

    /// <summary>Saves the answers of a pending request.</summary>
    [HttpPost]
    public IActionResult SaveEditDto([FromBody] UtilisateurApplicationEditDto utilisateurApplicationEditDto)
    {
        if (Find(utilisateurApplicationEditDto.UtilisateurApplicationUid) is not { } utilisateurApplication) return Refuse("Cette demande n'existe plus.");
        if (RefuseUnlessAllowed(utilisateurApplication.UtilisateurUid) is { } forbidden) return forbidden;
        if (!utilisateurApplication.IsPending) return Refuse("Cette demande est terminée : ses réponses ne peuvent plus être modifiées.");
        if (MissingAnswer(utilisateurApplication.UtilisateurApplicationQuestionEditDtos, utilisateurApplicationEditDto.UtilisateurApplicationQuestionEditDtos) is { } missing) return missing;
        SetAnswers(utilisateurApplication, utilisateurApplicationEditDto.UtilisateurApplicationQuestionEditDtos);
        return Ok();
    }

    private UtilisateurApplication? Find(Guid utilisateurApplicationUid) => Store.UtilisateurApplications.Find(x => x.UtilisateurApplicationUid == utilisateurApplicationUid);

    /// <summary>A user works on his own requests; managers and administrators on anyone's.</summary>
    private ContentResult? RefuseUnlessAllowed(Guid utilisateurUid) =>
        utilisateurUid == CurrentUtilisateur.UtilisateurUid || IsAdministrateur || IsManager ? null : Refuse("Vous n'avez pas les droits nécessaires.");

    /// <summary>An unanswered question of the application's questionnaire, as a question to answer.</summary>
    internal static UtilisateurApplicationQuestionEditDto ToAnswer(ApplicationQuestionEditDto question, int index) => new()
    {
        ApplicationQuestionUid = question.ApplicationQuestionUid,
        FormatQuestionId = (FormatQuestionEnum)byte.Parse(question.FormatQuestion.Id),
        UtilisateurApplicationQuestionNom = question.ApplicationQuestionNom,
        UtilisateurApplicationQuestionCommentaire = question.ApplicationQuestionCommentaire,
        UtilisateurApplicationQuestionObligatoireIs = question.ApplicationQuestionObligatoireIs.Id == "1",
        UtilisateurApplicationQuestionOrdre = index + 1,
        UtilisateurApplicationQuestionLvs = question.ApplicationQuestionLvEditDtos.Select(x => new GenericStringItem(x.ApplicationQuestionLvUid.ToString(), x.ApplicationQuestionLvNom)).ToList(),
        UtilisateurApplicationQuestionQcms = question.ApplicationQuestionQcmEditDtos.Select(x => new GenericStringItem(x.ApplicationQuestionQcmUid.ToString(), x.ApplicationQuestionQcmNom)).ToList(),
    };

    /// <summary>Copies the answers sent for the request's questions (matched by question); a choice must be one of the offered ones.</summary>
    internal static void SetAnswers(UtilisateurApplication utilisateurApplication, List<UtilisateurApplicationQuestionEditDto> answers)
    {
        foreach (var question in utilisateurApplication.UtilisateurApplicationQuestionEditDtos)
        {
            question.UtilisateurApplicationUid = utilisateurApplication.UtilisateurApplicationUid;
            if (answers.Find(x => x.ApplicationQuestionUid == question.ApplicationQuestionUid) is not { } answer) continue;
            question.UtilisateurApplicationQuestionTexteReponseValeur = answer.UtilisateurApplicationQuestionTexteReponseValeur?.Trim() ?? string.Empty;
            question.UtilisateurApplicationQuestionLvReponse = question.UtilisateurApplicationQuestionLvs.Find(x => x.Id == answer.UtilisateurApplicationQuestionLvReponse?.Id) ?? new GenericStringItem();
            question.UtilisateurApplicationQuestionQcmReponses = question.UtilisateurApplicationQuestionQcms.FindAll(x => answer.UtilisateurApplicationQuestionQcmReponses.Exists(r => r.Id == x.Id));
        }
    }

    /// <summary>400 naming the first required question of the request left without an answer (by its format).</summary>
    private ContentResult? MissingAnswer(List<UtilisateurApplicationQuestionEditDto> questions, List<UtilisateurApplicationQuestionEditDto> answers)
    {
        var missing = questions.Find(q => q.UtilisateurApplicationQuestionObligatoireIs
            && answers.Find(x => x.ApplicationQuestionUid == q.ApplicationQuestionUid) is var a
            && (a == null || q.FormatQuestionId switch
            {
                FormatQuestionEnum.ListeDeValeurs => !q.UtilisateurApplicationQuestionLvs.Exists(x => x.Id == a.UtilisateurApplicationQuestionLvReponse?.Id),
                FormatQuestionEnum.QuestionAChoixMultiple => !q.UtilisateurApplicationQuestionQcms.Exists(x => a.UtilisateurApplicationQuestionQcmReponses.Exists(r => r.Id == x.Id)),
                _ => string.IsNullOrWhiteSpace(a.UtilisateurApplicationQuestionTexteReponseValeur),
            }));
        return missing == null ? null : Refuse($"Veuillez répondre à la question '{missing.UtilisateurApplicationQuestionNom}'.");
    }
}
