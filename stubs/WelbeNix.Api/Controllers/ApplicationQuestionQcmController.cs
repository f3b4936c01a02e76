// Stand-in for the WelbeNix API server: the choices of a "Question à choix multiple", one by one (the same
// list the question's own edit saves in ApplicationQuestionQcmEditDtos).
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Application;

namespace WelbeNix.Api.Controllers;

public class ApplicationQuestionQcmController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<ApplicationQuestionQcmListingRequestDto> request) =>
        Listing.Build(request, Question(request.Parameters?.ApplicationQuestionUid ?? Guid.Empty)?.ApplicationQuestionQcmEditDtos ?? new());

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid applicationQuestionQcmUid) =>
        Find(applicationQuestionQcmUid) is { } qcm ? Ok(qcm) : Refuse("Cette réponse n'existe plus.");

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto) => Check(applicationQuestionQcmEditDto) ?? (IActionResult)Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto)
    {
        if ((RefuseUnlessAdministrateur() ?? Check(applicationQuestionQcmEditDto)) is { } refused) return refused;
        var qcms = Question(applicationQuestionQcmEditDto.ApplicationQuestionUid)!.ApplicationQuestionQcmEditDtos;
        var qcm = qcms.Find(x => x.ApplicationQuestionQcmUid == applicationQuestionQcmEditDto.ApplicationQuestionQcmUid);
        if (qcm == null)
        {
            qcm = new ApplicationQuestionQcmEditDto { ApplicationQuestionQcmUid = applicationQuestionQcmEditDto.ApplicationQuestionQcmUid, ApplicationQuestionUid = applicationQuestionQcmEditDto.ApplicationQuestionUid, ApplicationQuestionQcmValiditeId = Store.NextValiditeId() };
            qcms.Add(qcm);
            Store.RenumberApplications();
        }
        qcm.ApplicationQuestionQcmNom = applicationQuestionQcmEditDto.ApplicationQuestionQcmNom.Trim();
        return Ok(qcm);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid applicationQuestionQcmUid) => Move(applicationQuestionQcmUid, -1);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid applicationQuestionQcmUid) => Move(applicationQuestionQcmUid, 1);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid applicationQuestionQcmUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(applicationQuestionQcmUid) is not { } qcm) return Ok();
        var qcms = Question(qcm.ApplicationQuestionUid)!.ApplicationQuestionQcmEditDtos;
        if (qcms.Count == 1) return Refuse("La question doit contenir au moins une réponse");
        qcms.Remove(qcm);
        Store.RenumberApplications();
        return Ok();
    }

    private ApplicationQuestionEditDto? Question(Guid applicationQuestionUid) => Store.ApplicationQuestions.Find(x => x.ApplicationQuestionUid == applicationQuestionUid);

    private ApplicationQuestionQcmEditDto? Find(Guid applicationQuestionQcmUid) =>
        Store.ApplicationQuestions.SelectMany(x => x.ApplicationQuestionQcmEditDtos).FirstOrDefault(x => x.ApplicationQuestionQcmUid == applicationQuestionQcmUid);

    private IActionResult Move(Guid applicationQuestionQcmUid, int direction)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(applicationQuestionQcmUid) is not { } qcm) return Refuse("Cette réponse n'existe plus.");
        Store.Move(Question(qcm.ApplicationQuestionUid)!.ApplicationQuestionQcmEditDtos, qcm, _ => true, direction);
        Store.RenumberApplications();
        return Ok();
    }

    private ContentResult? Check(ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto)
    {
        var nom = applicationQuestionQcmEditDto.ApplicationQuestionQcmNom?.Trim();
        if (Question(applicationQuestionQcmEditDto.ApplicationQuestionUid) is not { } question) return Refuse("Cette question n'existe plus.");
        if (string.IsNullOrEmpty(nom)) return Refuse("Veuillez saisir la réponse.");
        if (question.ApplicationQuestionQcmEditDtos.Exists(x => x.ApplicationQuestionQcmUid != applicationQuestionQcmEditDto.ApplicationQuestionQcmUid && string.Equals(x.ApplicationQuestionQcmNom, nom, StringComparison.OrdinalIgnoreCase)))
            return Refuse($"La réponse '{nom}' existe déjà pour cette question.");
        return null;
    }
}
