// Stand-in for the WelbeNix API server: application catalogue (themes, applications, questionnaires with
// their answer lists) and the users' access requests. In each list the order of the items is the display
// order; the Ordre fields are kept equal to the position among siblings (1, 2, ...).
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<ThemeApplicationEditDto> ThemeApplications { get; } = new();

    /// <summary>Logo and illustration are at ApplicationFichierPath(uid, nom, extension).</summary>
    public List<ApplicationEditDto> Applications { get; } = new();

    /// <summary>Questions with their answer lists (ApplicationQuestionLvEditDtos / ApplicationQuestionQcmEditDtos).</summary>
    public List<ApplicationQuestionEditDto> ApplicationQuestions { get; } = new();

    public List<UtilisateurApplication> UtilisateurApplications { get; } = new();

    public static string ApplicationFichierPath(Guid applicationUid, string nom, string extension) =>
        string.IsNullOrEmpty(nom) ? string.Empty : $"/files/applications/{applicationUid:N}/{nom}{extension}";

    public ThemeApplicationEditDto? FindThemeApplication(Guid themeApplicationUid) => ThemeApplications.Find(x => x.ThemeApplicationUid == themeApplicationUid);

    public ApplicationEditDto? FindApplication(Guid applicationUid) => Applications.Find(x => x.ApplicationUid == applicationUid);

    /// <summary>Applications of a theme, in their order.</summary>
    public List<ApplicationEditDto> ApplicationsOf(Guid themeApplicationUid) => Applications.FindAll(x => x.ThemeApplication.Id == themeApplicationUid.ToString());

    public List<ApplicationQuestionEditDto> QuestionsOf(Guid applicationUid) => ApplicationQuestions.FindAll(x => x.ApplicationUid == applicationUid);

    /// <summary>True when the user has a pending or active request for the application in this environment.</summary>
    public bool HasLiveRequest(Guid utilisateurUid, Guid applicationUid, EnvironnementApplicationEnum environnementApplicationId) =>
        UtilisateurApplications.Exists(x => x.UtilisateurUid == utilisateurUid && x.ApplicationUid == applicationUid && x.EnvironnementApplicationId == environnementApplicationId && x.IsLive);

    /// <summary>Environments of the application the user may still ask for.</summary>
    public List<EnvironnementApplicationEnum> RequestableEnvironnements(Guid utilisateurUid, ApplicationEditDto application)
    {
        var environnements = new List<EnvironnementApplicationEnum>();
        if (application.ApplicationProdIs && !HasLiveRequest(utilisateurUid, application.ApplicationUid, EnvironnementApplicationEnum.Production)) environnements.Add(EnvironnementApplicationEnum.Production);
        if (application.ApplicationTestIs && !HasLiveRequest(utilisateurUid, application.ApplicationUid, EnvironnementApplicationEnum.Test)) environnements.Add(EnvironnementApplicationEnum.Test);
        return environnements;
    }

    /// <summary>Visible applications, by theme then application order, that the user may still ask for.</summary>
    public IEnumerable<ApplicationEditDto> RequestableApplications(Guid utilisateurUid) =>
        ThemeApplications.SelectMany(t => ApplicationsOf(t.ThemeApplicationUid))
            .Where(x => x.ApplicationVisibleIs.Id == "1" && RequestableEnvironnements(utilisateurUid, x).Count > 0);

    /// <summary>Moves an item before its previous (-1) or after its next (+1) sibling; false when it is already first/last.</summary>
    public static bool Move<T>(List<T> list, T item, Func<T, bool> isSibling, int direction)
    {
        var siblings = list.Where(isSibling).ToList();
        var index = siblings.IndexOf(item) + direction;
        if (index < 0 || index >= siblings.Count) return false;
        int a = list.IndexOf(item), b = list.IndexOf(siblings[index]);
        (list[a], list[b]) = (list[b], list[a]);
        return true;
    }

    /// <summary>Sets every Ordre to the position among its siblings.</summary>
    public void RenumberApplications()
    {
        for (var t = 0; t < ThemeApplications.Count; t++)
        {
            ThemeApplications[t].ThemeApplicationOrdre = t + 1;
            var applications = ApplicationsOf(ThemeApplications[t].ThemeApplicationUid);
            for (var a = 0; a < applications.Count; a++) applications[a].ApplicationOrdre = a + 1;
        }
        foreach (var question in ApplicationQuestions)
        {
            for (var i = 0; i < question.ApplicationQuestionLvEditDtos.Count; i++) question.ApplicationQuestionLvEditDtos[i].ApplicationQuestionLvOrdre = i + 1;
            for (var i = 0; i < question.ApplicationQuestionQcmEditDtos.Count; i++) question.ApplicationQuestionQcmEditDtos[i].ApplicationQuestionQcmOrdre = i + 1;
        }
    }
}

/// <summary>
/// A user's access request for one application in one environment. Its life: EnAttenteValidationManager
/// (request) → EnAttenteActivation (manager validation) → Realise (activation), or Refuse / Annule. Each step
/// keeps its date; Refuse and Annule end the request (the user may ask again).
/// </summary>
public class UtilisateurApplication
{
    public Guid UtilisateurApplicationUid { get; set; } = Guid.NewGuid();
    public int UtilisateurApplicationValiditeId { get; set; }
    public Guid UtilisateurUid { get; set; }
    public Guid ApplicationUid { get; set; }
    public EnvironnementApplicationEnum EnvironnementApplicationId { get; set; }
    public ValidationApplicationEnum ValidationApplicationId { get; set; }
    public StatutUtilisateurApplicationEnum StatutUtilisateurApplicationId { get; set; } = StatutUtilisateurApplicationEnum.EnAttenteValidationManager;

    /// <summary>Who made the request (the user, a manager or an administrator).</summary>
    public Guid DemandeUtilisateurUid { get; set; }
    public DateTime UtilisateurApplicationDemandeDate { get; set; } = DateTime.Now;
    public DateTime? UtilisateurApplicationValidationDate { get; set; }
    public DateTime? UtilisateurApplicationActivationDate { get; set; }
    public DateTime? UtilisateurApplicationRefusDate { get; set; }
    public DateTime? UtilisateurApplicationAnnulationDate { get; set; }
    public string? UtilisateurApplicationDecisionCommentaire { get; set; }

    /// <summary>Activation or refusal date: the end of the processing of the request.</summary>
    public DateTime? UtilisateurApplicationDecisionDate => UtilisateurApplicationActivationDate ?? UtilisateurApplicationRefusDate;

    /// <summary>Answers to the application's questionnaire, with the choices offered when asked.</summary>
    public List<UtilisateurApplicationQuestionEditDto> UtilisateurApplicationQuestionEditDtos { get; set; } = new();

    public bool IsPending => StatutUtilisateurApplicationId is StatutUtilisateurApplicationEnum.EnAttenteValidationManager or StatutUtilisateurApplicationEnum.EnAttenteActivation;

    /// <summary>Pending or active: the user may not ask again for this application and environment.</summary>
    public bool IsLive => IsPending || StatutUtilisateurApplicationId == StatutUtilisateurApplicationEnum.Realise;
}
