/*
 * Code-behind for a Blazor popup that edits an Actualite item held in PopupContent.Content. Saving
 * runs ValidateAsync, then SubmitAsync, then CheckAsync, which builds validation rules from the
 * input components and the DTO. SaveAsync then uploads any newly chosen files, saves the DTO and
 * raises OnAfterSubmit, and Close then clears the popup. The view methods download files already
 * stored for the item, and the reset methods set a date field to today.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Actualite;
using WelbeNix.Common.Enums.PredefinedColor;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.CkEditor;
using WelbeNix.Web.Components.Shared.PredefinedColorPicker;
using WelbeNix.Web.Components.Shared.Uploader;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Actualite;

namespace WelbeNix.Web.Components.Configuration.Actualite;

public partial class ActualiteEdit : ComponentBase
{
    #region Parameters

    [Parameter] public EventCallback OnAfterClose { get; set; }
    [Parameter] public EventCallback<ActualiteEditDto> OnAfterSubmit { get; set; }
    /// <summary>
    /// Pairs with the PopupContent parameter in the Blazor Value/ValueChanged convention, so Close
    /// can push null back to a two-way binding in the parent.
    /// </summary>
    [Parameter] public EventCallback<PopupContent<ActualiteEditDto>> PopupContentChanged { get; set; }
    #endregion

    #region Services

    [Inject] IJavascriptService JavascriptService { get; set; }
    [Inject] IValidationService ValidationService { get; set; }
    [Inject] private IActualiteService ActualiteService { get; set; }

    #endregion

    #region Fields

    /// <summary>
    /// CheckAsync and the reset methods treat a null PopupContent or a null Content as an
    /// uninitialized popup. Content is the one object that validation reads and SaveAsync sends.
    /// </summary>
    [Parameter] public PopupContent<ActualiteEditDto> PopupContent { get; set; }

    /// <summary>
    /// The input references below are given to ValidationService rules so a rule can check its own
    /// field. The two uploaders are also read by SaveAsync for the chosen file.
    /// </summary>
    protected InputString ActualiteNomInputString { get; set; }
    protected Uploader ActualiteDocumentFichierUploader { get; set; }
    protected Uploader ActualiteIllustrationFichierUploader { get; set; }
    protected InputString ActualiteTagInputString { get; set; }
    protected PredefinedColorPicker PredefinedColorIdPredefinedColorPicker { get; set; }
    protected InputMultiline ActualiteIntroductionInputMultiline { get; set; }
    protected CkEditor ActualiteContentCkEditor { get; set; }
    protected InputDatePicker ActualiteDateInputDatePicker { get; set; }
    protected InputDatePicker ActualiteVisibiliteDebutDateInputDatePicker { get; set; }
    protected InputDatePicker ActualiteVisibiliteFinDateInputDatePicker { get; set; }
    protected InputDatePicker ActualiteAccueilDebutDateInputDatePicker { get; set; }
    protected InputDatePicker ActualiteAccueilFinDateInputDatePicker { get; set; }

    #endregion

    /// <summary>
    /// The popup closes only when both validation and save succeed. On any failure it stays open
    /// with the entered values kept.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if (!await SubmitAsync()) return;
        Close();
    }

    /// <summary>
    /// The checks short-circuit, so SaveAsync never runs when a rule fails. True is returned only
    /// when both steps pass.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        if (!await CheckAsync()) return false;
        if (!await SaveAsync()) return false;
        return true;
    }

    #region Private

    private async Task<bool> CheckAsync()
    {
        // The rules are cleared first so that rules from an earlier submit attempt do not pile up
        // in the service's list.
        ValidationService.Rules.Clear();

        // Missing content yields one rule built from a message and false, and the method returns
        // at once. This reports the error before any line below reads Content.
        if (PopupContent == null || PopupContent.Content == null)
        {
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);
            return await ValidationService.CheckAsync();
        }

        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ActualiteNomInputString);

        // Only the illustration uploader gets a HasFile rule. The document uploader has no rule
        // here.
        ValidationService.AddRule(ValidationUploaderRule.TestEnum.HasFile, ActualiteIllustrationFichierUploader);

        ValidationService.AddRule(ValidationInputDatePickerRule.TestEnum.DatesIs, ActualiteDateInputDatePicker);

        // The end date gets its minimum only when both the start and end flags are on, with the
        // start date as that minimum. An end before the start then fails. With either flag off, no
        // order is checked.
        if (PopupContent.Content.ActualiteVisibiliteDebutIs && PopupContent.Content.ActualiteVisibiliteFinIs)
            ValidationService.AddRule(ValidationInputDatePickerRule.TestEnum.DatesMin, ActualiteVisibiliteFinDateInputDatePicker, PopupContent.Content.ActualiteVisibiliteDebutDate);

        if (PopupContent.Content.ActualiteAccueilDebutIs && PopupContent.Content.ActualiteAccueilFinIs)
            ValidationService.AddRule(ValidationInputDatePickerRule.TestEnum.DatesMin, ActualiteAccueilFinDateInputDatePicker, PopupContent.Content.ActualiteAccueilDebutDate);

        ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, ActualiteIntroductionInputMultiline);

        // The CkEditor value is checked on the DTO string itself rather than through a component
        // rule. A null or empty value adds a failing message rule.
        if (string.IsNullOrEmpty(PopupContent.Content.ActualiteContent))
            ValidationService.AddRule("Veuillez saisir une valeur pour le champ 'Contenu'.", false);
        
        return await ValidationService.CheckAsync();
    }

    private async Task<bool> SaveAsync()
    {
        // Files are uploaded before the item is saved because the save sends the new stored file
        // names returned by the upload calls. A file is uploaded only in the NewFile state, so a
        // save that keeps the stored file sends no upload.
        if (PopupContent.Content.ActualiteDocumentFichierFileState == FileStateEnum.NewFile)
        {
            // On success the result's Content is the stored file name, and it is copied into the
            // DTO so the save can refer to it.
            var ldo_UploadActualiteDocumentFichierResult = await ActualiteService.UploadActualiteDocumentFichierAsync(ActualiteDocumentFichierUploader.UploadedFile);
            if (!ldo_UploadActualiteDocumentFichierResult.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(ldo_UploadActualiteDocumentFichierResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                // Setting Erreur also makes ViewActualiteDocumentFichierAsync refuse a download.
                // Returning here skips the illustration upload and the save.
                PopupContent.Content.ActualiteDocumentFichierFileState = FileStateEnum.Erreur;
                return false;
            }
            PopupContent.Content.ActualiteDocumentFichierNewFileName = ldo_UploadActualiteDocumentFichierResult.Content;
        }

        // If the document uploaded but this upload fails, the document state stays NewFile with
        // its new name set. A later submit therefore uploads the document again.
        if (PopupContent.Content.ActualiteIllustrationFichierFileState == FileStateEnum.NewFile)
        {
            var ldo_UploadActualiteIllustrationFichierResult = await ActualiteService.UploadActualiteIllustrationFichierAsync(ActualiteIllustrationFichierUploader.UploadedFile);
            if (!ldo_UploadActualiteIllustrationFichierResult.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(ldo_UploadActualiteIllustrationFichierResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                PopupContent.Content.ActualiteIllustrationFichierFileState = FileStateEnum.Erreur;
                return false;
            }
            PopupContent.Content.ActualiteIllustrationFichierNewFileName = ldo_UploadActualiteIllustrationFichierResult.Content;
        }

        // The whole DTO is sent, including any new stored file names set above. On failure a
        // notification is shown and false keeps the popup open.
        var ldo_GenericContentResult = await ActualiteService.SaveEditDtoAsync(PopupContent.Content);
        if (!ldo_GenericContentResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(ldo_GenericContentResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        // The parent receives the same Content instance before Close sets PopupContent to null.
        // Close replaces only the reference, so the DTO object itself is still passed.
        await OnAfterSubmit.InvokeAsync(PopupContent.Content);
        return true;
    }
    /// <summary>
    /// The local reference is nulled, the parent is told through PopupContentChanged, shown
    /// validation errors are removed, and OnAfterClose is raised last.
    /// </summary>
    protected void Close()
    {
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);
        ValidationService.RemoveAllErrorAsync();
        OnAfterClose.InvokeAsync();
    }

    private async Task ViewActualiteDocumentFichierAsync()
    {
        // Only a file in the ExistingFile state can be downloaded. A file that was just chosen or that
        // failed to upload is not on the server under this item's Uid yet.
        if (PopupContent.Content.ActualiteDocumentFichierFileState != FileStateEnum.ExistingFile) return;
        // The file is fetched by the item's ActualiteUid, not by a file name.
        var ldo_DownloadFileResult = await ActualiteService.DownloadActualiteDocumentFichierAsync(PopupContent.Content.ActualiteUid);
        if (!ldo_DownloadFileResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(ldo_DownloadFileResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        // The saved file name is the user's original name passed through FileHelper.Format with
        // "_".
        await JavascriptService.DownloadFileAsync(ldo_DownloadFileResult.Content, FileHelper.Format(PopupContent.Content.ActualiteDocumentFichierUserFileName, "_"));
    }

    private async Task ViewActualiteIllustrationFichierAsync()
    {
        // The same ExistingFile rule applies as for the document, so a newly chosen or failed
        // illustration cannot be downloaded.
        if (PopupContent.Content.ActualiteIllustrationFichierFileState != FileStateEnum.ExistingFile) return;
        var ldo_DownloadFileResult = await ActualiteService.DownloadActualiteIllustrationFichierAsync(PopupContent.Content.ActualiteUid);
        if (!ldo_DownloadFileResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(ldo_DownloadFileResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        await JavascriptService.DownloadFileAsync(ldo_DownloadFileResult.Content, FileHelper.Format(PopupContent.Content.ActualiteIllustrationFichierUserFileName, "_"));
    }

    /// <summary>
    /// Each reset method sets its date to DateTime.Today, the local date at midnight. It does
    /// nothing when the popup or its content is null.
    /// </summary>
    protected void ResetActualiteVisibiliteDebutDate()
    {
        if (PopupContent == null || PopupContent.Content == null)
            return;

        PopupContent.Content.ActualiteVisibiliteDebutDate = DateTime.Today;
    }

    protected void ResetActualiteVisibiliteFinDate()
    {
        if (PopupContent == null || PopupContent.Content == null)
            return;

        PopupContent.Content.ActualiteVisibiliteFinDate = DateTime.Today;
    }

    protected void ResetActualiteAccueilDebutDate()
    {
        if (PopupContent == null || PopupContent.Content == null)
            return;

        PopupContent.Content.ActualiteAccueilDebutDate = DateTime.Today;
    }

    protected void ResetActualiteAccueilFinDate()
    {
        if (PopupContent == null || PopupContent.Content == null)
            return;

        PopupContent.Content.ActualiteAccueilFinDate = DateTime.Today;
    }
    #endregion
}
