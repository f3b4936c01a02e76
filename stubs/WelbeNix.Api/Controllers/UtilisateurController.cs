// Stand-in for the WelbeNix API server: users. The list with every criterion of its filter bar, the Excel
// exports, the declaration (with its first access requests), the edition and validation of a declaration,
// its refusal, the deletion, the mail with an optional one-time secret and the searches of the
// autocompletes. An administrator acts on every user; a manager sees only the users whose associated
// manager he is. A user declared by an administrator is active at once; one declared by a manager waits
// for an administrator to validate the declaration. Either way, on becoming active the user receives a
// link to set his password.
using System.Net;
using System.Text.Json;
using GaldeZa.Dto;
using GaldeZa.Helpers;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Controllers;

public partial class UtilisateurController : StandInController
{
    private const string Inconnu = "Cet utilisateur n'existe plus ou vous n'avez pas les droits nécessaires.";

    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<UtilisateurListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<UtilisateurListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Utilisateurs")));

    /// <summary>Every field of the listed users, with their access requests.</summary>
    [HttpPost]
    public IActionResult DownloadCompletToExcel([FromBody] ListingRequestDto<UtilisateurListingRequestDto> request)
    {
        string[] header = ["Matricule", "Nom", "Prénom", "Fonction", "E-mail", "Téléphone", "Société", "Agence", "PF", "Département", "Date d'entrée", "Date de sortie",
            "Profil", "Manager", "Statut", "Date de déclaration", "Applications"];
        var rows = Listing.Sort(Filtered(request.Parameters), request.Paging ?? new ListingPagingRequestDto()).Cast<Utilisateur>().Select(x => new object?[]
        {
            x.UtilisateurMatriculeCode, x.UtilisateurNom, x.UtilisateurPrenom, x.UtilisateurFonction, x.UtilisateurMail, x.UtilisateurTel, x.Societe?.Text, x.SocieteAgence?.Text,
            x.PfUtilisateur?.Text, x.Departement?.Text, x.UtilisateurDebutDate, x.UtilisateurFinIs ? x.UtilisateurFinDate : null, ProfilUtilisateur.ToString(x.ProfilUtilisateurId),
            Store.NomComplet(x.UtilisateurUtilisateurManager?.Id), StatutUtilisateur.ToString(x.StatutUtilisateurId), x.UtilisateurCreationDate,
            string.Join("\n", Store.UtilisateurApplications.Where(a => a.UtilisateurUid == x.UtilisateurUid).Select(a =>
                $"{Store.FindApplication(a.ApplicationUid)?.ApplicationNom} ({EnvironnementApplication.ToString(a.EnvironnementApplicationId)}) : {StatutUtilisateurApplication.ToString(a.StatutUtilisateurApplicationId)}")),
        });
        return Text(AbsoluteUrl(Listing.ExportTable(FileStore, "Export complet utilisateurs", header, rows)));
    }

    /// <summary>A blank declaration: profile Utilisateur, today's entry date, and the visible applications of each theme with their questionnaires.</summary>
    [HttpPost]
    public UtilisateurAddDto GetAddDto() => new()
    {
        UtilisateurUid = Guid.NewGuid(),
        Societe = new GenericStringItem(), SocieteAgence = new GenericStringItem(), PfUtilisateur = new GenericStringItem(), Departement = new GenericStringItem(),
        ProfilUtilisateur = ProfilUtilisateur.ToGenericStringItem(ProfilUtilisateurEnum.Utilisateur),
        StatutUtilisateurId = StatutUtilisateurEnum.AValider,
        UtilisateurMatriculeCode = string.Empty, UtilisateurNom = string.Empty, UtilisateurPrenom = string.Empty, UtilisateurFonction = string.Empty,
        UtilisateurMail = string.Empty, UtilisateurTel = string.Empty, UtilisateurDebutDate = DateTime.Today, UtilisateurFinDate = DateTime.Today,
        UtilisateurThemeApplicationAddDtos = Store.ThemeApplications.Select(t => new UtilisateurThemeApplicationAddDto
        {
            ThemeApplicationUid = t.ThemeApplicationUid,
            ThemeApplicationNom = t.ThemeApplicationNom,
            UtilisateurApplicationAddDtos = Store.ApplicationsOf(t.ThemeApplicationUid).Where(a => a.ApplicationVisibleIs.Id == "1").Select(a => new UtilisateurApplicationAddDto
            {
                Application = new GenericStringItem(a.ApplicationUid.ToString(), a.ApplicationNom),
                ValidationApplication = a.ValidationApplication,
                ApplicationProdIs = a.ApplicationProdIs,
                ApplicationTestIs = a.ApplicationTestIs,
                ApplicationCommentaire = a.ApplicationCommentaire,
                UtilisateurApplicationQuestionEditDtos = Store.QuestionsOf(a.ApplicationUid).Select(UtilisateurApplicationController.ToAnswer).ToList(),
            }).ToList(),
        }).Where(t => t.UtilisateurApplicationAddDtos.Count > 0).ToList(),
    };

    [HttpPost]
    public IActionResult CheckAddDto([FromBody] UtilisateurAddDto utilisateurAddDto) => Check(FromForm(utilisateurAddDto)) is { } refused ? refused : Ok();

    /// <summary>Creates the user and one access request per environment ticked for an application.</summary>
    [HttpPost]
    public IActionResult SaveAddDto([FromBody] UtilisateurAddDto utilisateurAddDto)
    {
        var form = FromForm(utilisateurAddDto);
        if (Check(form) is { } refused) return refused;
        if (Store.FindUtilisateur(form.UtilisateurUid) != null) return Refuse("Cet utilisateur a déjà été déclaré.");
        var utilisateur = new Utilisateur
        {
            UtilisateurUid = form.UtilisateurUid,
            UtilisateurValiditeId = Store.NextValiditeId(),
            StatutUtilisateurId = IsAdministrateur ? StatutUtilisateurEnum.Actif : StatutUtilisateurEnum.AValider,
        };
        Apply(form, utilisateur);
        Store.Utilisateurs.Add(utilisateur);

        foreach (var demande in utilisateurAddDto.UtilisateurThemeApplicationAddDtos?.SelectMany(t => t.UtilisateurApplicationAddDtos) ?? [])
        {
            if (!Guid.TryParse(demande.Application?.Id, out var applicationUid) || Store.FindApplication(applicationUid) is not { } application) continue;
            foreach (var (environnement, asked) in new[] { (EnvironnementApplicationEnum.Production, demande.EnvironnementApplicationProdIs && application.ApplicationProdIs), (EnvironnementApplicationEnum.Test, demande.EnvironnementApplicationTestIs && application.ApplicationTestIs) })
            {
                if (!asked) continue;
                var request = new UtilisateurApplication
                {
                    UtilisateurApplicationValiditeId = Store.NextValiditeId(),
                    UtilisateurUid = utilisateur.UtilisateurUid,
                    ApplicationUid = applicationUid,
                    EnvironnementApplicationId = environnement,
                    ValidationApplicationId = (ValidationApplicationEnum)byte.Parse(application.ValidationApplication.Id),
                    DemandeUtilisateurUid = CurrentUtilisateur.UtilisateurUid,
                    UtilisateurApplicationQuestionEditDtos = Store.QuestionsOf(applicationUid).Select(UtilisateurApplicationController.ToAnswer).ToList(),
                };
                UtilisateurApplicationController.SetAnswers(request, demande.UtilisateurApplicationQuestionEditDtos);
                Store.UtilisateurApplications.Add(request);
            }
        }
        if (utilisateur.StatutUtilisateurId == StatutUtilisateurEnum.Actif) SendSetPasswordLink(utilisateur);

        utilisateurAddDto.StatutUtilisateurId = utilisateur.StatutUtilisateurId;
        utilisateurAddDto.UtilisateurValiditeId = utilisateur.UtilisateurValiditeId;
        return Ok(utilisateurAddDto);
    }

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid utilisateurUid) =>
        Store.FindUtilisateur(utilisateurUid) is { } utilisateur && Store.MayManage(CurrentUtilisateur, utilisateur) ? Ok(ToEditDto(utilisateur)) : Refuse(Inconnu);

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] UtilisateurEditDto utilisateurEditDto) => CheckEdit(utilisateurEditDto, out _, out _) is { } refused ? refused : Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] UtilisateurEditDto utilisateurEditDto)
    {
        if (CheckEdit(utilisateurEditDto, out var utilisateur, out var form) is { } refused) return refused;
        Apply(form, utilisateur);
        utilisateur.StatutUtilisateurId = form.StatutUtilisateurId;
        return Ok(ToEditDto(utilisateur));
    }

    /// <summary>Saves the declaration, makes the user active and mails him the link to set his password.</summary>
    [HttpPost]
    public IActionResult ValidateDeclaration([FromBody] UtilisateurEditDto utilisateurEditDto)
    {
        if (CheckEdit(utilisateurEditDto, out var utilisateur, out var form) is { } refused) return refused;
        if (utilisateur.StatutUtilisateurId != StatutUtilisateurEnum.AValider) return Refuse("Cette déclaration a déjà été traitée.");
        Apply(form, utilisateur);
        utilisateur.StatutUtilisateurId = StatutUtilisateurEnum.Actif;
        SendSetPasswordLink(utilisateur);
        return Ok(ToEditDto(utilisateur));
    }

    /// <summary>Refuses a declaration: the user is kept inactive with the reason, or deleted; his pending requests are refused with it.</summary>
    [HttpPost]
    public IActionResult RejectDeclaration([FromBody] UtilisateurRefusDto utilisateurRefusDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.FindUtilisateur(utilisateurRefusDto.UtilisateurUid) is not { } utilisateur) return Refuse(Inconnu);
        if (utilisateur.StatutUtilisateurId != StatutUtilisateurEnum.AValider) return Refuse("Cette déclaration a déjà été traitée.");
        if (string.IsNullOrWhiteSpace(utilisateurRefusDto.UtilisateurCommentaireRefus)) return Refuse("Veuillez renseigner le champ 'Motif du refus'.");
        if (!utilisateurRefusDto.SetStatutUtilisateurInactif)
        {
            Remove(utilisateur);
            return Ok();
        }
        utilisateur.StatutUtilisateurId = StatutUtilisateurEnum.Inactif;
        utilisateur.UtilisateurCommentaireRefus = utilisateurRefusDto.UtilisateurCommentaireRefus.Trim();
        foreach (var request in Store.UtilisateurApplications.Where(x => x.UtilisateurUid == utilisateur.UtilisateurUid && x.IsPending))
        {
            request.StatutUtilisateurApplicationId = StatutUtilisateurApplicationEnum.Refuse;
            request.UtilisateurApplicationRefusDate = DateTime.Now;
            request.UtilisateurApplicationDecisionCommentaire = utilisateur.UtilisateurCommentaireRefus;
        }
        return Ok();
    }

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid utilisateurUid)
    {
        if (Store.FindUtilisateur(utilisateurUid) is not { } utilisateur || !Store.MayManage(CurrentUtilisateur, utilisateur)) return Refuse(Inconnu);
        if (utilisateur == CurrentUtilisateur) return Refuse("Vous ne pouvez pas supprimer votre propre compte.");
        var id = utilisateurUid.ToString();
        if (Store.Utilisateurs.Exists(x => x.UtilisateurUtilisateurManager?.Id == id)) return Refuse("Cet utilisateur est le manager d'au moins un utilisateur : il ne peut pas être supprimé.");
        if (Store.Applications.Exists(x => x.ApplicationUtilisateurResponsable.Id == id || x.ApplicationUtilisateurResponsable2.Id == id))
            return Refuse("Cet utilisateur est responsable d'au moins une application : il ne peut pas être supprimé.");
        Remove(utilisateur);
        return Ok();
    }

    /// <summary>Mails the user (and the copies); a secret, if given, is sent as a link to a one-time secret.</summary>
    [HttpPost]
    public IActionResult UtilisateurSendMail([FromBody] UtilisateurSendMailDto utilisateurSendMailDto)
    {
        var dto = utilisateurSendMailDto;
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.FindUtilisateur(dto.UtilisateurUid) is not { } utilisateur) return Refuse(Inconnu);
        if (Store.Mails(dto.UtilisateurSendMailRecipientCopyDtos.Select(x => x.UtilisateurSendMailRecipientCopy)) is not { } copies) return Refuse("Veuillez sélectionner une valeur pour le champ 'Destinataire en copie'.");
        if (string.IsNullOrWhiteSpace(dto.UtilisateurSendMailObjet)) return Refuse("Veuillez renseigner le champ 'Objet'.");
        if (string.IsNullOrWhiteSpace(dto.UtilisateurSendMailMessage)) return Refuse("Veuillez renseigner le champ 'Corps du mail'.");
        var body = dto.UtilisateurSendMailMessage;
        if (dto.UtilisateurSendMailSecretIs?.Id == "1")
        {
            if (string.IsNullOrWhiteSpace(dto.UtilisateurSendMailSecret)) return Refuse("Veuillez renseigner le champ 'Secret'.");
            body += Store.OneTimeSecretParagraph(MailOutbox, utilisateur.UtilisateurUid, dto.UtilisateurSendMailSecret);
        }
        MailOutbox.Send(utilisateur.UtilisateurMail, dto.UtilisateurSendMailObjet.Trim(), body, copies);
        return Ok();
    }

    /// <summary>Users whose name, first name or mail contains the term: {uid, "Nom Prénom"}.</summary>
    [HttpPost]
    public List<GenericStringItem> Search([FromQuery] string? searchterm) => Found(searchterm, _ => true);

    /// <summary>Administrators (the responsables of the applications) matching the term.</summary>
    [HttpPost]
    public List<GenericStringItem> SearchAdministrateur([FromQuery] string? searchterm) => Found(searchterm, x => x.ProfilUtilisateurId == ProfilUtilisateurEnum.Administrateur);

    /// <summary>Managers and administrators matching the term, but the one to ignore (the edited user).</summary>
    [HttpPost]
    public List<GenericStringItem> SearchAdministrateurOrManager([FromQuery] Guid? utilisateurToIgnoreUid, [FromQuery] string? searchterm) =>
        Found(searchterm, x => x.ProfilUtilisateurId is ProfilUtilisateurEnum.Manager or ProfilUtilisateurEnum.Administrateur && x.UtilisateurUid != utilisateurToIgnoreUid);

    private List<GenericStringItem> Found(string? searchterm, Func<Utilisateur, bool> profile) =>
        Store.Utilisateurs
            .Where(x => profile(x) && Listing.Matches(searchterm, x.UtilisateurNom, x.UtilisateurPrenom, x.UtilisateurMail))
            .OrderBy(x => x.UtilisateurNomComplet, Listing.Comparer)
            .Select(x => new GenericStringItem(x.UtilisateurUid.ToString(), x.UtilisateurNomComplet))
            .ToList();

    private IEnumerable<object> Rows(UtilisateurListingRequestDto? parameters) => Filtered(parameters).Select(x => new UtilisateurGetDto
    {
        UtilisateurUid = x.UtilisateurUid,
        UtilisateurMatriculeCode = x.UtilisateurMatriculeCode,
        UtilisateurNom = x.UtilisateurNom,
        UtilisateurPrenom = x.UtilisateurPrenom,
        UtilisateurMail = x.UtilisateurMail,
        UtilisateurDebutDate = x.UtilisateurDebutDate,
        UtilisateurFinDate = x.UtilisateurFinIs ? x.UtilisateurFinDate : null,
        ProfilUtilisateurNom = ProfilUtilisateur.ToString(x.ProfilUtilisateurId),
        UtilisateurManagerNomComplet = Store.NomComplet(x.UtilisateurUtilisateurManager?.Id),
        StatutUtilisateurNom = StatutUtilisateur.ToString(x.StatutUtilisateurId),
    });

    /// <summary>
    /// The users the signed-in user may see that meet every criterion of the filter bar (an item "-2", or no
    /// box ticked, means all). The pending flags ask for a request waiting for the manager's validation or for
    /// its activation; the application and the responsable narrow the requests considered, and alone they ask
    /// for a pending or active request.
    /// </summary>
    private IEnumerable<Utilisateur> Filtered(UtilisateurListingRequestDto? parameters)
    {
        var p = parameters ?? new UtilisateurListingRequestDto();
        static bool Chosen(GenericStringItem? item) => item != null && item.Id is not ("" or "-2");
        static bool Is(GenericStringItem? item, string? id) => !Chosen(item) || item!.Id == id;
        static bool In(List<GenericStringItem>? items, byte id) => items is not { Count: > 0 } || items.Exists(x => x.Id == id.ToString());
        bool Concerned(UtilisateurApplication a) => Is(p.ApplicationSelectedItem, a.ApplicationUid.ToString())
            && (!Chosen(p.ApplicationUtilisateurResponsableSelectedItem) || Store.FindApplication(a.ApplicationUid) is { } application
                && p.ApplicationUtilisateurResponsableSelectedItem!.Id is var responsable && (application.ApplicationUtilisateurResponsable.Id == responsable || application.ApplicationUtilisateurResponsable2.Id == responsable));
        bool Has(Utilisateur u, Func<UtilisateurApplication, bool> which) => Store.UtilisateurApplications.Exists(a => a.UtilisateurUid == u.UtilisateurUid && which(a) && Concerned(a));
        bool Pending(GenericStringItem? flag, Utilisateur u, StatutUtilisateurApplicationEnum statut) => flag?.Id switch
        {
            "1" => Has(u, a => a.StatutUtilisateurApplicationId == statut),
            "0" => !Has(u, a => a.StatutUtilisateurApplicationId == statut),
            _ => true,
        };
        var anyRequest = !Chosen(p.UtilisateurApplicationEnAttenteManagerSelectedItem) && !Chosen(p.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem)
            && (Chosen(p.ApplicationSelectedItem) || Chosen(p.ApplicationUtilisateurResponsableSelectedItem));

        return Store.Utilisateurs.Where(u => Store.MayManage(CurrentUtilisateur, u)
            && Listing.Matches(p.SearchTerm, u.UtilisateurMatriculeCode, u.UtilisateurNom, u.UtilisateurPrenom, u.UtilisateurMail)
            && In(p.StatutUtilisateurSelectedItems, (byte)u.StatutUtilisateurId) && In(p.ProfilUtilisateurSelectedItems, (byte)u.ProfilUtilisateurId)
            && Is(p.UtilisateurManagerSelectedItem, u.UtilisateurUtilisateurManager?.Id)
            && Is(p.SocieteSelectedItem, u.Societe?.Id) && Is(p.SocieteAgenceSelectedItem, u.SocieteAgence?.Id) && Is(p.DepartementSelectedItem, u.Departement?.Id)
            && Pending(p.UtilisateurApplicationEnAttenteManagerSelectedItem, u, StatutUtilisateurApplicationEnum.EnAttenteValidationManager)
            && Pending(p.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem, u, StatutUtilisateurApplicationEnum.EnAttenteActivation)
            && (!anyRequest || Has(u, a => a.IsLive)));
    }

    /// <summary>The user described by an add or an edit form (both name their fields alike; the status item of the edit form is read apart).</summary>
    private static Utilisateur FromForm(object form)
    {
        var utilisateur = JsonSerializer.Deserialize<Utilisateur>(JsonSerializer.Serialize(form))!;
        if (form is UtilisateurEditDto edit && byte.TryParse(edit.StatutUtilisateur?.Id, out var statut)) utilisateur.StatutUtilisateurId = (StatutUtilisateurEnum)statut;
        return utilisateur;
    }

    /// <summary>The stored user of an edit form, and the form, once the form passes the checks (administrators only).</summary>
    private ContentResult? CheckEdit(UtilisateurEditDto utilisateurEditDto, out Utilisateur utilisateur, out Utilisateur form)
    {
        form = FromForm(utilisateurEditDto);
        utilisateur = Store.FindUtilisateur(utilisateurEditDto.UtilisateurUid)!;
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (utilisateur == null) return Refuse(Inconnu);
        if (!Enum.IsDefined(form.StatutUtilisateurId)) return Refuse("Veuillez sélectionner une valeur pour le champ 'Statut'.");
        if (form.StatutUtilisateurId == StatutUtilisateurEnum.Refuse && string.IsNullOrWhiteSpace(form.UtilisateurCommentaire)) return Refuse("Veuillez renseigner le champ 'Commentaire'.");
        return Check(form);
    }

    /// <summary>The rules of the add and edit pages: names, a valid e-mail not used by another user, entry date, exit date not before it, organisation, profile and manager.</summary>
    private ContentResult? Check(Utilisateur form)
    {
        if (string.IsNullOrWhiteSpace(form.UtilisateurNom)) return Refuse("Veuillez renseigner le champ 'Nom'.");
        if (string.IsNullOrWhiteSpace(form.UtilisateurPrenom)) return Refuse("Veuillez renseigner le champ 'Prénom'.");
        var mail = form.UtilisateurMail?.Trim() ?? string.Empty;
        if (!ValidationWebHelper.IsValidMail(mail)) return Refuse("Le champ 'E-mail' doit être sous la forme 'abc@exemple.com'.");
        if (Store.Utilisateurs.Exists(x => x.UtilisateurUid != form.UtilisateurUid && string.Equals(x.UtilisateurMail, mail, StringComparison.OrdinalIgnoreCase)))
            return Refuse($"L'e-mail '{mail}' est déjà celui d'un autre utilisateur.");
        if (form.UtilisateurDebutDate == DateTime.MinValue) return Refuse("Le champ 'Date d'entrée' doit être une date.");
        if (form.UtilisateurFinIs && form.UtilisateurFinDate < form.UtilisateurDebutDate) return Refuse("\"Date de sortie\" est inférieur à \"Date d'entrée\".");
        if (Societe(form) == null) return Refuse("Veuillez sélectionner une valeur pour le champ 'Société'.");
        if (SocieteAgence(form) == null) return Refuse("Veuillez sélectionner une agence de la société.");
        if (PfUtilisateur(form) == null) return Refuse("Veuillez sélectionner une valeur pour le champ 'PF'.");
        if (Departement(form) == null) return Refuse("Veuillez sélectionner une valeur pour le champ 'Département'.");
        if (!Enum.IsDefined(form.ProfilUtilisateurId) || IsManager && form.ProfilUtilisateurId == ProfilUtilisateurEnum.Administrateur)
            return Refuse("Veuillez sélectionner un profil que vous pouvez attribuer.");
        if (form.ProfilUtilisateurId != ProfilUtilisateurEnum.Administrateur && Manager(form) == null)
            return Refuse("Veuillez sélectionner un manager ou un administrateur pour le champ 'Manager associé'.");
        return null;
    }

    /// <summary>Copies the checked fields of a form onto the stored user (the items take their current texts).</summary>
    private void Apply(Utilisateur form, Utilisateur utilisateur)
    {
        utilisateur.UtilisateurMatriculeCode = form.UtilisateurMatriculeCode?.Trim() ?? string.Empty;
        utilisateur.UtilisateurNom = form.UtilisateurNom.Trim();
        utilisateur.UtilisateurPrenom = form.UtilisateurPrenom.Trim();
        utilisateur.UtilisateurFonction = form.UtilisateurFonction?.Trim() ?? string.Empty;
        utilisateur.UtilisateurMail = form.UtilisateurMail.Trim();
        utilisateur.UtilisateurTel = form.UtilisateurTel?.Trim() ?? string.Empty;
        utilisateur.UtilisateurDebutDate = form.UtilisateurDebutDate.Date;
        utilisateur.UtilisateurFinIs = form.UtilisateurFinIs;
        utilisateur.UtilisateurFinDate = form.UtilisateurFinDate.Date;
        utilisateur.Societe = Societe(form)!;
        utilisateur.SocieteAgence = SocieteAgence(form)!;
        utilisateur.PfUtilisateur = PfUtilisateur(form)!;
        utilisateur.Departement = Departement(form)!;
        utilisateur.ProfilUtilisateur = ProfilUtilisateur.ToGenericStringItem(form.ProfilUtilisateurId);
        utilisateur.UtilisateurUtilisateurManager = Manager(form) ?? new GenericStringItem(Guid.Empty.ToString(), string.Empty);
        utilisateur.UtilisateurCommentaire = form.UtilisateurCommentaire;
    }

    private GenericStringItem? Societe(Utilisateur form) =>
        Store.Societes.Find(x => x.SocieteUid.ToString() == form.Societe?.Id) is { } x ? new GenericStringItem(x.SocieteUid.ToString(), x.ToString()) : null;

    private GenericStringItem? SocieteAgence(Utilisateur form) =>
        Store.SocieteAgences.Find(x => x.SocieteAgenceUid.ToString() == form.SocieteAgence?.Id && x.Societe.Id == form.Societe?.Id) is { } x ? new GenericStringItem(x.SocieteAgenceUid.ToString(), x.ToString()) : null;

    private GenericStringItem? PfUtilisateur(Utilisateur form) =>
        Store.PfUtilisateurs.Find(x => x.PfUtilisateurUid.ToString() == form.PfUtilisateur?.Id) is { } x ? new GenericStringItem(x.PfUtilisateurUid.ToString(), x.ToString()) : null;

    private GenericStringItem? Departement(Utilisateur form) =>
        Store.Departements.Find(x => x.DepartementUid.ToString() == form.Departement?.Id) is { } x ? new GenericStringItem(x.DepartementUid.ToString(), x.DepartementNom) : null;

    /// <summary>The chosen manager, if he is a manager or an administrator other than the user (none for an administrator).</summary>
    private GenericStringItem? Manager(Utilisateur form) =>
        form.ProfilUtilisateurId != ProfilUtilisateurEnum.Administrateur
        && Store.Utilisateurs.Find(x => x.UtilisateurUid.ToString() == form.UtilisateurUtilisateurManager?.Id && x.UtilisateurUid != form.UtilisateurUid
            && x.ProfilUtilisateurId is ProfilUtilisateurEnum.Manager or ProfilUtilisateurEnum.Administrateur) is { } x
            ? new GenericStringItem(x.UtilisateurUid.ToString(), x.UtilisateurNomComplet) : null;

    private UtilisateurEditDto ToEditDto(Utilisateur x) => new()
    {
        UtilisateurUid = x.UtilisateurUid,
        Societe = x.Societe,
        SocieteAgence = x.SocieteAgence,
        PfUtilisateur = x.PfUtilisateur,
        Departement = x.Departement,
        ProfilUtilisateur = x.ProfilUtilisateur,
        StatutUtilisateur = StatutUtilisateur.ToGenericStringItem(x.StatutUtilisateurId),
        UtilisateurMatriculeCode = x.UtilisateurMatriculeCode,
        UtilisateurNom = x.UtilisateurNom,
        UtilisateurPrenom = x.UtilisateurPrenom,
        UtilisateurFonction = x.UtilisateurFonction,
        UtilisateurMail = x.UtilisateurMail,
        UtilisateurTel = x.UtilisateurTel,
        UtilisateurDebutDate = x.UtilisateurDebutDate,
        UtilisateurFinIs = x.UtilisateurFinIs,
        UtilisateurFinDate = x.UtilisateurFinDate,
        UtilisateurUtilisateurManager = Store.ManagerOf(x) is { } manager
            ? new GenericStringItem(manager.UtilisateurUid.ToString(), manager.UtilisateurNomComplet) : new GenericStringItem(Guid.Empty.ToString(), string.Empty),
        UtilisateurCommentaire = x.UtilisateurCommentaire,
        UtilisateurCommentaireRefus = x.UtilisateurCommentaireRefus,
        UtilisateurValiditeId = x.UtilisateurValiditeId,
        UtilisateurThemeApplicationProdDtos = Environnement(x, EnvironnementApplicationEnum.Production),
        UtilisateurThemeApplicationTestDtos = Environnement(x, EnvironnementApplicationEnum.Test),
    };

    /// <summary>Per theme, each application offered in the environment with the user's latest request for it (or none).</summary>
    private List<UtilisateurThemeApplicationViewDto> Environnement(Utilisateur utilisateur, EnvironnementApplicationEnum environnement) =>
        Store.ThemeApplications.Select(t => new UtilisateurThemeApplicationViewDto
        {
            ThemeApplicationUid = t.ThemeApplicationUid,
            ThemeApplicationNom = t.ThemeApplicationNom,
            UtilisateurApplicationViewDtos = Store.ApplicationsOf(t.ThemeApplicationUid)
                .Where(a => environnement == EnvironnementApplicationEnum.Production ? a.ApplicationProdIs : a.ApplicationTestIs)
                .Select(a => (Application: a, Request: Store.UtilisateurApplications.FindLast(x => x.UtilisateurUid == utilisateur.UtilisateurUid && x.ApplicationUid == a.ApplicationUid && x.EnvironnementApplicationId == environnement)))
                .Select(x => new UtilisateurApplicationViewDto
                {
                    UtilisateurApplicationUid = x.Request?.UtilisateurApplicationUid,
                    ApplicationUid = x.Application.ApplicationUid,
                    ApplicationNom = x.Application.ApplicationNom,
                    ApplicationUtilisateurResponsableUid = Guid.TryParse(x.Application.ApplicationUtilisateurResponsable.Id, out var responsable) ? responsable : Guid.Empty,
                    ApplicationUtilisateurResponsable2Uid = Guid.TryParse(x.Application.ApplicationUtilisateurResponsable2.Id, out var responsable2) ? responsable2 : Guid.Empty,
                    UtilisateurApplicationDemandeDate = x.Request?.UtilisateurApplicationDemandeDate,
                    StatutUtilisateurApplicationId = x.Request?.StatutUtilisateurApplicationId,
                    UtilisateurApplicationDecisionDate = x.Request?.UtilisateurApplicationDecisionDate,
                    UtilisateurApplicationDecisionCommentaire = x.Request?.UtilisateurApplicationDecisionCommentaire,
                    UtilisateurApplicationActivationSendMailIdentifiantIs = x.Application.ApplicationActivationSendMailIdentifiantIs.Id == "1",
                }).ToList(),
        }).Where(t => t.UtilisateurApplicationViewDtos.Count > 0).ToList();

    /// <summary>A new link (valid 7 days) to set the password, mailed to the user.</summary>
    private void SendSetPasswordLink(Utilisateur utilisateur)
    {
        utilisateur.UtilisateurSetPasswordToken = Guid.NewGuid();
        utilisateur.UtilisateurSetPasswordExpirationDate = DateTime.Now.AddDays(7);
        var link = MailOutbox.Link($"authentication/setpassword/{utilisateur.UtilisateurSetPasswordToken}/");
        MailOutbox.Send(utilisateur.UtilisateurMail, "Votre compte sur le portail WelbeNix",
            $"<p>Bonjour {WebUtility.HtmlEncode(utilisateur.UtilisateurPrenom)},</p><p>Votre compte sur le portail a été créé. Pour définir votre mot de passe, cliquez sur ce lien (valable 7 jours) :</p><p><a href=\"{link}\">{link}</a></p>");
    }

    private void Remove(Utilisateur utilisateur)
    {
        Store.Utilisateurs.Remove(utilisateur);
        Store.UtilisateurApplications.RemoveAll(x => x.UtilisateurUid == utilisateur.UtilisateurUid);
        Store.OneTimeSecrets.RemoveAll(x => x.UtilisateurUid == utilisateur.UtilisateurUid);
    }
}
