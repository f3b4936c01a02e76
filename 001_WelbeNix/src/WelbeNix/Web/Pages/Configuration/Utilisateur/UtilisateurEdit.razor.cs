/*
 * Blazor page, built in code, where an administrator or a manager edits one user, validates or
 * refuses the user's declaration, and manages the user's per-application access requests.
 * OnInitializedAsync resolves the session, checks the role and loads the user DTO through
 * ShowAsync; ShowAsync is also the refresh call that every popup and access-row action runs after
 * a successful server call. The form components write their values straight into
 * UtilisateurEditDto through ValueChanged callbacks, and they hand their instances back through
 * reference captures so that CheckUtilisateurAsync can attach validation rules to them. Saving
 * runs in two stages, CheckAsync and then SaveAsync or SaveValidateDeclarationAsync, and a later
 * stage runs only when the earlier one returns true. The header buttons and the access-row buttons
 * are chosen from the session role, the user status and each request status.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Utilisateur;
using WelbeNix.Web.Components.Configuration.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.CollapseCard;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Components.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Pages.Configuration.Utilisateur;

/// <summary>
/// The interpolated template resolves to "/configuration/utilisateur/edit/{UtilisateurUid:guid}".
/// The doubled braces are literal braces and nameof supplies the name. The guid constraint means
/// the route only matches when the last segment parses as a Guid, and that value is bound to
/// UtilisateurUid.
/// </summary>
[Route($"/configuration/utilisateur/edit/{{{nameof(UtilisateurUid)}:guid}}")]
public class UtilisateurEdit : ComponentBase
{
    /// <summary>
    /// The services are set by dependency injection before OnInitializedAsync runs. The
    /// null-forgiving initialisers only silence the nullable warnings.
    /// </summary>
    [Inject] private IJavascriptService JavascriptService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IValidationService ValidationService { get; set; } = null!;
    [Inject] private IUtilisateurService UtilisateurService { get; set; } = null!;
    [Inject] private IUtilisateurApplicationService UtilisateurApplicationService { get; set; } = null!;
    [Inject] private IAuthenticationService AuthenticationService { get; set; } = null!;
    /// <summary>
    /// A session cascaded by an ancestor under this name. When it is absent, OnInitializedAsync
    /// signs in itself and reports the new session upward through OnUtilisateurSessionChanged.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")] public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }
    
    /// <summary>
    /// Filled from the route. ShowUtilisateurAsync and the save methods overwrite it with the uid
    /// the server returns, so the popups and access actions use that server value.
    /// </summary>
    [Parameter] public Guid UtilisateurUid { get; set; } = Guid.Empty;
    
    /// <summary>
    /// Created in OnInitializedAsync with an empty title. ShowUtilisateurAsync fills the title once
    /// the user has loaded, choosing it by status.
    /// </summary>
    protected PageHeaderContent? PageHeaderContent { get; set; }
    /// <summary>
    /// The DTO being edited. While it is null (before loading, or after a failed load)
    /// BuildConfigurationLayoutContent renders only the header and none of the form or popups.
    /// </summary>
    protected UtilisateurEditDto? UtilisateurEditDto { get; set; }
    
    /// <summary>
    /// Each of these holds the content passed to one popup component in
    /// BuildConfigurationLayoutContent. A handler opens a popup by assigning a new PopupContent
    /// with a DTO, a title and a column class. The popup component writes its content back through
    /// PopupContentChanged into the same property.
    /// </summary>
    protected PopupContent<UtilisateurSendMailDto>? UtilisateurSendMailPopupContent { get; set; }
    protected PopupContent<UtilisateurRefusDto>? UtilisateurRefusPopupContent { get; set; }
    protected PopupContent<UtilisateurApplicationRefusDto>? UtilisateurApplicationRefusPopupContent { get; set; }
    protected PopupContent<UtilisateurApplicationAddDto>? UtilisateurApplicationAddPopupContent { get; set; }
    protected PopupContent<UtilisateurApplicationEditDto>? UtilisateurApplicationEditPopupContent { get; set; }
    protected PopupContent<UtilisateurApplicationActivateDto>? UtilisateurApplicationActivatePopupContent { get; set; }
    
    /// <summary>
    /// Component instances captured during rendering. They stay null until the form has rendered
    /// once, and CheckUtilisateurAsync passes them to the validation rules.
    /// </summary>
    protected InputString? UtilisateurMatriculeCodeInputString { get; set; }
    protected InputString? UtilisateurNomInputString { get; set; }
    protected InputString? UtilisateurPrenomInputString { get; set; }
    protected InputString? UtilisateurFonctionInputString { get; set; }
    protected InputString? UtilisateurEmailInputString { get; set; }
    protected InputString? UtilisateurTelInputString { get; set; }
    protected InputDatePicker? UtilisateurDebutDateInputDatePicker { get; set; }
    protected InputDatePicker? UtilisateurFinDateInputDatePicker { get; set; }
    protected DropDownList? SocieteDropDownList { get; set; }
    protected DropDownList? SocieteAgenceDropDownList { get; set; }
    protected DropDownList? PfUtilisateurDropDownList { get; set; }
    protected DropDownList? DepartementDropDownList { get; set; }
    protected InputMultiline? UtilisateurCommentaireInputMultiline { get; set; }
    protected AutoComplete? UtilisateurUtilisateurManagerAutoComplete { get; set; }

    protected List<GenericStringItem> ApplicationAccesItems { get; set; } = new List<GenericStringItem>();
    
    /// <summary>
    /// The query URI of the Agence dropdown. It carries the selected société uid, or no filter when
    /// no société is chosen, and is rebuilt on load and on every société change.
    /// </summary>
    protected string SocieteAgenceApiRequestUri { get; set; } = string.Empty;
    /// <summary>
    /// True when the loaded user's status is AValider. It drives the page title, the header
    /// buttons, the status items and IsReadOnly.
    /// </summary>
    protected bool StatutUtilisateurAValiderIs { get; set; } = false;
    /// <summary>
    /// Set by ProfilUtilisateurOnSelectedItemChanged. The manager autocomplete is disabled and not
    /// required while the edited profile is Administrateur.
    /// </summary>
    protected bool UtilisateurUtilisateurManagerIsDisabled { get; set; } = false;
    
    /// <summary>
    /// Passed to every input. It is true only for a non-administrator viewing a user whose status
    /// is not AValider, so an administrator never gets a read-only form.
    /// </summary>
    protected bool IsReadOnly { get; set; } = false;
    
    /// <summary>
    /// Sequence: make sure there is a session, enforce the role, build the header, then load the
    /// user. Each failing step navigates to logout and returns, so nothing is loaded for a rejected
    /// visitor.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // No session cascaded down: try an automatic sign-in. On success the new session is pushed
        // to the ancestor so other components share it.
        if (CurrentUtilisateurSessionDto is null)
        {
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
            
            if (CurrentUtilisateurSessionDto is not null)
            {
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                // The automatic sign-in failed. Returning after the navigation keeps the role
                // check from dereferencing a null session.
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
        }

        // Only sessions that pass IsAdministrateurOrManager may use the page. Everyone else is
        // sent to logout before any user data is requested.
        if (!CurrentUtilisateurSessionDto.IsAdministrateurOrManager())
        {
            NavigationManager.NavigateTo("authentication/logout/");
            return;
        }
        
        // The title stays empty until ShowUtilisateurAsync knows the status. The back link and the
        // last breadcrumb both point to the user list.
        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = string.Empty,
            BackUrl = "configuration/utilisateur/list/",
            BreadCrumbs = new List<PageHeaderBreadCrumb>
            {
                new("Accueil", "home/"), new("Utilisateurs", "configuration/utilisateur/list/")
            }
        };
        
        await ShowAsync();
        
        await base.OnInitializedAsync();
    }
    
    /***********************************************/
    /********** METHODES ET GESTION EVENTS *********/
    /***********************************************/
    #region METHODES
    protected async Task ShowAsync()
    {
        await ShowUtilisateurAsync();
    }

    /// <summary>
    /// Header "Valider" button. It returns to the list only when both the checks and the save
    /// succeed; on failure the page stays and shows the validation or server message.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if(!await SubmitAsync()) return;
        
        NavigationManager.NavigateTo("configuration/utilisateur/list/");
    }
    
    /// <summary>
    /// Runs the checks, then the save, and stops at the first false result. The save is therefore
    /// never sent while client or server validation is failing.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        if(!await CheckAsync()) return false;
        
        if(!await SaveAsync()) return false;

        return true;
    }
    #endregion
    #region METHODES PRIVEES
    private async Task<bool> CheckAsync()
    {
        if(!await CheckUtilisateurAsync()) return false;

        return true;
    }
    
    private async Task<bool> SaveAsync()
    {
        if(!await SaveUtilisateurAsync()) return false;

        return true;
    }
    
    /// <summary>
    /// Loads the edit DTO for UtilisateurUid, then derives every piece of page state that depends
    /// on it. This state is the status flag, the title, the manager-field state, the agence URI and
    /// IsReadOnly.
    /// </summary>
    private async Task ShowUtilisateurAsync()
    {
        if (CurrentUtilisateurSessionDto is null) return;
        
        GenericContentResult<UtilisateurEditDto> utilisateurEditDtoResult = await UtilisateurService.GetEditDtoAsync(UtilisateurUid);
        
        // On a failed load the error is shown as a notification and the DTO is set to null. The
        // form then disappears instead of keeping data from an earlier load.
        if (!utilisateurEditDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(utilisateurEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            UtilisateurEditDto = null;
            return;
        }

        UtilisateurUid = utilisateurEditDtoResult.Content.UtilisateurUid;
        UtilisateurEditDto = utilisateurEditDtoResult.Content;
        // The status item's id is converted with ToByte and compared to the AValider value. This
        // is the same comparison style used for the profile and the Refuse status elsewhere.
        StatutUtilisateurAValiderIs = UtilisateurEditDto.StatutUtilisateur.Id.ToByte() == (byte)StatutUtilisateurEnum.AValider;
        
        PageHeaderContent.PageTitle = StatutUtilisateurAValiderIs ? $"Validation déclaration d'un utilisateur - {UtilisateurEditDto}" : $"Modification d'un utilisateur - {UtilisateurEditDto}";
        
        // Run after loading so that an Administrateur profile disables the manager field and
        // resets the manager item, the same as when the profile is changed by hand.
        ProfilUtilisateurOnSelectedItemChanged();

        // Example: a société item whose id is a valid, non-empty Guid G gives
        // "SocieteAgence/GetListOfGenericString?societeUid=G". A null or empty société gives the
        // unfiltered URI. SocieteOnSelectedItemChanged repeats the same rule.
        if (UtilisateurEditDto.Societe is not null && UtilisateurEditDto.Societe.IsValidAndNotEmptyGuid())
        {
            SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString?societeUid={UtilisateurEditDto.Societe.Id.ToGuid()}";
        }
        else
        {
            SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString";
        }
        
        // Example: a manager opening a user awaiting validation gets an editable form. The same
        // manager opening a user with any other status gets a read-only one. An administrator gets
        // an editable form in both cases.
        IsReadOnly = !CurrentUtilisateurSessionDto.IsAdministrateur() && !StatutUtilisateurAValiderIs;
    }
    
    /// <summary>
    /// Validation runs in three stages: the field rules, then the rule that the end date is not
    /// before the start date, then the server check. Each stage starts only when the previous
    /// CheckAsync returned true, so the date comparison and the server call always see fields that
    /// already passed.
    /// </summary>
    private async Task<bool> CheckUtilisateurAsync()
    {
        // Rules are rebuilt on every submit. Without this clear, rules and component references
        // from an earlier attempt would be checked again.
        ValidationService.Rules.Clear();
        
        // Without a DTO there is nothing to check. A message rule is added so that CheckAsync
        // reports the initialisation error instead of the page saving nothing silently.
        if (UtilisateurEditDto is null)
        {
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
            return await ValidationService.CheckAsync();
        }
        
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty,UtilisateurNomInputString);
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty,UtilisateurPrenomInputString);
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.Email,UtilisateurEmailInputString);
        ValidationService.AddRule(ValidationInputDatePickerRule.TestEnum.DatesIs,UtilisateurDebutDateInputDatePicker);
        ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty,SocieteDropDownList);
        
        // The agence is only required once a valid société is chosen, because the Agence dropdown
        // is disabled while the société is empty.
        if (UtilisateurEditDto.Societe is not null && UtilisateurEditDto.Societe.IsValidAndNotEmptyGuid())
            ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty,SocieteAgenceDropDownList);

        ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty,PfUtilisateurDropDownList);
        ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty,DepartementDropDownList);
        
        // The manager is required for every profile except Administrateur. This matches the
        // disabled, not-required autocomplete in BuildParametresCompte.
        if (UtilisateurEditDto.ProfilUtilisateur.Id.ToByte() != (byte)ProfilUtilisateurEnum.Administrateur)
            ValidationService.AddRule(ValidationAutoCompleteRule.TestEnum.HasSeletedItemAndNotEmpty,UtilisateurUtilisateurManagerAutoComplete);

        // A Refuse status needs a comment, which matches the IsRequired flag given to the comment
        // field when it renders.
        if (UtilisateurEditDto.StatutUtilisateur.Id.ToByte() == (byte)StatutUtilisateurEnum.Refuse)
            ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty,UtilisateurCommentaireInputMultiline);
        
        if (!await ValidationService.CheckAsync()) return false;

        // Checked only when the end-date checkbox is set. Example: start 10 March, end 1 March
        // with the box ticked adds the message built from the two pickers' labels. With the box
        // unticked, no date comparison is made at all.
        if (UtilisateurEditDto.UtilisateurFinIs && UtilisateurEditDto.UtilisateurFinDate < UtilisateurEditDto.UtilisateurDebutDate)
        {
            // This picker reference exists whenever the form is editable. The form is editable for
            // every administrator, and only administrators see the header buttons that lead to
            // this check.
            ValidationService.AddRule($@"""{UtilisateurFinDateInputDatePicker!.LabelText}"" est inférieur à ""{UtilisateurDebutDateInputDatePicker!.LabelText}"".");
        }
        
        if (!await ValidationService.CheckAsync()) return false;
        
        // Last stage: the server checks the whole DTO. A failure message is added as a rule with
        // the failed status, so the final CheckAsync displays it the same way as a field error.
        GenericResult checkEditDtoResult = await UtilisateurService.CheckEditDtoAsync(UtilisateurEditDto);
        
        if (!checkEditDtoResult.IsOk) ValidationService.AddRule(checkEditDtoResult.Message, checkEditDtoResult.IsOk);

        return await ValidationService.CheckAsync();
    }

    /// <summary>
    /// Saves through SaveEditDtoAsync. On success the uid and the DTO are replaced by the server's
    /// copy; on failure a notification is shown and false stops ValidateAsync from leaving the
    /// page.
    /// </summary>
    private async Task<bool> SaveUtilisateurAsync()
    {
        GenericContentResult<UtilisateurEditDto> saveEditDtoResult = await UtilisateurService.SaveEditDtoAsync(UtilisateurEditDto);
        
        if (!saveEditDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(saveEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            
            return false;
        }
        
        UtilisateurUid = saveEditDtoResult.Content.UtilisateurUid;
        UtilisateurEditDto = saveEditDtoResult.Content;
        
        return true;
    }
    
    /// <summary>
    /// Same pattern as SaveUtilisateurAsync, but sends the DTO to ValidateDeclarationAsync. The
    /// declaration is validated in the same call that stores the edited fields.
    /// </summary>
    private async Task<bool> SaveValidateDeclarationAsync()
    {
        GenericContentResult<UtilisateurEditDto> validateDeclarationResult = await UtilisateurService.ValidateDeclarationAsync(UtilisateurEditDto);
        
        if (!validateDeclarationResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(validateDeclarationResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            
            return false;
        }
        
        UtilisateurUid = validateDeclarationResult.Content.UtilisateurUid;
        UtilisateurEditDto = validateDeclarationResult.Content;
        
        return true;
    }

    #endregion

    /***********************************************/
    /********** GESTION DES CONTROLS ***************/
    /***********************************************/
    #region METHODES PRIVEES
    protected void ResetUtilisateurFinDate()
    {
        // Called on every toggle of the end-date checkbox, in either direction, so the end date
        // restarts at today whenever the box changes.
        if (UtilisateurEditDto is null) return;
        
        UtilisateurEditDto.UtilisateurFinDate = DateTime.Today;
    }
    
    /// <summary>
    /// Keeps the manager field consistent with the profile. For Administrateur it disables the
    /// field and replaces the manager with an item whose id is the empty-Guid string and whose text
    /// is empty. For any other profile it only re-enables the field and keeps the current manager.
    /// </summary>
    protected void ProfilUtilisateurOnSelectedItemChanged()
    {
        if (UtilisateurEditDto is null) return;
        
        if (UtilisateurEditDto.ProfilUtilisateur.Id.ToByte() == (byte)ProfilUtilisateurEnum.Administrateur)
        {
            UtilisateurUtilisateurManagerIsDisabled = true;
            UtilisateurEditDto.UtilisateurUtilisateurManager = new GenericStringItem(Guid.Empty.ToString(), string.Empty);
        }
        else
        {
            UtilisateurUtilisateurManagerIsDisabled = false;
        }
    }
    
    /// <summary>
    /// Runs after the société item is written. It rebuilds the agence query for the new société and
    /// clears the agence, so an agence of the previous société cannot stay selected.
    /// </summary>
    protected void SocieteOnSelectedItemChanged()
    {
        if (UtilisateurEditDto is null) return;
        
        if (UtilisateurEditDto.Societe is not null && UtilisateurEditDto.Societe.IsValidAndNotEmptyGuid())
        {
            SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString?societeUid={UtilisateurEditDto.Societe.Id.ToGuid()}";
        }
        else
        {
            SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString";
        }
        
        UtilisateurEditDto.SocieteAgence = new GenericStringItem();
    }
    #endregion
    
    /***********************************************/
    /***************** BOUTONS *********************/
    /***********************************************/
    #region METHODES
    protected void SendMail()
    {
        // Opens the mail popup for the loaded user. The display name comes from the DTO's
        // ToString, the same text used in the page title.
        if (UtilisateurEditDto is null) return;
        
        UtilisateurSendMailPopupContent = new PopupContent<UtilisateurSendMailDto>
            (
                new UtilisateurSendMailDto()
                {
                    UtilisateurUid = UtilisateurUid,
                    UtilisateurNomComplet = UtilisateurEditDto.ToString(),
                    UtilisateurMail = UtilisateurEditDto.UtilisateurMail,
                },
                "Envoyer un mail à l'utilisateur",
                "col-4",
                true
            );
    }
    
    /// <summary>
    /// Header button shown for a user awaiting validation. It uses the same checks as a normal
    /// save, then validates the declaration instead of saving, and returns to the list only when
    /// both succeed.
    /// </summary>
    protected async Task ValidateDeclarationAsync()
    {
        if (UtilisateurEditDto is null) return;
        
        if (!await CheckAsync())
        {
            return;
        }
        
        if (!await SaveValidateDeclarationAsync())
        {
            return;
        }

        NavigationManager.NavigateTo("configuration/utilisateur/list/");
    }

    /// <summary>
    /// Only opens the refusal popup for the current uid. Navigation back to the list happens in the
    /// popup's OnAfterSubmit, which calls AfterSubmitUtilisateurRefus.
    /// </summary>
    protected void DeclineDeclaration()
    {
        UtilisateurRefusPopupContent = new PopupContent<UtilisateurRefusDto>(
            new UtilisateurRefusDto()
            {
                UtilisateurUid = UtilisateurUid
            },
            "Refuser la déclaration d'utilisateur",
            "col-4",
            true
        );
    }
    
    protected void AfterSubmitUtilisateurRefus()
    {
        NavigationManager.NavigateTo("configuration/utilisateur/list/");
    }
    
    /// <summary>
    /// Prepares the access-request popup. The server builds the add DTO for this application and
    /// user; the status passed by the caller and ApplicationForceIs set to true are then written
    /// over it before the popup opens.
    /// </summary>
    protected async Task UtilisateurApplicationAddAsync(Guid applicationUid, string applicationNom, StatutUtilisateurApplicationEnum StatutUtilisateurApplicationId)
    {
        GenericContentResult<UtilisateurApplicationAddDto> getAddDtoResult = await UtilisateurApplicationService.GetAddDtoAsync(applicationUid, UtilisateurUid);
        
        if (!getAddDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(getAddDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }
        
        UtilisateurApplicationAddDto utilisateurApplicationAddDto = getAddDtoResult.Content;
        utilisateurApplicationAddDto.StatutUtilisateurApplicationId = StatutUtilisateurApplicationId;
        utilisateurApplicationAddDto.ApplicationForceIs = true;
        
        UtilisateurApplicationAddPopupContent = new PopupContent<UtilisateurApplicationAddDto>(
            utilisateurApplicationAddDto,
            "Demande d'accès",
            "col-4",
            true
        );
    }

    /// <summary>
    /// Opens a popup with the details of an existing request, fetched by request uid. This popup
    /// has no after-submit handler, so closing it does not reload the page.
    /// </summary>
    protected async Task UtilisateurApplicationEditAsync(Guid utilisateurApplicationUid)
    {
        GenericContentResult<UtilisateurApplicationEditDto> getEditDtoResult = await UtilisateurApplicationService.GetEditDtoAsync(utilisateurApplicationUid);
        
        if (!getEditDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(getEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        UtilisateurApplicationEditPopupContent = new PopupContent<UtilisateurApplicationEditDto>(
            getEditDtoResult.Content,
            "Informations de la demande",
            "col-4",
            true
        );
    }

    protected async Task AfterSubmitUtilisateurApplicationAddAsync()
    {
        await ShowAsync();
    }

    /// <summary>
    /// Validates a request directly, without a popup, then reloads so that the row moves to its new
    /// status and button set.
    /// </summary>
    protected async Task UtilisateurApplicationDemandeValideAsync(Guid utilisateurApplicationUid)
    {
        GenericResult validateResult = await UtilisateurApplicationService.ValidateAsync(utilisateurApplicationUid);
        
        if(!validateResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(validateResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }
        
        await ShowAsync();
    }

    /// <summary>
    /// Activation when no request exists yet: the activate DTO is built from the application,
    /// environment and user, with no request uid.
    /// </summary>
    protected async Task UtilisateurApplicationCreateActivateAsync(Guid applicationUid, EnvironnementApplicationEnum environnementApplicationId)
    {
        GenericContentResult<UtilisateurApplicationActivateDto> getEditDtoResult = await UtilisateurApplicationService.GetUtilisateurApplicationActivateDtoAsync(null, applicationUid, environnementApplicationId, UtilisateurUid);
        
        if (!getEditDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(getEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }
        UtilisateurApplicationActivatePopupContent = new PopupContent<UtilisateurApplicationActivateDto>(
            getEditDtoResult.Content,
            "Activer l'application",
            "col-6",
            true
        );
    }

    /// <summary>
    /// Activation of an existing request: only the request uid is given and the other three
    /// arguments are null.
    /// </summary>
    protected async Task UtilisateurApplicationActivateApplicationAsync(Guid utilisateurApplicationUid)
    {
        GenericContentResult<UtilisateurApplicationActivateDto> getEditDtoResult = await UtilisateurApplicationService.GetUtilisateurApplicationActivateDtoAsync(utilisateurApplicationUid, null, null, null);
        
        if (!getEditDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(getEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }
        UtilisateurApplicationActivatePopupContent = new PopupContent<UtilisateurApplicationActivateDto>(
            getEditDtoResult.Content,
            "Activer l'application",
            "col-6",
            true
        );
    }

    protected async Task AfterSubmitUtilisateurApplicationActivateAsync()
    {
        await ShowAsync();
    }
    
    protected async Task UtilisateurApplicationRefusAsync(Guid utilisateurApplicationUid)
    {
        GenericContentResult<UtilisateurApplicationRefusDto> getRefusDtoResult = await UtilisateurApplicationService.GetRefusDtoAsync(utilisateurApplicationUid);
        
        if (!getRefusDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(getRefusDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        UtilisateurApplicationRefusPopupContent = new PopupContent<UtilisateurApplicationRefusDto>(
            getRefusDtoResult.Content,
            "Refuser l'accès à l'application",
            "col-6",
            true
        );
    }
    
    protected async Task AfterSubmitUtilisateurApplicationRefusAsync()
    {
        await ShowAsync();
    }

    /// <summary>
    /// Asks for confirmation first and leaves everything unchanged when it is declined. On success
    /// the page reloads so the row shows its new status.
    /// </summary>
    protected async Task UtilisateurApplicationDeleteAsync(UtilisateurApplicationViewDto utilisateurApplicationViewDto)
    {
        if (!await JavascriptService.ConfirmAsync("Etes-vous sûr de vouloir annuler l'activation de cette application ?")) return;
        
        GenericResult deleteResult = await UtilisateurApplicationService.CancelActivateAsync(utilisateurApplicationViewDto.UtilisateurApplicationUid!.Value);

        if (!deleteResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(deleteResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }
        
        await ShowAsync();
    }
    #endregion

    /***********************************************/
    /***************** AFFICHAGE *******************/
    /***********************************************/
    #region AFFICHAGE
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfigurationLayout>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)BuildConfigurationLayoutContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the header, the form cards, the application tables and the six popup components.
    /// Sequence numbers are fixed per source position, so each branch keeps its own numbers and
    /// Blazor's diff can match elements between renders.
    /// </summary>
    private void BuildConfigurationLayoutContent(RenderTreeBuilder builder)
    {
        if (PageHeaderContent is not null)
        {
            // The lambda below captures this local copy, so the title text is read from that
            // header object when the title fragment renders.
            PageHeaderContent pageHeaderContent = PageHeaderContent;

            builder.OpenComponent<PageTitle>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(0, pageHeaderContent.PageTitle)));
            builder.CloseComponent();

            builder.OpenComponent<PageHeader>(2);
            builder.AddComponentParameter(3, "Content", pageHeaderContent);
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildPageHeaderButtons);
            builder.CloseComponent();
        }

        // Stops after the header while the session or the DTO is missing, such as during the first
        // render before ShowAsync completes or after a failed load.
        if (CurrentUtilisateurSessionDto is null || UtilisateurEditDto is null) return;

        builder.OpenElement(5, "section");
        builder.AddAttribute(6, "class", "row");

        AddCollapseCard(builder, 7, "Informations personnelles", "col-8", BuildInformationsPersonnelles);
        AddCollapseCard(builder, 8, "Paramètres du compte", "col-4", BuildParametresCompte);

        // A card is added only when its environment has at least one theme. Production and Test
        // differ only in the environment passed to the rows and in the title of the third column.
        if (UtilisateurEditDto.UtilisateurThemeApplicationProdDtos.Count > 0)
        {
            AddCollapseCard(builder, 9,
                "Environnement de " + EnvironnementApplication.ToString(EnvironnementApplicationEnum.Production).ToLower(),
                "col-12",
                BuildUtilisateurThemeApplications(UtilisateurEditDto.UtilisateurThemeApplicationProdDtos, EnvironnementApplicationEnum.Production, "Informations de la demande"));
        }

        if (UtilisateurEditDto.UtilisateurThemeApplicationTestDtos.Count > 0)
        {
            AddCollapseCard(builder, 10,
                "Environnement de " + EnvironnementApplication.ToString(EnvironnementApplicationEnum.Test).ToLower(),
                "col-12",
                BuildUtilisateurThemeApplications(UtilisateurEditDto.UtilisateurThemeApplicationTestDtos, EnvironnementApplicationEnum.Test, "Commentaire de la demande"));
        }

        builder.CloseElement();

        // The popup components are always present once the DTO is loaded. Each one receives its
        // PopupContent property and writes changes back through a callback created with this page
        // as receiver, which also re-renders the page.
        builder.OpenComponent<UtilisateurSendMail>(11);
        builder.AddComponentParameter(12, "PopupContent", UtilisateurSendMailPopupContent);
        builder.AddComponentParameter(13, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<UtilisateurSendMailDto>>(this, value => UtilisateurSendMailPopupContent = value));
        builder.CloseComponent();

        builder.OpenComponent<UtilisateurRefus>(14);
        // The refusal popup's after-submit ignores the submitted DTO and returns to the user list.
        builder.AddComponentParameter(15, "OnAfterSubmit", EventCallback.Factory.Create<UtilisateurRefusDto>(this, () =>
        {
            AfterSubmitUtilisateurRefus();
            StateHasChanged();
        }));
        builder.AddComponentParameter(16, "PopupContent", UtilisateurRefusPopupContent);
        builder.AddComponentParameter(17, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<UtilisateurRefusDto>>(this, value => UtilisateurRefusPopupContent = value));
        builder.CloseComponent();

        builder.OpenComponent<UtilisateurApplicationRefus>(18);
        // After an application refusal is submitted the page reloads the user, so the refused
        // request shows its new status, then asks for a new render.
        builder.AddComponentParameter(19, "OnAfterSubmit", EventCallback.Factory.Create<UtilisateurApplicationRefusDto>(this, async () =>
        {
            await AfterSubmitUtilisateurApplicationRefusAsync();
            StateHasChanged();
        }));
        builder.AddComponentParameter(20, "PopupContent", UtilisateurApplicationRefusPopupContent);
        builder.AddComponentParameter(21, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<UtilisateurApplicationRefusDto>>(this, value => UtilisateurApplicationRefusPopupContent = value));
        builder.CloseComponent();

        builder.OpenComponent<UtilisateurApplicationAdd>(22);
        builder.AddComponentParameter(23, "OnAfterSubmit", EventCallback.Factory.Create<UtilisateurApplicationAddDto>(this, async () =>
        {
            await AfterSubmitUtilisateurApplicationAddAsync();
            StateHasChanged();
        }));
        builder.AddComponentParameter(24, "PopupContent", UtilisateurApplicationAddPopupContent);
        builder.AddComponentParameter(25, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<UtilisateurApplicationAddDto>>(this, value => UtilisateurApplicationAddPopupContent = value));
        builder.CloseComponent();

        builder.OpenComponent<UtilisateurApplicationEdit>(26);
        builder.AddComponentParameter(27, "PopupContent", UtilisateurApplicationEditPopupContent);
        builder.AddComponentParameter(28, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<UtilisateurApplicationEditDto>>(this, value => UtilisateurApplicationEditPopupContent = value));
        builder.CloseComponent();

        builder.OpenComponent<UtilisateurApplicationActivate>(29);
        builder.AddComponentParameter(30, "OnAfterSubmit", EventCallback.Factory.Create<UtilisateurApplicationActivateDto>(this, async () =>
        {
            await AfterSubmitUtilisateurApplicationActivateAsync();
            StateHasChanged();
        }));
        builder.AddComponentParameter(31, "PopupContent", UtilisateurApplicationActivatePopupContent);
        builder.AddComponentParameter(32, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<UtilisateurApplicationActivateDto>>(this, value => UtilisateurApplicationActivatePopupContent = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// Header buttons appear only for an administrator. Managers get the empty row, so a manager
    /// cannot save or validate from this header. The two branches use different region sequences so
    /// their content is not confused on re-render.
    /// </summary>
    private void BuildPageHeaderButtons(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row justify-right");

        if (CurrentUtilisateurSessionDto is not null && CurrentUtilisateurSessionDto.IsAdministrateur())
        {
            if (StatutUtilisateurAValiderIs)
            {
                // Example: a user in AValider shows three buttons, namely mail, validate
                // declaration and refuse declaration. Any other status shows mail and "Valider".
                AddButtons(builder, 4, "a",
                    ("btn bg-white ico-letter-black mb-0", OnClick(SendMail), "Envoyer un mail à l'utilisateur"),
                    ("btn bg-green-dark ico-tick-white mb-0", OnClick(ValidateDeclarationAsync), "Valider la déclaration"),
                    ("btn bg-red ico-cross-white mb-0", OnClick(DeclineDeclaration), "Refuser la déclaration"));
            }
            else
            {
                AddButtons(builder, 5, "a",
                    ("btn bg-white ico-letter-black mb-0", OnClick(SendMail), "Envoyer un mail à l'utilisateur"),
                    ("btn bg-orange-light ico-tick-white mr-0 mb-0", OnClick(ValidateAsync), "Valider"));
            }
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Only rendered by the card added after the null check in BuildConfigurationLayoutContent,
    /// which is why the DTO can be read with the null-forgiving operator. Each helper call gets its
    /// own region, so its inner sequence numbers can restart at 0.
    /// </summary>
    private void BuildInformationsPersonnelles(RenderTreeBuilder builder)
    {
        UtilisateurEditDto utilisateurEditDto = UtilisateurEditDto!;
        // Computed once per render and used to disable the Agence and PF dropdowns while no valid
        // société is chosen.
        bool societeIsEmpty = utilisateurEditDto.Societe is null || !utilisateurEditDto.Societe.IsValidAndNotEmptyGuid();

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row margin-none");

        // Each field passes its current DTO value in, a setter that writes the edited value back
        // into the DTO, and a capture that stores the component for the validation rules.
        AddInputString(builder, 2, "Matricule", false, 20, null, "col-12 pr-0", utilisateurEditDto.UtilisateurMatriculeCode,
            value => UtilisateurEditDto!.UtilisateurMatriculeCode = value, component => UtilisateurMatriculeCodeInputString = component);
        AddInputString(builder, 3, "Nom", true, 100, InputTextFormatEnum.UpperCase, "col-6", utilisateurEditDto.UtilisateurNom,
            value => UtilisateurEditDto!.UtilisateurNom = value, component => UtilisateurNomInputString = component);
        AddInputString(builder, 4, "Prénom", true, 100, InputTextFormatEnum.Capitalize, "col-6 pr-0", utilisateurEditDto.UtilisateurPrenom,
            value => UtilisateurEditDto!.UtilisateurPrenom = value, component => UtilisateurPrenomInputString = component);
        AddInputString(builder, 5, "Fonction", false, 100, null, "col-6", utilisateurEditDto.UtilisateurFonction,
            value => UtilisateurEditDto!.UtilisateurFonction = value, component => UtilisateurFonctionInputString = component);
        AddInputString(builder, 6, "E-mail", true, 100, InputTextFormatEnum.LoweCase, "col-6 pr-0", utilisateurEditDto.UtilisateurMail,
            value => UtilisateurEditDto!.UtilisateurMail = value, component => UtilisateurEmailInputString = component);

        // A société change must write the value first, because SocieteOnSelectedItemChanged reads
        // UtilisateurEditDto.Societe to build the new agence URI.
        AddDropDownList(builder, 7, "Société", "col-6", null, "Societe/GetListOfGenericString", utilisateurEditDto.Societe,
            value =>
            {
                UtilisateurEditDto!.Societe = value;
                SocieteOnSelectedItemChanged();
            },
            component => SocieteDropDownList = component);
        // Uses the current SocieteAgenceApiRequestUri instead of a fixed URI. After a société
        // change this render gives the dropdown the filtered query.
        AddDropDownList(builder, 8, "Agence", "col-6 pr-0", societeIsEmpty, SocieteAgenceApiRequestUri, utilisateurEditDto.SocieteAgence,
            value => UtilisateurEditDto!.SocieteAgence = value, component => SocieteAgenceDropDownList = component);
        AddDropDownList(builder, 9, "PF", "col-6", societeIsEmpty, "PfUtilisateur/GetListOfGenericString", utilisateurEditDto.PfUtilisateur,
            value => UtilisateurEditDto!.PfUtilisateur = value, component => PfUtilisateurDropDownList = component);
        AddDropDownList(builder, 10, "Département", "col-6 pr-0", null, "Departement/GetListOfGenericString", utilisateurEditDto.Departement,
            value => UtilisateurEditDto!.Departement = value, component => DepartementDropDownList = component);

        AddInputString(builder, 11, "Téléphone", false, 20, InputTextFormatEnum.PhoneNumber, "col-6", utilisateurEditDto.UtilisateurTel,
            value => UtilisateurEditDto!.UtilisateurTel = value, component => UtilisateurTelInputString = component);

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-6 pr-0");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "row margin-none");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "form-group pr-10");
        builder.AddMarkupContent(18, "<label class=\"mb-10\">Date d'entrée</label>");
        // The start date is built inline because it binds a DateTime value and needs its own label
        // markup outside the form group.
        builder.OpenComponent<InputDatePicker>(19);
        builder.AddComponentParameter(20, "LabelText", "Date d'entrée");
        builder.AddComponentParameter(21, "IsRequired", true);
        builder.AddComponentParameter(22, "IsInFormGroup", false);
        builder.AddComponentParameter(23, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(24, "Value", utilisateurEditDto.UtilisateurDebutDate);
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => UtilisateurEditDto!.UtilisateurDebutDate = value));
        builder.AddComponentReferenceCapture(26, component => UtilisateurDebutDateInputDatePicker = (InputDatePicker)component);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "form-group checkbox-above-inputdatepicker");
        builder.OpenElement(29, "label");
        builder.AddAttribute(30, "class", "pt-0 mb-0");
        builder.OpenComponent<CheckBox>(31);
        builder.AddComponentParameter(32, "Text", "Date de sortie");
        builder.AddComponentParameter(33, "IsInFormGroup", false);
        builder.AddComponentParameter(34, "HorizontalAlignment", HorizontalAlignmentEnum.Left);
        builder.AddComponentParameter(35, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(36, "Checked", utilisateurEditDto.UtilisateurFinIs);
        // Ticking or unticking stores the flag, then resets the end date to today through
        // ResetUtilisateurFinDate.
        builder.AddComponentParameter(37, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            UtilisateurEditDto!.UtilisateurFinIs = value;
            ResetUtilisateurFinDate();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // An editable form shows a picker whose lower limit is the start date. A read-only form
        // shows plain text, which is the formatted end date when the flag is set and empty
        // otherwise. In read-only mode no end-date picker reference is captured.
        if (!IsReadOnly)
        {
            builder.OpenComponent<InputDatePicker>(38);
            builder.AddComponentParameter(39, "LabelText", "Date de sortie");
            builder.AddComponentParameter(40, "IsInFormGroup", false);
            builder.AddComponentParameter(41, "IsDisabled", BooleanExtension.Reverse(utilisateurEditDto.UtilisateurFinIs));
            builder.AddComponentParameter(42, "MinValue", (DateTime?)utilisateurEditDto.UtilisateurDebutDate);
            builder.AddComponentParameter(43, "IsReadOnly", IsReadOnly);
            builder.AddComponentParameter(44, "Value", utilisateurEditDto.UtilisateurFinDate);
            builder.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => UtilisateurEditDto!.UtilisateurFinDate = value));
            builder.AddComponentReferenceCapture(46, component => UtilisateurFinDateInputDatePicker = (InputDatePicker)component);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "inputdatepicker readonly");
            builder.AddContent(49, utilisateurEditDto.UtilisateurFinIs ? DateExtension.FormatDate(utilisateurEditDto.UtilisateurFinDate) : "");
            builder.CloseElement();
        }

        // These four closes end, in order, the checkbox form group, the inner row, the col-6
        // wrapper and the outer row opened at the top of this method.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(50, "<div class=\"row margin-none\"></div>");
    }

    /// <summary>
    /// Builds the account card: status, refusal reason, profile, manager and comment. Status and
    /// profile are radio lists whose items depend on the session and the status.
    /// </summary>
    private void BuildParametresCompte(RenderTreeBuilder builder)
    {
        UtilisateurEditDto utilisateurEditDto = UtilisateurEditDto!;
        UtilisateurSessionDto currentUtilisateurSessionDto = CurrentUtilisateurSessionDto!;

        builder.OpenComponent<RadioButtonList>(0);
        builder.AddComponentParameter(1, "LabelText", "Statut");
        builder.AddComponentParameter(2, "IsRequired", true);
        // The status is fixed for managers even when the rest of the form is editable. Example: a
        // manager editing a user awaiting validation can change the profile but not the status.
        builder.AddComponentParameter(3, "IsReadOnly", IsReadOnly || currentUtilisateurSessionDto.IsManager());
        // The item list depends on StatutUtilisateurAValiderIs, so a user awaiting validation is
        // offered a different set of statuses than other users.
        builder.AddComponentParameter(4, "Items", StatutUtilisateur.ToListOfGenericStringItem(StatutUtilisateurAValiderIs, true, true, true, false, false, false));
        builder.AddComponentParameter(5, "SelectedItem", utilisateurEditDto.StatutUtilisateur);
        builder.AddComponentParameter(6, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurEditDto!.StatutUtilisateur = value));
        builder.CloseComponent();

        // The refusal reason block appears only when the DTO carries a non-empty reason. It is
        // shown as bold text that cannot be edited.
        if (!string.IsNullOrEmpty(utilisateurEditDto.UtilisateurCommentaireRefus))
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form-group");
            builder.AddMarkupContent(9, "<label>Raison du refus</label>");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "txt-bold txt-multiline");
            builder.AddContent(12, utilisateurEditDto.UtilisateurCommentaireRefus);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenComponent<RadioButtonList>(13);
        builder.AddComponentParameter(14, "LabelText", "Profil");
        builder.AddComponentParameter(15, "IsRequired", true);
        // The profile choices are built from the signed-in session, so the list can differ between
        // an administrator and a manager.
        builder.AddComponentParameter(16, "Items", ProfilUtilisateur.ToListOfGenericStringItem(currentUtilisateurSessionDto, false, false, false));
        builder.AddComponentParameter(17, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(18, "SelectedItem", utilisateurEditDto.ProfilUtilisateur);
        // Writes the profile before calling ProfilUtilisateurOnSelectedItemChanged, which reads it
        // to decide whether to disable and reset the manager.
        builder.AddComponentParameter(19, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
        {
            UtilisateurEditDto!.ProfilUtilisateur = value;
            ProfilUtilisateurOnSelectedItemChanged();
        }));
        builder.CloseComponent();

        builder.OpenComponent<AutoComplete>(20);
        builder.AddComponentParameter(21, "LabelText", "Manager associé");
        // Both flags come from UtilisateurUtilisateurManagerIsDisabled, so the required star and
        // the disabled state always agree with the profile.
        builder.AddComponentParameter(22, "IsRequired", !UtilisateurUtilisateurManagerIsDisabled);
        builder.AddComponentParameter(23, "IsDisabled", UtilisateurUtilisateurManagerIsDisabled);
        builder.AddComponentParameter(24, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(25, "AllowAll", true);
        builder.AddComponentParameter(26, "Gender", GenderEnum.Male);
        builder.AddComponentParameter(27, "AllDefaultItem", true);
        // The search URI carries the edited user's uid in the utilisateurToIgnoreUid query
        // parameter.
        builder.AddComponentParameter(28, "ApiRequestUri", "Utilisateur/SearchAdministrateurOrManager?utilisateurToIgnoreUid=" + utilisateurEditDto.UtilisateurUid.ToString());
        builder.AddComponentParameter(29, "SelectedItem", utilisateurEditDto.UtilisateurUtilisateurManager);
        builder.AddComponentParameter(30, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurEditDto!.UtilisateurUtilisateurManager = value));
        builder.AddComponentReferenceCapture(31, component => UtilisateurUtilisateurManagerAutoComplete = (AutoComplete)component);
        builder.CloseComponent();

        builder.OpenComponent<InputMultiline>(32);
        builder.AddComponentParameter(33, "LabelText", "Commentaire");
        // Recomputed on every render, so choosing the Refuse status marks the comment as required
        // at once, matching the rule added in CheckUtilisateurAsync.
        builder.AddComponentParameter(34, "IsRequired", utilisateurEditDto.StatutUtilisateur.Id.ToByte() == (byte)StatutUtilisateurEnum.Refuse);
        builder.AddComponentParameter(35, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(36, "Value", utilisateurEditDto.UtilisateurCommentaire);
        builder.AddComponentParameter(37, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurEditDto!.UtilisateurCommentaire = value));
        builder.AddComponentReferenceCapture(38, component => UtilisateurCommentaireInputMultiline = (InputMultiline)component);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment that runs only when its card renders. It builds one table per theme, with
    /// the theme name as the first header cell and demandeColumnTitle as the third.
    /// </summary>
    private RenderFragment BuildUtilisateurThemeApplications(IEnumerable<UtilisateurThemeApplicationViewDto> utilisateurThemeApplicationViewDtos, EnvironnementApplicationEnum environnementApplicationId, string demandeColumnTitle) => builder =>
    {
        foreach (UtilisateurThemeApplicationViewDto utilisateurThemeApplicationViewDto in utilisateurThemeApplicationViewDtos)
        {
            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "utilisateur-application table-listing no-hover");
            builder.OpenElement(2, "thead");
            builder.OpenElement(3, "tr");
            builder.OpenElement(4, "th");
            builder.AddAttribute(5, "style", "width: 20%;");
            builder.AddAttribute(6, "class", "txt-left");
            builder.AddContent(7, utilisateurThemeApplicationViewDto.ThemeApplicationNom);
            builder.CloseElement();
            builder.AddMarkupContent(8, "<th style=\"width: 15%;\" class=\"txt-left\">Statut</th>");
            builder.AddMarkupContent(9, $"<th style=\"width: 40%;\" class=\"txt-left\">{demandeColumnTitle}</th>");
            builder.AddMarkupContent(10, "<th style=\"width: 25%;\" class=\"txt-left\">Accès application</th>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(11, "tbody");
            foreach (UtilisateurApplicationViewDto utilisateurApplicationViewDto in utilisateurThemeApplicationViewDto.UtilisateurApplicationViewDtos)
            {
                // Each row sits in its own region so that the sequence numbers inside
                // BuildUtilisateurApplicationRow do not collide with those of the table, and
                // repeated rows in the loop share one stable sequence.
                builder.OpenRegion(12);
                BuildUtilisateurApplicationRow(builder, utilisateurApplicationViewDto, environnementApplicationId);
                builder.CloseRegion();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    };

    /// <summary>
    /// Builds one application row, or nothing. The row is skipped without a session, for a role
    /// that is neither manager nor administrator, and for any request status other than none,
    /// Annule, EnAttenteValidationManager, EnAttenteActivation, Realise or Refuse.
    /// </summary>
    private void BuildUtilisateurApplicationRow(RenderTreeBuilder builder, UtilisateurApplicationViewDto utilisateurApplicationViewDto, EnvironnementApplicationEnum environnementApplicationId)
    {
        if (CurrentUtilisateurSessionDto is null) return;

        bool isManager = CurrentUtilisateurSessionDto.IsManager();
        if (!isManager && !CurrentUtilisateurSessionDto.IsAdministrateur()) return;

        StatutUtilisateurApplicationEnum? statutUtilisateurApplicationId = utilisateurApplicationViewDto.StatutUtilisateurApplicationId;
        // A missing status and an Annule status are both treated as "no request": the status and
        // request cells stay empty and the buttons offer a new request or an activation.
        bool sansDemande = !statutUtilisateurApplicationId.HasValue || statutUtilisateurApplicationId.Value == StatutUtilisateurApplicationEnum.Annule;

        if (!sansDemande && statutUtilisateurApplicationId!.Value is not (StatutUtilisateurApplicationEnum.EnAttenteValidationManager
                or StatutUtilisateurApplicationEnum.EnAttenteActivation
                or StatutUtilisateurApplicationEnum.Realise
                or StatutUtilisateurApplicationEnum.Refuse))
            return;

        builder.OpenElement(0, "tr");
        builder.OpenElement(1, "td");
        builder.AddContent(2, utilisateurApplicationViewDto.ApplicationNom);
        builder.CloseElement();

        if (sansDemande)
        {
            builder.AddMarkupContent(3, "<td></td><td class=\"txt-left\"></td>");
        }
        else
        {
            StatutUtilisateurApplicationEnum statut = statutUtilisateurApplicationId!.Value;

            builder.OpenElement(4, "td");
            // The CSS class carries the status's byte value. Example: a status whose byte value is
            // 3 gives "etat-3".
            builder.AddAttribute(5, "class", "txt-bold puce-etat etat-" + ((byte)statut).ToString());
            builder.AddContent(6, StatutUtilisateurApplication.ToString(statut));
            builder.CloseElement();

            builder.OpenElement(7, "td");
            builder.AddAttribute(8, "class", "txt-left p-5");
            // The info link appears only when the row has a request uid. The lambda reads the uid
            // when clicked, from the DTO captured for this row.
            if (utilisateurApplicationViewDto.UtilisateurApplicationUid.HasValue)
            {
                builder.OpenElement(9, "a");
                builder.AddAttribute(10, "onclick", OnClick(() => UtilisateurApplicationEditAsync(utilisateurApplicationViewDto.UtilisateurApplicationUid.Value)));
                builder.AddAttribute(11, "class", "ico-utilisateur-application-info");
                builder.AddContent(12, "Informations de la demande");
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // A manager has no button once the request is validated or active (an administrator
        // keeps his); the parentheses keep the "or" pattern inside the manager test. The hidden
        // div keeps the column width the same as rows that show buttons.
        if (isManager && statutUtilisateurApplicationId is (StatutUtilisateurApplicationEnum.EnAttenteActivation or StatutUtilisateurApplicationEnum.Realise))
        {
            builder.AddMarkupContent(13, "<td class=\"txt-left\"><div class=\"btn btn-utilisateur-application bg-orange-light\" style=\"visibility:hidden\"></div></td>");
        }
        else
        {
            builder.OpenElement(14, "td");
            builder.AddAttribute(15, "class", "txt-left");
            AddButtons(builder, 16, "div", GetUtilisateurApplicationButtons(utilisateurApplicationViewDto, isManager, sansDemande, environnementApplicationId));
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Chooses the buttons of a row. For a manager: no request or Refuse gives only "Demander un
    /// accès", any other status reaching here gives validate and refuse. For an administrator: no
    /// request gives a direct activation; EnAttenteValidationManager gives validate, activate and
    /// refuse; EnAttenteActivation gives activate and "Refuser l'activation"; Realise gives
    /// "Annuler l'activation"; any other status gives request and activate.
    /// </summary>
    private (string CssClass, EventCallback<MouseEventArgs> Callback, string Text)[] GetUtilisateurApplicationButtons(UtilisateurApplicationViewDto utilisateurApplicationViewDto, bool isManager, bool sansDemande, EnvironnementApplicationEnum environnementApplicationId)
    {
        // The trailing space lets each button append its icon and margin classes to the shared
        // classes.
        const string ButtonCssClass = "btn btn-utilisateur-application bg-orange-light ";

        // Every new request is created with the EnAttenteActivation status, passed on to
        // UtilisateurApplicationAddAsync.
        var demanderAcces = (ButtonCssClass + "ico-add-white",
            OnClick(() => UtilisateurApplicationAddAsync(utilisateurApplicationViewDto.ApplicationUid, utilisateurApplicationViewDto.ApplicationNom, StatutUtilisateurApplicationEnum.EnAttenteActivation)),
            "Demander un accès");
        var validerDemande = (ButtonCssClass + "ico-tick-white mr-0",
            OnClick(() => UtilisateurApplicationDemandeValideAsync(utilisateurApplicationViewDto.UtilisateurApplicationUid!.Value)),
            "Valider la demande");
        var activerApplication = (ButtonCssClass + "ico-tick-white mr-0",
            OnClick(() => UtilisateurApplicationActivateApplicationAsync(utilisateurApplicationViewDto.UtilisateurApplicationUid!.Value)),
            "Activer l'application");
        var refuserDemande = (ButtonCssClass + "ico-cross-white",
            OnClick(() => UtilisateurApplicationRefusAsync(utilisateurApplicationViewDto.UtilisateurApplicationUid!.Value)),
            "Refuser la demande");

        if (isManager)
        {
            if (sansDemande || utilisateurApplicationViewDto.StatutUtilisateurApplicationId == StatutUtilisateurApplicationEnum.Refuse)
                return new[] { demanderAcces };

            return new[] { validerDemande, refuserDemande };
        }

        // With no request yet there is no request uid, so the administrator's activation uses the
        // application uid and environment instead.
        if (sansDemande)
        {
            return new[]
            {
                (ButtonCssClass + "ico-tick-white",
                    OnClick(() => UtilisateurApplicationCreateActivateAsync(utilisateurApplicationViewDto.ApplicationUid, environnementApplicationId)),
                    "Activer l'application")
            };
        }

        return utilisateurApplicationViewDto.StatutUtilisateurApplicationId switch
        {
            StatutUtilisateurApplicationEnum.EnAttenteValidationManager => new[] { validerDemande, activerApplication, refuserDemande },
            StatutUtilisateurApplicationEnum.EnAttenteActivation => new[]
            {
                activerApplication,
                (ButtonCssClass + "ico-cross-white",
                    OnClick(() => UtilisateurApplicationRefusAsync(utilisateurApplicationViewDto.UtilisateurApplicationUid!.Value)),
                    "Refuser l'activation")
            },
            StatutUtilisateurApplicationEnum.Realise => new[]
            {
                (ButtonCssClass + "ico-cross-white mr-0",
                    OnClick(() => UtilisateurApplicationDeleteAsync(utilisateurApplicationViewDto)),
                    "Annuler l'activation")
            },
            _ => new[] { demanderAcces, activerApplication }
        };
    }

    /// <summary>
    /// Adds an InputString in its own region. IsRequired and TextFormat are set only when
    /// requested, so the component keeps its own defaults otherwise. The setter is wrapped in an
    /// EventCallback on this page, so every edit re-renders the page.
    /// </summary>
    private void AddInputString(RenderTreeBuilder builder, int sequence, string labelText, bool isRequired, int maxLength, InputTextFormatEnum? textFormat, string formGroupCssClass, string? value, Action<string> valueChanged, Action<InputString> referenceCapture)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputString>(0);
        builder.AddComponentParameter(1, "LabelText", labelText);
        if (isRequired) builder.AddComponentParameter(2, "IsRequired", true);
        builder.AddComponentParameter(3, "MaxLength", (int?)maxLength);
        if (textFormat.HasValue) builder.AddComponentParameter(4, "TextFormat", textFormat.Value);
        builder.AddComponentParameter(5, "FormGroupCssClass", formGroupCssClass);
        builder.AddComponentParameter(6, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(7, "Value", value);
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
        builder.AddComponentReferenceCapture(9, component => referenceCapture((InputString)component));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Adds a required DropDownList in its own region. IsDisabled is passed only when a value is
    /// given, so Société and Département, which pass null, never override the component's default.
    /// </summary>
    private void AddDropDownList(RenderTreeBuilder builder, int sequence, string labelText, string formGroupCssClass, bool? isDisabled, string apiRequestUri, GenericStringItem? selectedItem, Action<GenericStringItem> selectedItemChanged, Action<DropDownList> referenceCapture)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<DropDownList>(0);
        builder.AddComponentParameter(1, "LabelText", labelText);
        builder.AddComponentParameter(2, "IsRequired", true);
        builder.AddComponentParameter(3, "FormGroupCssClass", formGroupCssClass);
        builder.AddComponentParameter(4, "IsReadOnly", IsReadOnly);
        if (isDisabled.HasValue) builder.AddComponentParameter(5, "IsDisabled", isDisabled.Value);
        builder.AddComponentParameter(6, "ApiRequestUri", apiRequestUri);
        builder.AddComponentParameter(7, "SelectedItem", selectedItem);
        builder.AddComponentParameter(8, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, selectedItemChanged));
        builder.AddComponentReferenceCapture(9, component => referenceCapture((DropDownList)component));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a card in a region so that the callers' sequence numbers remain distinct while the
    /// card's own parameters reuse 0 to 3.
    /// </summary>
    private static void AddCollapseCard(RenderTreeBuilder builder, int sequence, string title, string cssClass, RenderFragment childContent)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<CollapseCard>(0);
        builder.AddComponentParameter(1, "Title", title);
        builder.AddComponentParameter(2, "CssClass", cssClass);
        builder.AddComponentParameter(3, "ChildContent", childContent);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders the buttons in order, with a single space between neighbours. Example: three buttons
    /// give element, space, element, space, element. Fixed sequences inside the loop are valid
    /// because the whole list lives in one region.
    /// </summary>
    private static void AddButtons(RenderTreeBuilder builder, int sequence, string elementName, params (string CssClass, EventCallback<MouseEventArgs> Callback, string Text)[] buttons)
    {
        builder.OpenRegion(sequence);
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i > 0) builder.AddMarkupContent(0, " ");
            builder.OpenElement(1, elementName);
            builder.AddAttribute(2, "class", buttons[i].CssClass);
            builder.AddAttribute(3, "onclick", buttons[i].Callback);
            builder.AddContent(4, buttons[i].Text);
            builder.CloseElement();
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// Two overloads turn a synchronous or an asynchronous handler into a click callback bound to
    /// this page, so Blazor re-renders the page after the handler, once any returned task has
    /// completed.
    /// </summary>
    private EventCallback<MouseEventArgs> OnClick(Action callback) => EventCallback.Factory.Create<MouseEventArgs>(this, callback);

    private EventCallback<MouseEventArgs> OnClick(Func<Task> callback) => EventCallback.Factory.Create<MouseEventArgs>(this, callback);
    #endregion
}
