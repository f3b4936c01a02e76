// Stand-in for the WelbeNix API server: the access-request questionnaire of an application (list, edit with
// the answer lists of the "Liste de valeurs" and "Question à choix multiple" formats, order, delete).
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Enums.FormatQuestion;

namespace WelbeNix.Api.Controllers;

public class ApplicationQuestionController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<ApplicationQuestionListingRequestDto> request)
    {
        var questions = Store.QuestionsOf(request.Parameters?.ApplicationUid ?? Guid.Empty);
        return Listing.Build(request, questions.Select((x, i) => new
        {
            x.ApplicationQuestionUid,
            x.ApplicationQuestionNom,
            FormatQuestionNom = x.FormatQuestion.Text,
            ApplicationQuestionOrdre = i + 1,
        }));
    }

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid applicationQuestionUid) =>
        Find(applicationQuestionUid) is { } question ? Ok(question) : Refuse("Cette question n'existe plus.");

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] ApplicationQuestionEditDto applicationQuestionEditDto) => Check(applicationQuestionEditDto) ?? (IActionResult)Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] ApplicationQuestionEditDto applicationQuestionEditDto)
    {
        if ((RefuseUnlessAdministrateur() ?? Check(applicationQuestionEditDto)) is { } refused) return refused;
        var dto = applicationQuestionEditDto;
        var stored = Find(dto.ApplicationQuestionUid);
        var format = (FormatQuestionEnum)byte.Parse(dto.FormatQuestion.Id);
        dto.FormatQuestion = format.ToGenericStringItem();
        dto.ApplicationUid = stored?.ApplicationUid ?? dto.ApplicationUid;
        dto.ApplicationQuestionNom = dto.ApplicationQuestionNom.Trim();
        dto.ApplicationQuestionValiditeId = stored?.ApplicationQuestionValiditeId ?? Store.NextValiditeId();
        if (format != FormatQuestionEnum.ListeDeValeurs) dto.ApplicationQuestionLvEditDtos.Clear();
        if (format != FormatQuestionEnum.QuestionAChoixMultiple) dto.ApplicationQuestionQcmEditDtos.Clear();
        foreach (var lv in dto.ApplicationQuestionLvEditDtos)
        {
            lv.ApplicationQuestionUid = dto.ApplicationQuestionUid;
            lv.ApplicationQuestionLvNom = lv.ApplicationQuestionLvNom.Trim();
            if (lv.ApplicationQuestionLvValiditeId == 0) lv.ApplicationQuestionLvValiditeId = Store.NextValiditeId();
        }
        foreach (var qcm in dto.ApplicationQuestionQcmEditDtos)
        {
            qcm.ApplicationQuestionUid = dto.ApplicationQuestionUid;
            qcm.ApplicationQuestionQcmNom = qcm.ApplicationQuestionQcmNom.Trim();
            if (qcm.ApplicationQuestionQcmValiditeId == 0) qcm.ApplicationQuestionQcmValiditeId = Store.NextValiditeId();
        }
        if (stored == null) Store.ApplicationQuestions.Add(dto);
        else Store.ApplicationQuestions[Store.ApplicationQuestions.IndexOf(stored)] = dto;
        Store.RenumberApplications();
        return Ok(dto);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid applicationQuestionUid) => Move(applicationQuestionUid, -1);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid applicationQuestionUid) => Move(applicationQuestionUid, 1);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid applicationQuestionUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        Store.ApplicationQuestions.RemoveAll(x => x.ApplicationQuestionUid == applicationQuestionUid);
        return Ok();
    }

    private ApplicationQuestionEditDto? Find(Guid applicationQuestionUid) => Store.ApplicationQuestions.Find(x => x.ApplicationQuestionUid == applicationQuestionUid);

    private IActionResult Move(Guid applicationQuestionUid, int direction)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(applicationQuestionUid) is not { } question) return Refuse("Cette question n'existe plus.");
        Store.Move(Store.ApplicationQuestions, question, x => x.ApplicationUid == question.ApplicationUid, direction);
        return Ok();
    }

    private ContentResult? Check(ApplicationQuestionEditDto applicationQuestionEditDto)
    {
        var nom = applicationQuestionEditDto.ApplicationQuestionNom?.Trim();
        var applicationUid = Find(applicationQuestionEditDto.ApplicationQuestionUid)?.ApplicationUid ?? applicationQuestionEditDto.ApplicationUid;
        if (Store.FindApplication(applicationUid) == null) return Refuse("Cette application n'existe plus.");
        if (string.IsNullOrEmpty(nom)) return Refuse("Veuillez saisir le libellé de la question.");
        if (Store.QuestionsOf(applicationUid).Exists(x => x.ApplicationQuestionUid != applicationQuestionEditDto.ApplicationQuestionUid && string.Equals(x.ApplicationQuestionNom, nom, StringComparison.OrdinalIgnoreCase)))
            return Refuse($"La question '{nom}' existe déjà pour cette application.");
        if (!byte.TryParse(applicationQuestionEditDto.FormatQuestion?.Id, out var format) || !Enum.IsDefined((FormatQuestionEnum)format))
            return Refuse("Veuillez sélectionner le format de la question.");
        var reponses = (FormatQuestionEnum)format switch
        {
            FormatQuestionEnum.ListeDeValeurs => applicationQuestionEditDto.ApplicationQuestionLvEditDtos.Select(x => x.ApplicationQuestionLvNom).ToList(),
            FormatQuestionEnum.QuestionAChoixMultiple => applicationQuestionEditDto.ApplicationQuestionQcmEditDtos.Select(x => x.ApplicationQuestionQcmNom).ToList(),
            _ => null,
        };
        if (reponses != null && (reponses.Count == 0 || reponses.Exists(string.IsNullOrWhiteSpace))) return Refuse("Veuillez ajouter au moins une réponse.");
        return null;
    }
}
