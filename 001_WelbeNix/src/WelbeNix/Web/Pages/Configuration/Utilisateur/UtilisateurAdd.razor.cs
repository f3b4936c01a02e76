/*
 * Renders an administration page for declaring a new user, and drives its load, validation and
 * save. On initialisation it makes sure a session exists. When none was cascaded it auto-signs in
 * and passes the new session up through a cascading callback; it then sends any session for which
 * IsAdministrateurOrManager is false to logout. Next it loads a blank add DTO from the user
 * service and applies the profile and société rules to it. The render methods build every input by
 * hand with RenderTreeBuilder, bind each value back into that DTO and capture component
 * references, some in fixed properties and some in Guid-keyed dictionaries per application or
 * question. The Valider button runs staged checks over those captured components, then the
 * service-side check, then the save, and returns to the user list only when all succeed.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging.Abstractions;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Common.Enums.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.CheckBoxList;
using WelbeNix.Web.Components.Shared.CollapseCard;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Utilisateur;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Web;

namespace WelbeNix.Web.Pages.Configuration.Utilisateur;

#region Class

/// <summary>
/// Page reachable at this path; its whole output is produced by BuildRenderTree in this class.
/// </summary>
[Route("/configuration/utilisateur/add/")]
public class UtilisateurAdd : ComponentBase
{
    #region Protected - Methods

    /// <summary>
    /// Runs the gate steps in order: obtain a session, authorise it, then set the header and load
    /// data. Each failing step navigates to logout and returns before PageHeaderContent is set, so
    /// a rejected visitor gets neither header nor form.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        #region CurrentUtilisateurSessionDto

        if (CurrentUtilisateurSessionDto == null)
        {
            // No session was cascaded from the parent, so one is requested from the authentication
            // service; the result may still be null.
            CurrentUtilisateurSessionDto = await this.AuthenticationService.AutoSigningAsync();

            if (CurrentUtilisateurSessionDto != null)
            {
                // Passes the session obtained here up through the cascaded callback, so the
                // component that supplies the cascading session can hold it.
                await this.OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                // Without a session the page cannot go on; forceLoad false keeps the navigation
                // inside the running app instead of reloading the browser page.
                this.NavigationManager.NavigateTo("authentication/logout/", forceLoad: false);

                return;
            }
        }
        #endregion CurrentUtilisateurSessionDto

        #region Authorize

        // The session is non-null here, either cascaded or auto-signed; one that
        // IsAdministrateurOrManager rejects is sent to logout just like a missing one.
        if (!CurrentUtilisateurSessionDto.IsAdministrateurOrManager())
        {
            this.NavigationManager.NavigateTo("authentication/logout/", forceLoad: false);

            return;
        }
        #endregion Authorize

        #region PageHeaderContent

        // Header data is set only after both checks pass, and BuildLayoutContent renders the title
        // and header only when this is non-null. The back link and the second breadcrumb both
        // point at the user list, the same page ValidateAsync returns to.
        PageHeaderContent = new()
        {
            PageTitle = "Déclarer un utilisateur",
            BackUrl = "configuration/utilisateur/list/",
            BreadCrumbs = new()
            {
                new PageHeaderBreadCrumb("Accueil", "home/"),
                new PageHeaderBreadCrumb("Utilisateurs", "configuration/utilisateur/list/")
            }
        };
        #endregion PageHeaderContent

        // Loading happens inside initialisation and after authorisation, so no data is requested
        // for a rejected session.
        await ShowAsync();

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Load step of the page; it only delegates to ShowUtilisateurAsync.
    /// </summary>
    protected async Task ShowAsync()
    {
        #region Chargement des informations de l'utilisateur

        await this.ShowUtilisateurAsync();
        #endregion Chargement des informations de l'utilisateur
    }

    /// <summary>
    /// Click handler of the Valider button. It stays on the page when SubmitAsync returns false,
    /// with messages coming from the validation service or a notification, and goes to the user
    /// list when it returns true.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if(!await this.SubmitAsync())
        {
            return;
        }

        this.NavigationManager.NavigateTo("configuration/utilisateur/list/", forceLoad: false);
    }

    /// <summary>
    /// The check must succeed before the save is attempted, so a form with errors never reaches
    /// SaveAddDtoAsync; the result tells ValidateAsync whether to leave the page.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        #region Check

        if (!await this.CheckAsync())
        {
            return false;
        }
        #endregion Check

        #region Save

        if (!await this.SaveAsync())
        {
            return false;
        }
        #endregion Save

        return true;
    }

    /// <summary>
    /// Aggregates the check steps, here a single user step, and returns false as soon as a step
    /// fails.
    /// </summary>
    private async Task<bool> CheckAsync()
    {
        #region Utilisateur

        if (!await this.CheckUtilisateurAsync())
        {
            return false;
        }
        #endregion Utilisateur

        return true;
    }

    /// <summary>
    /// Aggregates the save steps, here a single user step, and returns false as soon as a step
    /// fails.
    /// </summary>
    private async Task<bool> SaveAsync()
    {
        #region Utilisateur

        if (!await this.SaveUtilisateurAsync())
        {
            return false;
        }
        #endregion Utilisateur

        return true;
    }

    /// <summary>
    /// Called after the Date de sortie checkbox changes, in either direction, and sets the exit
    /// date to today; it does nothing while no DTO is loaded.
    /// </summary>
    protected void ResetUtilisateurFinDate()
    {
        if (UtilisateurAddDto == null)
        {
            return;
        }

        UtilisateurAddDto.UtilisateurFinDate = DateTime.Today;
    }

    /// <summary>
    /// Applies the manager-by-profile rule to the loaded DTO and returns without change when no DTO
    /// is loaded.
    /// </summary>
    protected void ProfilUtilisateurChanged()
    {
        if (UtilisateurAddDto == null)
        {
            return;
        }

        // Switching to Administrateur always drops the manager (as on the edit page). Any other profile keeps a manager
        // already chosen, and only an empty one is filled with the signed-in user, so an explicit
        // choice is never overwritten.
        if (UtilisateurAddDto.ProfilUtilisateur.Id.ToByte() == (byte)ProfilUtilisateurEnum.Administrateur)
        {
            UtilisateurAddDto.UtilisateurUtilisateurManager = null;
        }
        else if(UtilisateurAddDto.ProfilUtilisateur.Id.ToByte() != (byte)ProfilUtilisateurEnum.Administrateur && UtilisateurAddDto.UtilisateurUtilisateurManager == null)
        {
            UtilisateurAddDto.UtilisateurUtilisateurManager = CurrentUtilisateurSessionDto.ToGenericStringItem();
        }
    }

    /// <summary>
    /// Reads the Production and Test checkboxes captured under this application's Guid and sets
    /// ApplicationCollapseIs to false when either is checked, or to true when neither is. For
    /// example, checking Test on an application whose flag is true sets it to false, and unchecking
    /// the last checked box sets it back to true. The lookups use the dictionary indexer, so both
    /// checkboxes must already have been captured for this application, which
    /// BuildApplicationEnvironnements does for each application it renders.
    /// </summary>
    protected void EnvironnementApplicationCheckedIsChanged(UtilisateurApplicationAddDto utilisateurApplicationAddDto)
    {
        if (EnvironnementApplicationProdIsCheckBoxs[utilisateurApplicationAddDto.UtilisateurApplicationUid] != null && EnvironnementApplicationProdIsCheckBoxs[utilisateurApplicationAddDto.UtilisateurApplicationUid].Checked
            || EnvironnementApplicationTestIsCheckBoxs[utilisateurApplicationAddDto.UtilisateurApplicationUid] != null && EnvironnementApplicationTestIsCheckBoxs[utilisateurApplicationAddDto.UtilisateurApplicationUid].Checked)
        {
            if (utilisateurApplicationAddDto.ApplicationCollapseIs)
            {
                utilisateurApplicationAddDto.ApplicationCollapseIs = false;
            }
        }
        else
        {
            utilisateurApplicationAddDto.ApplicationCollapseIs = true;
        }
    }

    /// <summary>
    /// Runs after the Profil radio list changes and once after loading. Worked cases:
    /// Administrateur clears the manager; any other profile with no manager gets
    /// CurrentUtilisateurSessionDto.ToGenericStringItem(); any other profile whose manager is
    /// already set keeps it. The manager rule in CheckUtilisateurAsync and the IsRequired and
    /// IsDisabled flags of the manager AutoComplete test the same profile condition.
    /// </summary>
    protected void ProfilUtilisateurOnSelectedItemChanged()
    {
        if (UtilisateurAddDto == null)
        {
            return;
        }

        // Profiles are compared as bytes, using ToByte on the item Id and a byte cast of the enum
        // value.
        if (UtilisateurAddDto.ProfilUtilisateur.Id.ToByte() == (byte)ProfilUtilisateurEnum.Administrateur)
        {
            UtilisateurAddDto.UtilisateurUtilisateurManager = null;
        }
        else if (UtilisateurAddDto.ProfilUtilisateur.Id.ToByte() != (byte)ProfilUtilisateurEnum.Administrateur && UtilisateurAddDto.UtilisateurUtilisateurManager == null)
        {
            UtilisateurAddDto.UtilisateurUtilisateurManager = CurrentUtilisateurSessionDto.ToGenericStringItem();
        }
    }

    /// <summary>
    /// Keeps the Agence list source in step with the chosen société. With a valid, non-empty Guid
    /// the URI gets a societeUid query built from Societe.Id.ToGuid(); otherwise the unfiltered URI
    /// is used. The same condition disables the Agence dropdown in BuildInformationsPersonnelles.
    /// </summary>
    protected void SocieteOnSelectedItemChanged()
    {
        if (UtilisateurAddDto == null)
        {
            return;
        }

        if (UtilisateurAddDto.Societe != null && UtilisateurAddDto.Societe.IsValidAndNotEmptyGuid())
        {
            this.SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString?societeUid={UtilisateurAddDto.Societe.Id.ToGuid()}";
        }
        else
        {
            this.SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString";
        }
    }
    #endregion Protected - Methods

    #region Private - Methods

    /// <summary>
    /// Fetches a fresh add DTO, then prepares it before the form shows: manager default, Agence URI
    /// and each application's collapse flag.
    /// </summary>
    private async Task ShowUtilisateurAsync()
    {
        var utilisateurAddDtoResult = await this.UtilisateurService.GetAddDtoAsync();

        // On failure the message is shown as a notification and the DTO is set to null.
        // BuildLayoutContent then renders no form, and CheckUtilisateurAsync would report an
        // initialisation error.
        if (!utilisateurAddDtoResult.IsOk)
        {
            await this.JavascriptService.ShowNotificationAsync(utilisateurAddDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

            this.UtilisateurAddDto = null;

            return;
        }

        this.UtilisateurAddDto = utilisateurAddDtoResult.Content;

        // Applies the profile rule to the loaded defaults, so a non-Administrateur default profile
        // starts with the signed-in user as manager.
        ProfilUtilisateurOnSelectedItemChanged();

        // Sets SocieteAgenceApiRequestUri from the loaded société; until this runs it holds the
        // empty string it starts with.
        SocieteOnSelectedItemChanged();

        // Every application starts with ApplicationCollapseIs true;
        // EnvironnementApplicationCheckedIsChanged sets it to false once a Production or Test box
        // is checked.
        foreach (var themeApplication in this.UtilisateurAddDto.UtilisateurThemeApplicationAddDtos)
        {
            foreach(var application in themeApplication.UtilisateurApplicationAddDtos)
            {
                application.ApplicationCollapseIs = true;
            }
        }
    }

    /// <summary>
    /// Validates in three stages, each ending in ValidationService.CheckAsync and returning false
    /// when that fails: required inputs, then dates and application questions, then the
    /// service-side CheckAddDtoAsync. The rules refer to components captured during render, so this
    /// must run after the form has rendered at least once.
    /// </summary>
    private async Task<bool> CheckUtilisateurAsync()
    {
        // The validation service holds its rules between calls, and clearing here keeps rules from
        // an earlier attempt out of this one. Nothing clears the list between the stages below.
        ValidationService.Rules.Clear();

        #region UtilisateurAddDto

        if (UtilisateurAddDto == null)
        {
            // With no DTO there is nothing to validate. A rule added with the outcome false
            // carries the message, and the check result is returned at once.
            this.ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);

            return await ValidationService.CheckAsync();
        }
        #endregion UtilisateurAddDto

        #region Validation

        // Field rules are given the captured components, not DTO values.
        this.ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, this.UtilisateurNomInputString);

        this.ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, this.UtilisateurPrenomInputString);

        this.ValidationService.AddRule(ValidationInputStringRule.TestEnum.Email, this.UtilisateurEmailInputString);

        this.ValidationService.AddRule(ValidationInputDatePickerRule.TestEnum.DatesIs, this.UtilisateurDebutDateInputDatePicker);

        this.ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, this.SocieteDropDownList);

        // Agence is required only once a valid société is chosen; before that its dropdown is
        // disabled and gets no rule.
        if (UtilisateurAddDto.Societe != null && UtilisateurAddDto.Societe.IsValidAndNotEmptyGuid())
        {
            this.ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, this.SocieteAgenceDropDownList);
        }

        this.ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, this.PfUtilisateurDropDownList);

        this.ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, this.DepartementDropDownList);

        // A manager is required for every profile except Administrateur (as on the edit page), matching the IsRequired and
        // IsDisabled flags on the manager AutoComplete.
        if (UtilisateurAddDto.ProfilUtilisateur.Id.ToByte() != (byte)ProfilUtilisateurEnum.Administrateur)
        {
            this.ValidationService.AddRule(ValidationAutoCompleteRule.TestEnum.HasSeletedItemAndNotEmpty, this.UtilisateurUtilisateurManagerAutoComplete);
        }

        // First stage: stopping here means the date comparison and question rules below only run
        // once the basic fields pass.
        if (!await ValidationService.CheckAsync())
        {
            return false;
        }

        // The exit date matters only when the Date de sortie box is checked. Example: with the box
        // checked, an entry on the 10th and an exit on the 1st of the same month add a rule naming
        // both picker labels. With the box unchecked the dates are not compared at all.
        if (UtilisateurAddDto.UtilisateurFinIs && UtilisateurAddDto.UtilisateurFinDate < UtilisateurAddDto.UtilisateurDebutDate)
        {
            this.ValidationService.AddRule($"\"{UtilisateurFinDateInputDatePicker.LabelText}\" est inférieur à \"{UtilisateurDebutDateInputDatePicker.LabelText}\".", false);
        }

        // Only mandatory questions of applications with Production or Test checked get a rule, and
        // these are the applications BuildThemeApplication renders question cards for. Each format
        // branch reads the component captured under the question's Guid. This filter and these
        // branches must stay in step with BuildApplicationQuestions, or the dictionary indexer
        // throws KeyNotFoundException.
        foreach (var themeApplication in this.UtilisateurAddDto.UtilisateurThemeApplicationAddDtos)
        {
            foreach (var application in themeApplication.UtilisateurApplicationAddDtos.FindAll(x => x.EnvironnementApplicationProdIs || x.EnvironnementApplicationTestIs))
            {
                foreach (var question in application.UtilisateurApplicationQuestionEditDtos.FindAll(x => x.UtilisateurApplicationQuestionObligatoireIs))
                {
                    if(question.FormatQuestionId == FormatQuestionEnum.Texte)
                    {
                        this.ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, this.UtilisateurApplicationQuestionTexteReponseValeurInputString[question.UtilisateurApplicationQuestionUid]);
                    }
                    else if(question.FormatQuestionId == FormatQuestionEnum.TexteMultiligne)
                    {
                        this.ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, this.UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[question.UtilisateurApplicationQuestionUid]);
                    }
                    else if (question.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs)
                    {
                        this.ValidationService.AddRule(ValidationRadioButtonListRule.TestEnum.HasSeletedItem, this.UtilisateurApplicationQuestionLvReponseRadioButtonList[question.UtilisateurApplicationQuestionUid]);
                    }
                    else if (question.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple)
                    {
                        this.ValidationService.AddRule(ValidationCheckBoxListRule.TestEnum.HasSeletedItem, this.UtilisateurApplicationQuestionQcmReponseCheckBoxList[question.UtilisateurApplicationQuestionUid]);
                    }
                }
            }
        }
        #endregion Validation

        // Second stage: evaluates the date and question rules together with the rules already in
        // the list.
        if (!await ValidationService.CheckAsync())
        {
            return false;
        }

        // Third stage: the user service checks the DTO itself, and a failure is turned into a rule
        // so its message goes through the same validation service as the field rules.
        var checkResult = await this.UtilisateurService.CheckAddDtoAsync(UtilisateurAddDto);

        if (!checkResult.IsOk)
        {
            this.ValidationService.AddRule(checkResult.Message, checkResult.IsOk);
        }

        // Returns the outcome of the last evaluation, which includes the service result when one
        // was added.
        return await ValidationService.CheckAsync();
    }

    /// <summary>
    /// Saves the DTO through the user service. On failure a notification shows the message and the
    /// page stays as it is.
    /// </summary>
    private async Task<bool> SaveUtilisateurAsync()
    {
        var saveResult = await this.UtilisateurService.SaveAddDtoAsync(UtilisateurAddDto);

        if (!saveResult.IsOk)
        {
            await this.JavascriptService.ShowNotificationAsync(saveResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        // On success the page's DTO is replaced by the content the service returned; ValidateAsync
        // then leaves the page.
        this.UtilisateurAddDto = saveResult.Content;

        return true;
    }
    #endregion Private - Methods

    #region Render

    /// <summary>
    /// Wraps the whole page in ConfigurationLayout and passes BuildLayoutContent as its
    /// ChildContent. The numbers given to the builder are sequence numbers Blazor uses to match
    /// frames between renders; each is a literal tied to one source position and is reused on each
    /// pass of a loop.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfigurationLayout>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildLayoutContent);
        builder.CloseComponent();
    }

    private void BuildLayoutContent(RenderTreeBuilder builder)
    {
        // Title and header exist only once OnInitializedAsync has passed authorisation.
        if (PageHeaderContent != null)
        {
            builder.OpenComponent<PageTitle>(2);
            // PageTitle sets the document title from the header's PageTitle.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(4, PageHeaderContent.PageTitle)));
            builder.CloseComponent();

            builder.OpenComponent<PageHeader>(6);
            builder.AddComponentParameter(7, "Content", PageHeaderContent);
            // The header's child content holds the Valider action.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildPageHeaderActions);
            builder.CloseComponent();
        }

        // The form needs both a session and a loaded DTO; after a load failure only the header is
        // rendered.
        if (CurrentUtilisateurSessionDto != null && UtilisateurAddDto != null)
        {
            builder.OpenElement(17, "section");
            builder.AddAttribute(18, "class", "row");

            // Personal details take eight columns and account settings four, side by side in one
            // row.
            builder.OpenComponent<CollapseCard>(19);
            builder.AddComponentParameter(20, "Title", "Informations personnelles");
            builder.AddComponentParameter(21, "CssClass", "col-8");
            builder.AddAttribute(22, "ChildContent", (RenderFragment)BuildInformationsPersonnelles);
            builder.CloseComponent();

            builder.OpenComponent<CollapseCard>(152);
            builder.AddComponentParameter(153, "Title", "Paramètres du compte");
            builder.AddComponentParameter(154, "CssClass", "col-4");
            builder.AddAttribute(155, "ChildContent", (RenderFragment)BuildParametresCompte);
            builder.CloseComponent();

            builder.CloseElement();

            // One section is rendered per theme application; with none, a fixed message is shown
            // instead.
            if (UtilisateurAddDto.UtilisateurThemeApplicationAddDtos.Count > 0)
            {
                foreach (var themeApplication in UtilisateurAddDto.UtilisateurThemeApplicationAddDtos)
                {
                    BuildThemeApplication(builder, themeApplication);
                }
            }
            else
            {
                builder.AddMarkupContent(261, "<section class=\"row\"><div class=\"message pl-0\">Aucune donnée à afficher.</div></section>");
            }
        }
    }

    private void BuildPageHeaderActions(RenderTreeBuilder builder)
    {
        // The action sits in a right-aligned row, and the button appears only while a session
        // exists.
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "col");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "row justify-right");

        if (CurrentUtilisateurSessionDto != null)
        {
            builder.OpenElement(13, "a");
            builder.AddAttribute(14, "class", "btn bg-orange-light ico-tick-white mr-0");
            // Created with this page as receiver, so the page re-renders when ValidateAsync
            // completes.
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            builder.AddContent(16, "Valider");
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Binds each personal field to the DTO by hand: Value reads the DTO, ValueChanged writes back
    /// to it, and the reference capture stores the component. Fields that get no rule in
    /// CheckUtilisateurAsync, such as Matricule, Fonction and Téléphone, are captured as well.
    /// </summary>
    private void BuildInformationsPersonnelles(RenderTreeBuilder builder)
    {
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "row margin-none");

        #region Matricule

        builder.OpenComponent<InputString>(25);
        builder.AddComponentParameter(26, "LabelText", "Matricule");
        builder.AddComponentParameter(27, "MaxLength", (int?)20);
        builder.AddComponentParameter(28, "FormGroupCssClass", "col-12");
        builder.AddComponentParameter(29, "Value", UtilisateurAddDto.UtilisateurMatriculeCode);
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurAddDto.UtilisateurMatriculeCode = value));
        builder.AddComponentReferenceCapture(31, value => UtilisateurMatriculeCodeInputString = (InputString)value);
        builder.CloseComponent();
        #endregion Matricule

        #region Nom

        builder.OpenComponent<InputString>(33);
        builder.AddComponentParameter(34, "LabelText", "Nom");
        builder.AddComponentParameter(35, "IsRequired", true);
        builder.AddComponentParameter(36, "MaxLength", (int?)100);
        builder.AddComponentParameter(37, "TextFormat", InputTextFormatEnum.UpperCase);
        builder.AddComponentParameter(38, "FormGroupCssClass", "col-6");
        builder.AddComponentParameter(39, "Value", UtilisateurAddDto.UtilisateurNom);
        builder.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurAddDto.UtilisateurNom = value));
        builder.AddComponentReferenceCapture(41, value => UtilisateurNomInputString = (InputString)value);
        builder.CloseComponent();
        #endregion Nom

        #region Prénom

        builder.OpenComponent<InputString>(43);
        builder.AddComponentParameter(44, "LabelText", "Prénom");
        builder.AddComponentParameter(45, "IsRequired", true);
        builder.AddComponentParameter(46, "MaxLength", (int?)100);
        builder.AddComponentParameter(47, "TextFormat", InputTextFormatEnum.Capitalize);
        builder.AddComponentParameter(48, "FormGroupCssClass", "col-6");
        builder.AddComponentParameter(49, "Value", UtilisateurAddDto.UtilisateurPrenom);
        builder.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurAddDto.UtilisateurPrenom = value));
        builder.AddComponentReferenceCapture(51, value => UtilisateurPrenomInputString = (InputString)value);
        builder.CloseComponent();
        #endregion Prénom

        #region Fonction

        builder.OpenComponent<InputString>(53);
        builder.AddComponentParameter(54, "LabelText", "Fonction");
        builder.AddComponentParameter(55, "MaxLength", (int?)100);
        builder.AddComponentParameter(56, "FormGroupCssClass", "col-6");
        builder.AddComponentParameter(57, "Value", UtilisateurAddDto.UtilisateurFonction);
        builder.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurAddDto.UtilisateurFonction = value));
        builder.AddComponentReferenceCapture(59, value => UtilisateurFonctionInputString = (InputString)value);
        builder.CloseComponent();
        #endregion Fonction

        #region E-mail

        builder.OpenComponent<InputString>(61);
        builder.AddComponentParameter(62, "LabelText", "E-mail");
        builder.AddComponentParameter(63, "IsRequired", true);
        builder.AddComponentParameter(64, "MaxLength", (int?)100);
        builder.AddComponentParameter(65, "TextFormat", InputTextFormatEnum.Email);
        builder.AddComponentParameter(66, "FormGroupCssClass", "col-6");
        builder.AddComponentParameter(67, "Value", UtilisateurAddDto.UtilisateurMail);
        builder.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurAddDto.UtilisateurMail = value));
        builder.AddComponentReferenceCapture(69, value => UtilisateurEmailInputString = (InputString)value);
        builder.CloseComponent();
        #endregion E-mail

        #region Société

        builder.OpenComponent<DropDownList>(71);
        builder.AddComponentParameter(72, "LabelText", "Société");
        builder.AddComponentParameter(73, "IsRequired", true);
        builder.AddComponentParameter(74, "FormGroupCssClass", "col-6");
        builder.AddComponentParameter(75, "ApiRequestUri", "Societe/GetListOfGenericString");
        builder.AddComponentParameter(76, "SelectedItem", UtilisateurAddDto.Societe);
        // The new société is stored before the Agence URI is recomputed, because
        // SocieteOnSelectedItemChanged reads UtilisateurAddDto.Societe.
        builder.AddComponentParameter(77, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
        {
            UtilisateurAddDto.Societe = value;
            SocieteOnSelectedItemChanged();
        }));
        // Captured so CheckUtilisateurAsync can require a société.
        builder.AddComponentReferenceCapture(78, value => SocieteDropDownList = (DropDownList)value);
        builder.CloseComponent();
        #endregion Société

        #region Agence

        builder.OpenComponent<DropDownList>(80);
        builder.AddComponentParameter(81, "LabelText", "Agence");
        builder.AddComponentParameter(82, "IsRequired", true);
        builder.AddComponentParameter(83, "FormGroupCssClass", "col-6  pr-0");
        // Uses the same société test as SocieteOnSelectedItemChanged and CheckUtilisateurAsync, so
        // the Agence dropdown is enabled, filtered and required together.
        builder.AddComponentParameter(84, "IsDisabled", UtilisateurAddDto.Societe == null || !UtilisateurAddDto.Societe.IsValidAndNotEmptyGuid());
        // Reads the URI computed by SocieteOnSelectedItemChanged, which changes when a société is
        // picked.
        builder.AddComponentParameter(85, "ApiRequestUri", SocieteAgenceApiRequestUri);
        builder.AddComponentParameter(86, "SelectedItem", UtilisateurAddDto.SocieteAgence);
        builder.AddComponentParameter(87, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurAddDto.SocieteAgence = value));
        builder.AddComponentReferenceCapture(88, value => SocieteAgenceDropDownList = (DropDownList)value);
        builder.CloseComponent();
        #endregion Agence

        #region PF

        builder.OpenComponent<DropDownList>(90);
        builder.AddComponentParameter(91, "LabelText", "PF");
        builder.AddComponentParameter(92, "IsRequired", true);
        builder.AddComponentParameter(93, "FormGroupCssClass", "col-6 ");
        builder.AddComponentParameter(94, "ApiRequestUri", "PfUtilisateur/GetListOfGenericString");
        builder.AddComponentParameter(95, "SelectedItem", UtilisateurAddDto.PfUtilisateur);
        builder.AddComponentParameter(96, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurAddDto.PfUtilisateur = value));
        builder.AddComponentReferenceCapture(97, value => PfUtilisateurDropDownList = (DropDownList)value);
        builder.CloseComponent();
        #endregion PF

        #region Département

        builder.OpenComponent<DropDownList>(99);
        builder.AddComponentParameter(100, "LabelText", "Département");
        builder.AddComponentParameter(101, "IsRequired", true);
        builder.AddComponentParameter(102, "FormGroupCssClass", "col-6 pr-0");
        builder.AddComponentParameter(103, "ApiRequestUri", "Departement/GetListOfGenericString");
        builder.AddComponentParameter(104, "SelectedItem", UtilisateurAddDto.Departement);
        builder.AddComponentParameter(105, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurAddDto.Departement = value));
        builder.AddComponentReferenceCapture(106, value => DepartementDropDownList = (DropDownList)value);
        builder.CloseComponent();
        #endregion Département

        #region Téléphone

        builder.OpenComponent<InputString>(108);
        builder.AddComponentParameter(109, "LabelText", "Téléphone");
        builder.AddComponentParameter(110, "MaxLength", (int?)20);
        builder.AddComponentParameter(111, "TextFormat", InputTextFormatEnum.PhoneNumber);
        builder.AddComponentParameter(112, "FormGroupCssClass", "col-6");
        builder.AddComponentParameter(113, "Value", UtilisateurAddDto.UtilisateurTel);
        builder.AddComponentParameter(114, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurAddDto.UtilisateurTel = value));
        builder.AddComponentReferenceCapture(115, value => UtilisateurTelInputString = (InputString)value);
        builder.CloseComponent();
        #endregion Téléphone

        #region Dates

        // Entry and exit dates share a nested row; each picker is rendered with IsInFormGroup
        // false and gets its label outside itself.
        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "col-6 pr-0");
        builder.OpenElement(119, "div");
        builder.AddAttribute(120, "class", "row margin-none");

        builder.OpenElement(121, "div");
        builder.AddAttribute(122, "class", "form-group pr-10");
        // Label markup is added here because the picker is rendered outside its own form group.
        builder.AddMarkupContent(123, "<label class=\"mb-10\">Date d'entrée</label>");
        builder.OpenComponent<InputDatePicker>(124);
        builder.AddComponentParameter(125, "LabelText", "Date d'entrée");
        builder.AddComponentParameter(126, "IsRequired", true);
        builder.AddComponentParameter(127, "IsInFormGroup", false);
        builder.AddComponentParameter(128, "Value", UtilisateurAddDto.UtilisateurDebutDate);
        builder.AddComponentParameter(129, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => UtilisateurAddDto.UtilisateurDebutDate = value));
        builder.AddComponentReferenceCapture(130, value => UtilisateurDebutDateInputDatePicker = (InputDatePicker)value);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(132, "div");
        builder.AddAttribute(133, "class", "form-group checkbox-above-inputdatepicker");
        builder.OpenElement(134, "label");
        builder.AddAttribute(135, "class", "pt-0 mb-0");
        builder.OpenComponent<CheckBox>(136);
        builder.AddComponentParameter(137, "Text", "Date de sortie");
        builder.AddComponentParameter(138, "IsInFormGroup", false);
        builder.AddComponentParameter(139, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
        builder.AddComponentParameter(140, "Checked", UtilisateurAddDto.UtilisateurFinIs);
        // Stores the checkbox value, then resets the exit date to today whichever way it was
        // toggled.
        builder.AddComponentParameter(141, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            UtilisateurAddDto.UtilisateurFinIs = value;
            ResetUtilisateurFinDate();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenComponent<InputDatePicker>(143);
        builder.AddComponentParameter(144, "LabelText", "Date de sortie");
        builder.AddComponentParameter(145, "IsInFormGroup", false);
        builder.AddComponentParameter(146, "IsDisabled", UtilisateurAddDto.UtilisateurFinIs.Reverse());
        // The exit picker takes the entry date as its minimum; CheckUtilisateurAsync still
        // compares the two dates itself.
        builder.AddComponentParameter(147, "MinValue", (DateTime?)UtilisateurAddDto.UtilisateurDebutDate);
        builder.AddComponentParameter(148, "Value", UtilisateurAddDto.UtilisateurFinDate);
        builder.AddComponentParameter(149, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => UtilisateurAddDto.UtilisateurFinDate = value));
        builder.AddComponentReferenceCapture(150, value => UtilisateurFinDateInputDatePicker = (InputDatePicker)value);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        #endregion Dates

        builder.CloseElement();
    }

    private void BuildParametresCompte(RenderTreeBuilder builder)
    {
        #region Profil

        builder.OpenComponent<RadioButtonList>(156);
        builder.AddComponentParameter(157, "LabelText", "Profil");
        builder.AddComponentParameter(158, "IsRequired", true);
        // Profile choices come from ToListOfGenericStringItem, called with the current session and
        // three false flags.
        builder.AddComponentParameter(159, "Items", ProfilUtilisateur.ToListOfGenericStringItem(CurrentUtilisateurSessionDto, false, false, false));
        builder.AddComponentParameter(160, "SelectedItem", UtilisateurAddDto.ProfilUtilisateur);
        // The profile is stored before the manager rule runs, because
        // ProfilUtilisateurOnSelectedItemChanged reads it.
        builder.AddComponentParameter(161, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
        {
            UtilisateurAddDto.ProfilUtilisateur = value;
            ProfilUtilisateurOnSelectedItemChanged();
        }));
        builder.CloseComponent();
        #endregion Profil

        #region Manager

        builder.OpenComponent<AutoComplete>(163);
        builder.AddComponentParameter(164, "LabelText", "Manager associé");
        // Required and disabled are opposites driven by the profile: only the Administrateur profile
        // has no manager.
        builder.AddComponentParameter(165, "IsRequired", UtilisateurAddDto.ProfilUtilisateur.Id.ToByte() != (byte)ProfilUtilisateurEnum.Administrateur);
        builder.AddComponentParameter(166, "AllowAll", false);
        builder.AddComponentParameter(167, "Gender", GenderEnum.Male);
        // Manager suggestions come from this search endpoint.
        builder.AddComponentParameter(168, "ApiRequestUri", "Utilisateur/SearchAdministrateurOrManager");
        // Disabled exactly when IsRequired above is false.
        builder.AddComponentParameter(169, "IsDisabled", UtilisateurAddDto.ProfilUtilisateur.Id.ToByte() == (byte)ProfilUtilisateurEnum.Administrateur);
        builder.AddComponentParameter(170, "SelectedItem", UtilisateurAddDto.UtilisateurUtilisateurManager);
        // A manager picked here is kept when the profile later changes to another
        // non-Administrateur profile.
        builder.AddComponentParameter(171, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurAddDto.UtilisateurUtilisateurManager = value));
        builder.AddComponentReferenceCapture(172, value => UtilisateurUtilisateurManagerAutoComplete = (AutoComplete)value);
        builder.CloseComponent();
        #endregion Manager

        #region Commentaire

        builder.OpenComponent<InputMultiline>(174);
        builder.AddComponentParameter(175, "LabelText", "Commentaire");
        builder.AddComponentParameter(176, "Value", UtilisateurAddDto.UtilisateurCommentaire);
        builder.AddComponentParameter(177, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurAddDto.UtilisateurCommentaire = value));
        // Commentaire has no validation rule, but its component is still captured.
        builder.AddComponentReferenceCapture(178, value => UtilisateurCommentaireInputMultiline = (InputMultiline)value);
        builder.CloseComponent();
        #endregion Commentaire
    }

    /// <summary>
    /// Lays out one theme. A four-column card holds the Production and Test checkboxes of each
    /// application, and an eight-column area holds one question card per application with either
    /// environment checked. Checking a box re-renders the page, which adds or removes that
    /// application's question card.
    /// </summary>
    private void BuildThemeApplication(RenderTreeBuilder builder, UtilisateurThemeApplicationAddDto themeApplication)
    {
        builder.OpenElement(179, "section");
        builder.AddAttribute(180, "class", "row");

        builder.OpenElement(181, "div");
        builder.AddAttribute(182, "class", "col-4");
        builder.OpenComponent<CollapseCard>(183);
        builder.AddComponentParameter(184, "Title", themeApplication.ThemeApplicationNom);
        // Card content is a lambda, so the applications are read each time the card renders its
        // child content.
        builder.AddAttribute(185, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            foreach (var application in themeApplication.UtilisateurApplicationAddDtos)
            {
                BuildApplicationEnvironnements(cardBuilder, application);
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(211, "div");
        builder.AddAttribute(212, "class", "col-8");

        // Same filter as the question validation in CheckUtilisateurAsync, which looks up
        // components captured only for these applications.
        foreach (var application in themeApplication.UtilisateurApplicationAddDtos.FindAll(x => x.EnvironnementApplicationProdIs || x.EnvironnementApplicationTestIs))
        {
            builder.OpenComponent<CollapseCard>(213);
            builder.AddComponentParameter(214, "Title", application.Application.Text);
            // Each foreach iteration has its own application variable, so every card renders the
            // questions of its own application.
            builder.AddAttribute(215, "ChildContent", (RenderFragment)(cardBuilder => BuildApplicationQuestions(cardBuilder, application)));
            builder.CloseComponent();
        }

        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Renders the application name and its Production and Test checkboxes. Each change handler
    /// writes the DTO flag first and then updates the collapse flag.
    /// </summary>
    private void BuildApplicationEnvironnements(RenderTreeBuilder builder, UtilisateurApplicationAddDto application)
    {
        builder.OpenElement(186, "div");
        builder.AddAttribute(187, "class", "row margin-none");

        builder.OpenElement(188, "div");
        builder.AddAttribute(189, "class", "col pr-10");
        builder.OpenElement(190, "h3");
        builder.AddContent(191, application.Application.Text);
        builder.CloseElement();
        builder.CloseElement();

        #region Production

        builder.OpenElement(193, "div");
        builder.AddAttribute(194, "style", "max-width: 150px");
        builder.OpenComponent<CheckBox>(195);
        builder.AddComponentParameter(196, "Text", EnvironnementApplication.ToString(EnvironnementApplicationEnum.Production));
        // The Production box is disabled when ApplicationProdIs is false.
        builder.AddComponentParameter(197, "IsDisabled", !application.ApplicationProdIs);
        builder.AddComponentParameter(198, "Checked", application.EnvironnementApplicationProdIs);
        builder.AddComponentParameter(199, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            // The flag is written before EnvironnementApplicationCheckedIsChanged reads the
            // captured checkboxes.
            application.EnvironnementApplicationProdIs = value;
            EnvironnementApplicationCheckedIsChanged(application);
        }));
        // Stored under UtilisateurApplicationUid for EnvironnementApplicationCheckedIsChanged.
        builder.AddComponentReferenceCapture(200, value => EnvironnementApplicationProdIsCheckBoxs[application.UtilisateurApplicationUid] = (CheckBox)value);
        builder.CloseComponent();
        builder.CloseElement();
        #endregion Production

        #region Test

        builder.OpenElement(202, "div");
        builder.AddAttribute(203, "style", "max-width: 150px");
        builder.OpenComponent<CheckBox>(204);
        builder.AddComponentParameter(205, "Text", EnvironnementApplication.ToString(EnvironnementApplicationEnum.Test));
        // The Test box is disabled when ApplicationTestIs is false.
        builder.AddComponentParameter(206, "IsDisabled", !application.ApplicationTestIs);
        builder.AddComponentParameter(207, "Checked", application.EnvironnementApplicationTestIs);
        builder.AddComponentParameter(208, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            application.EnvironnementApplicationTestIs = value;
            EnvironnementApplicationCheckedIsChanged(application);
        }));
        // Stored under UtilisateurApplicationUid for EnvironnementApplicationCheckedIsChanged.
        builder.AddComponentReferenceCapture(209, value => EnvironnementApplicationTestIsCheckBoxs[application.UtilisateurApplicationUid] = (CheckBox)value);
        builder.CloseComponent();
        builder.CloseElement();
        #endregion Test

        builder.CloseElement();
    }

    /// <summary>
    /// Renders the application note, then each question with a label, an optional comment and one
    /// input chosen by FormatQuestionId. A question whose format matches none of the four branches
    /// gets only its label and comment.
    /// </summary>
    private void BuildApplicationQuestions(RenderTreeBuilder builder, UtilisateurApplicationAddDto application)
    {
        builder.OpenElement(216, "div");
        builder.AddAttribute(217, "class", "form-group");
        builder.AddMarkupContent(218, "<label class=\"mb-0\">Information sur l'application</label>");
        builder.OpenElement(219, "div");
        builder.AddAttribute(220, "class", "note txt-multiline");
        builder.AddContent(221, application.ApplicationCommentaire);
        builder.CloseElement();
        builder.CloseElement();

        foreach (var question in application.UtilisateurApplicationQuestionEditDtos)
        {
            builder.OpenElement(222, "div");
            builder.AddAttribute(223, "class", "form-group");

            builder.OpenElement(224, "label");
            // Mandatory questions get the required class: "required mb-0" for a mandatory
            // question, " mb-0" otherwise.
            builder.AddAttribute(225, "class", (question.UtilisateurApplicationQuestionObligatoireIs ? "required" : "") + " mb-0");
            builder.AddContent(226, question.UtilisateurApplicationQuestionNom);
            builder.CloseElement();

            // The comment block appears only for non-empty text.
            if (!string.IsNullOrEmpty(question.UtilisateurApplicationQuestionCommentaire))
            {
                builder.OpenElement(227, "div");
                builder.AddAttribute(228, "class", "note txt-multiline");
                builder.AddContent(229, question.UtilisateurApplicationQuestionCommentaire);
                builder.CloseElement();
            }

            // Each input writes its answer straight into the question DTO and is captured under
            // the question's Guid, the key CheckUtilisateurAsync uses for its mandatory-question
            // rules.
            if (question.FormatQuestionId == FormatQuestionEnum.Texte)
            {
                builder.OpenComponent<InputString>(230);
                builder.AddComponentParameter(231, "LabelText", question.UtilisateurApplicationQuestionNom);
                builder.AddComponentParameter(232, "IsInFormGroup", false);
                builder.AddComponentParameter(233, "CssClass", "mt-10");
                // Single-line answers are limited to 100 characters.
                builder.AddComponentParameter(234, "MaxLength", (int?)100);
                builder.AddComponentParameter(235, "Value", question.UtilisateurApplicationQuestionTexteReponseValeur);
                builder.AddComponentParameter(236, "ValueChanged", EventCallback.Factory.Create<string>(this, value => question.UtilisateurApplicationQuestionTexteReponseValeur = value));
                builder.AddComponentReferenceCapture(237, value => UtilisateurApplicationQuestionTexteReponseValeurInputString[question.UtilisateurApplicationQuestionUid] = (InputString)value);
                builder.CloseComponent();
            }
            else if (question.FormatQuestionId == FormatQuestionEnum.TexteMultiligne)
            {
                builder.OpenComponent<InputMultiline>(238);
                builder.AddComponentParameter(239, "LabelText", question.UtilisateurApplicationQuestionNom);
                builder.AddComponentParameter(240, "IsInFormGroup", false);
                builder.AddComponentParameter(241, "CssClass", "mt-10");
                // Text and multiline formats both store their answer in
                // UtilisateurApplicationQuestionTexteReponseValeur.
                builder.AddComponentParameter(242, "Value", question.UtilisateurApplicationQuestionTexteReponseValeur);
                builder.AddComponentParameter(243, "ValueChanged", EventCallback.Factory.Create<string>(this, value => question.UtilisateurApplicationQuestionTexteReponseValeur = value));
                builder.AddComponentReferenceCapture(244, value => UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[question.UtilisateurApplicationQuestionUid] = (InputMultiline)value);
                builder.CloseComponent();
            }
            else if (question.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs)
            {
                builder.OpenComponent<RadioButtonList>(245);
                builder.AddComponentParameter(246, "LabelText", question.UtilisateurApplicationQuestionNom);
                builder.AddComponentParameter(247, "IsInFormGroup", false);
                builder.AddComponentParameter(248, "CssClass", "mt-10");
                // Choices come from UtilisateurApplicationQuestionLvs, and the answer is a single
                // item.
                builder.AddComponentParameter(249, "Items", question.UtilisateurApplicationQuestionLvs);
                builder.AddComponentParameter(250, "SelectedItem", question.UtilisateurApplicationQuestionLvReponse);
                builder.AddComponentParameter(251, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => question.UtilisateurApplicationQuestionLvReponse = value));
                builder.AddComponentReferenceCapture(252, value => UtilisateurApplicationQuestionLvReponseRadioButtonList[question.UtilisateurApplicationQuestionUid] = (RadioButtonList)value);
                builder.CloseComponent();
            }
            else if (question.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple)
            {
                builder.OpenComponent<CheckBoxList>(253);
                builder.AddComponentParameter(254, "LabelText", question.UtilisateurApplicationQuestionNom);
                builder.AddComponentParameter(255, "IsInFormGroup", false);
                builder.AddComponentParameter(256, "CssClass", "mt-10");
                builder.AddComponentParameter(257, "Items", question.UtilisateurApplicationQuestionQcms);
                builder.AddComponentParameter(258, "SelectedItems", question.UtilisateurApplicationQuestionQcmReponses);
                // Each change replaces the stored answers with the whole selected list.
                builder.AddComponentParameter(259, "SelectedItemsChanged", EventCallback.Factory.Create<List<GenericStringItem>>(this, value => question.UtilisateurApplicationQuestionQcmReponses = value));
                builder.AddComponentReferenceCapture(260, value => UtilisateurApplicationQuestionQcmReponseCheckBoxList[question.UtilisateurApplicationQuestionUid] = (CheckBoxList)value);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
    }
    #endregion Render

    #region Injects

    /// <summary>
    /// Shows error notifications after a failed load or save.
    /// </summary>
    [Inject] private IJavascriptService JavascriptService { get; set; } = default!;

    /// <summary>
    /// Used for the logout redirects and the return to the user list.
    /// </summary>
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    /// <summary>
    /// Holds the rule list built by CheckUtilisateurAsync and evaluates it.
    /// </summary>
    [Inject] private IValidationService ValidationService { get; set; } = default!;

    /// <summary>
    /// Supplies the blank add DTO, the server-side check and the save.
    /// </summary>
    [Inject] private IUtilisateurService UtilisateurService { get; set; } = default!;

    /// <summary>
    /// Used only when no session is cascaded, to sign in automatically.
    /// </summary>
    [Inject] private IAuthenticationService AuthenticationService { get; set; } = default!;
    #endregion Injects

    #region Parameters

    /// <summary>
    /// Session from the parent; when it is null, OnInitializedAsync tries AutoSigningAsync. It also
    /// supplies the default manager and the profile choices.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

    /// <summary>
    /// Callback used to hand an auto-signed session back up.
    /// </summary>
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")] public EventCallback<UtilisateurSessionDto?> OnUtilisateurSessionChanged { get; set; }
    #endregion Parameters

    #region Properties

    /// <summary>
    /// Null until OnInitializedAsync passes both checks; it gates the title and header.
    /// </summary>
    protected PageHeaderContent? PageHeaderContent { get; set; }

    /// <summary>
    /// Null before loading and after a failed load; every binding in the render methods writes into
    /// this instance.
    /// </summary>
    protected UtilisateurAddDto? UtilisateurAddDto { get; set; }

    #region Components

    /// <summary>
    /// These component references start as default! and are set by AddComponentReferenceCapture
    /// during render, so they are null until the form has rendered.
    /// </summary>
    protected InputString UtilisateurMatriculeCodeInputString { get; set; } = default!;

    protected InputString UtilisateurNomInputString { get; set; } = default!;

    protected InputString UtilisateurPrenomInputString { get; set; } = default!;

    protected InputString UtilisateurFonctionInputString { get; set; } = default!;

    protected InputString UtilisateurEmailInputString { get; set; } = default!;

    protected InputString UtilisateurTelInputString { get; set; } = default!;

    protected InputDatePicker UtilisateurDebutDateInputDatePicker { get; set; } = default!;

    protected InputDatePicker UtilisateurFinDateInputDatePicker { get; set; } = default!;

    protected DropDownList SocieteDropDownList { get; set; } = default!;

    protected DropDownList SocieteAgenceDropDownList { get; set; } = default!;

    protected DropDownList PfUtilisateurDropDownList { get; set; } = default!;

    protected DropDownList DepartementDropDownList { get; set; } = default!;

    protected AutoComplete UtilisateurUtilisateurManagerAutoComplete { get; set; } = default!;

    protected InputMultiline UtilisateurCommentaireInputMultiline { get; set; } = default!;

    private Dictionary<Guid, CollapseCard> CollapseCards = new();

    /// <summary>
    /// Keyed by UtilisateurApplicationUid; filled during render and read by
    /// EnvironnementApplicationCheckedIsChanged.
    /// </summary>
    private Dictionary<Guid, CheckBox> EnvironnementApplicationProdIsCheckBoxs = new();

    private Dictionary<Guid, CheckBox> EnvironnementApplicationTestIsCheckBoxs = new();

    /// <summary>
    /// Keyed by UtilisateurApplicationQuestionUid, with one dictionary per question format; filled
    /// during render and read by CheckUtilisateurAsync for mandatory questions.
    /// </summary>
    private Dictionary<Guid, InputString> UtilisateurApplicationQuestionTexteReponseValeurInputString = new();

    private Dictionary<Guid, InputMultiline> UtilisateurApplicationQuestionTexteReponseValeurInputMultiline = new();

    private Dictionary<Guid, RadioButtonList> UtilisateurApplicationQuestionLvReponseRadioButtonList = new();

    private Dictionary<Guid, CheckBoxList> UtilisateurApplicationQuestionQcmReponseCheckBoxList = new();
    #endregion Components

    #region Ajout

    /// <summary>
    /// Data source of the Agence dropdown; it stays empty until ShowUtilisateurAsync calls
    /// SocieteOnSelectedItemChanged.
    /// </summary>
    protected string SocieteAgenceApiRequestUri { get; set; } = string.Empty;
    #endregion Ajout
    #endregion Properties
}
#endregion Class
