// Stand-in for the WelbeNix API server: the values of a "Liste de valeurs" question, one by one (the same
// list the question's own edit saves in ApplicationQuestionLvEditDtos).
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Application;

namespace WelbeNix.Api.Controllers;

public class ApplicationQuestionLvController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<ApplicationQuestionLvListingRequestDto> request) =>
        Listing.Build(request, Question(request.Parameters?.ApplicationQuestionUid ?? Guid.Empty)?.ApplicationQuestionLvEditDtos ?? new());

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid applicationQuestionLvUid) =>
        Find(applicationQuestionLvUid) is { } lv ? Ok(lv) : Refuse("Cette réponse n'existe plus.");

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] ApplicationQuestionLvEditDto applicationQuestionLvEditDto) => Check(applicationQuestionLvEditDto) ?? (IActionResult)Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] ApplicationQuestionLvEditDto applicationQuestionLvEditDto)
    {
        if ((RefuseUnlessAdministrateur() ?? Check(applicationQuestionLvEditDto)) is { } refused) return refused;
        var lvs = Question(applicationQuestionLvEditDto.ApplicationQuestionUid)!.ApplicationQuestionLvEditDtos;
        var lv = lvs.Find(x => x.ApplicationQuestionLvUid == applicationQuestionLvEditDto.ApplicationQuestionLvUid);
        if (lv == null)
        {
            lv = new ApplicationQuestionLvEditDto { ApplicationQuestionLvUid = applicationQuestionLvEditDto.ApplicationQuestionLvUid, ApplicationQuestionUid = applicationQuestionLvEditDto.ApplicationQuestionUid, ApplicationQuestionLvValiditeId = Store.NextValiditeId() };
            lvs.Add(lv);
            Store.RenumberApplications();
        }
        lv.ApplicationQuestionLvNom = applicationQuestionLvEditDto.ApplicationQuestionLvNom.Trim();
        return Ok(lv);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid applicationQuestionLvUid) => Move(applicationQuestionLvUid, -1);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid applicationQuestionLvUid) => Move(applicationQuestionLvUid, 1);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid applicationQuestionLvUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(applicationQuestionLvUid) is not { } lv) return Ok();
        var lvs = Question(lv.ApplicationQuestionUid)!.ApplicationQuestionLvEditDtos;
        if (lvs.Count == 1) return Refuse("La question doit contenir au moins une réponse");
        lvs.Remove(lv);
        Store.RenumberApplications();
        return Ok();
    }

    private ApplicationQuestionEditDto? Question(Guid applicationQuestionUid) => Store.ApplicationQuestions.Find(x => x.ApplicationQuestionUid == applicationQuestionUid);

    private ApplicationQuestionLvEditDto? Find(Guid applicationQuestionLvUid) =>
        Store.ApplicationQuestions.SelectMany(x => x.ApplicationQuestionLvEditDtos).FirstOrDefault(x => x.ApplicationQuestionLvUid == applicationQuestionLvUid);

    private IActionResult Move(Guid applicationQuestionLvUid, int direction)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(applicationQuestionLvUid) is not { } lv) return Refuse("Cette réponse n'existe plus.");
        Store.Move(Question(lv.ApplicationQuestionUid)!.ApplicationQuestionLvEditDtos, lv, _ => true, direction);
        Store.RenumberApplications();
        return Ok();
    }

    private ContentResult? Check(ApplicationQuestionLvEditDto applicationQuestionLvEditDto)
    {
        var nom = applicationQuestionLvEditDto.ApplicationQuestionLvNom?.Trim();
        if (Question(applicationQuestionLvEditDto.ApplicationQuestionUid) is not { } question) return Refuse("Cette question n'existe plus.");
        if (string.IsNullOrEmpty(nom)) return Refuse("Veuillez saisir la réponse.");
        if (question.ApplicationQuestionLvEditDtos.Exists(x => x.ApplicationQuestionLvUid != applicationQuestionLvEditDto.ApplicationQuestionLvUid && string.Equals(x.ApplicationQuestionLvNom, nom, StringComparison.OrdinalIgnoreCase)))
            return Refuse($"La réponse '{nom}' existe déjà pour cette question.");
        return null;
    }
}
