/*
 * Edits a document entry in a popup, where the chosen document type decides whether the form shows
 * a file uploader or a share-link input; changing the type clears every file field on the DTO.
 * ValidateAsync checks, saves and closes in that order, and any failure keeps the popup open.
 * CheckAsync adds rules that depend on the type. SaveAsync first uploads a newly picked file,
 * stores the returned name on the DTO, and then saves the DTO through IDocumentFichierService. An
 * existing file can be downloaded through the uploader's view action, and Close clears
 * PopupContent and notifies the parent.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Document;
using WelbeNix.Common.Enums.TypeDocumentFichier;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Components.Shared.Uploader;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Document;

namespace WelbeNix.Web.Components.Configuration.Document;

public partial class DocumentFichierEdit : ComponentBase
{
    #region Parameters

    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    [Parameter]
    public EventCallback<DocumentFichierEditDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Close raises this with null, so a parent that binds PopupContent two-way drops its copy as
    /// well.
    /// </summary>
    [Parameter]
    public EventCallback<PopupContent<DocumentFichierEditDto>> PopupContentChanged { get; set; }

    #endregion

    #region Injects

    [Inject]
    private IJavascriptService JavascriptService { get; set; } = null!;

    [Inject]
    private IValidationService ValidationService { get; set; } = null!;

    [Inject]
    private IDocumentFichierService DocumentFichierService { get; set; } = null!;

    #endregion

    #region Components

    /// <summary>
    /// Captured when the name input renders, and CheckAsync applies the non-empty rule to it.
    /// </summary>
    protected InputString? DocumentFichierNomInputString { get; set; }

    /// <summary>
    /// Captured only when the share-link input is rendered, which happens when the type is not
    /// Document.
    /// </summary>
    protected InputString? DocumentFichierFichierNomInputString { get; set; }

    /// <summary>
    /// Captured only when the type is Document. CheckAsync uses it for the has-file rule and
    /// SaveAsync reads its UploadedFile.
    /// </summary>
    protected Uploader? DocumentFichierUploader { get; set; }

    #endregion

    #region Properties

    [Parameter]
    public PopupContent<DocumentFichierEditDto>? PopupContent { get; set; }

    #endregion

    /// <summary>
    /// Close runs only after SubmitAsync succeeds; otherwise the popup and the entered values stay
    /// in place.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if (!await SubmitAsync())
        {
            return;
        }

        Close();
    }

    /// <summary>
    /// SaveAsync, and with it any upload, runs only after every validation rule has passed.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        if (!await CheckAsync())
        {
            return false;
        }

        if (!await SaveAsync())
        {
            return false;
        }

        return true;
    }

    private async Task<bool> CheckAsync()
    {
        // Clearing first stops rules from an earlier attempt, possibly added for another document
        // type, from being checked again.
        ValidationService.Rules.Clear();
        
        if (PopupContent == null || PopupContent.Content == null)
        {
            // With no DTO there is nothing to validate, so this message rule is the only one added
            // and its check result is returned.
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.");

            return await ValidationService.CheckAsync();
        }

        // The name is required for every document type.
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, DocumentFichierNomInputString);
        
        // The type is matched by converting the selected item's Id to a byte and comparing it with
        // the enum's byte value. For Document the uploader must hold a file, and the uploader
        // reference is captured under this same condition.
        if (PopupContent.Content.TypeDocumentFichier.Id.ToByte() == (byte)TypeDocumentFichierEnum.Document)
        {
            ValidationService.AddRule(ValidationUploaderRule.TestEnum.HasFile, DocumentFichierUploader);
        }

        // Only VideoYoutube adds a rule on the share-link input, so the link is tested by the
        // YouTube rule.
        if (PopupContent.Content.TypeDocumentFichier.Id.ToByte() == (byte)TypeDocumentFichierEnum.VideoYoutube)
        {
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.YouTubeIs, DocumentFichierFichierNomInputString);
        }

        return await ValidationService.CheckAsync();
    }

    private async Task<bool> SaveAsync()
    {
        // Only a file picked in the popup (NewFile) is uploaded. ExistingFile, NoFile and Removed
        // skip straight to the DTO save.
        if (PopupContent!.Content!.DocumentFichierFileState == FileStateEnum.NewFile)
        {
            // UploadedFile is read from the uploader captured during rendering, which exists while
            // the Document branch is shown.
            var result = await DocumentFichierService.UploadDocumentFichierAsync(DocumentFichierUploader!.UploadedFile);

            if (!result.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

                // After a failed upload the state becomes Removed, which reaches the bound
                // Uploader on the next render. The DTO save is not attempted.
                PopupContent.Content.DocumentFichierFileState = FileStateEnum.Removed;

                return false;
            }

            // The name returned by the upload is put on the DTO before the save, so
            // SaveEditDtoAsync receives it together with the other fields.
            PopupContent.Content.DocumentFichierNewFileName = result.Content;
        }
            
        // Runs for every type and file state once any needed upload has succeeded.
        var result2 = await DocumentFichierService.SaveEditDtoAsync(PopupContent.Content);

        if (!result2.IsOk)
        {
            // A save failure after a successful upload leaves the state at NewFile, so the next
            // Valider uploads the file again.
            await JavascriptService.ShowNotificationAsync(result2.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

            return false;
        }

        // The parent receives the DTO before Close clears PopupContent.
        await OnAfterSubmit.InvokeAsync(PopupContent.Content);

        return true;
    }

    protected void Close()
    {
        // With PopupContent null, BuildRenderTree emits nothing, and the popup is gone.
        PopupContent = null;

        PopupContentChanged.InvokeAsync(PopupContent);

        // Asks the validation service to remove all errors, including those left by failed
        // attempts, before the parent's close callback runs.
        ValidationService.RemoveAllErrorAsync();

        OnAfterClose.InvokeAsync();
    }

    /// <summary>
    /// Wired to the uploader's OnView. It acts only for ExistingFile, so a file that was picked but
    /// not yet saved, or no file at all, leads to no action.
    /// </summary>
    private async Task ViewDocumentFichierAsync()
    {
        if (PopupContent!.Content!.DocumentFichierFileState == FileStateEnum.ExistingFile)
        {
            // Asks the service for a URL by the entry's uid. On failure a notification is shown
            // and nothing is downloaded.
            var result = await DocumentFichierService.GetDocumentFichierUrlAsync(PopupContent.Content.DocumentFichierUid);

            if (!result.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

                return;
            }

            // The download name is the user's file name passed through FileHelper.Format with an
            // underscore argument.
            await JavascriptService.DownloadFileAsync(result.Content, FileHelper.Format(PopupContent.Content.DocumentFichierUserFileName, "_"));
        }
    }

    /// <summary>
    /// Called after the radio list has already stored the new type. It resets every file field so
    /// that a file or link from the previous type is not carried into the new one.
    /// </summary>
    private void TypeDocumentFichierChanged()
    {
        if (PopupContent == null || PopupContent.Content == null)
        {
            return;
        }

        PopupContent.Content.DocumentFichierFichierNom       = string.Empty;
        PopupContent.Content.DocumentFichierFichierExtension = string.Empty;
        PopupContent.Content.DocumentFichierUserFileName     = string.Empty;
        // NoFile together with the emptied names means SaveAsync will not upload, and the uploader
        // receives an empty state on the next render.
        PopupContent.Content.DocumentFichierFileState        = FileStateEnum.NoFile;
        PopupContent.Content.DocumentFichierNewFileName      = string.Empty;
    }
}

public partial class DocumentFichierEdit
{
    /// <summary>
    /// Renders nothing unless PopupContent and its Content are set. Otherwise it renders a Popup
    /// with a type choice, a name input, either an uploader or a share-link input, a parent folder
    /// list, a visibility choice and Valider.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (PopupContent != null && PopupContent.Content != null)
        {
            __builder.OpenComponent<Shared.Popup.Popup>(0);
            __builder.AddComponentParameter(1, "IsVisible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((PopupContent.IsVisible)));
            __builder.AddComponentParameter(2, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Title)));
            __builder.AddComponentParameter(3, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Size)));
            __builder.AddComponentParameter(4, "AllowClose", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((PopupContent.AllowClose)));
            __builder.AddComponentParameter(5, "OnClose", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Close)));
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(7, "article");
                __builder2.OpenComponent<RadioButtonList>(8);
                __builder2.AddComponentParameter(9, "LabelText", "Type de document");
                __builder2.AddComponentParameter(10, "IsRequired", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                __builder2.AddComponentParameter(11, "Items", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<GaldeZa.Models.GenericStringItem>>((TypeDocumentFichier.ToListOfGenericStringItem(false))));
                __builder2.AddComponentParameter(12, "SelectedItem", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GaldeZa.Models.GenericStringItem>((PopupContent.Content.TypeDocumentFichier)));
                // The bind setter first stores the new type on the DTO and then runs
                // TypeDocumentFichierChanged, so the reset sees the new value and the next render
                // picks the matching branch.
                __builder2.AddComponentParameter(13, "SelectedItemChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<GaldeZa.Models.GenericStringItem>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<GaldeZa.Models.GenericStringItem>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<GaldeZa.Models.GenericStringItem>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredBindSetter<GaldeZa.Models.GenericStringItem>(__value => {
                    PopupContent.Content.TypeDocumentFichier = __value;
                    return global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.InvokeAsynchronousDelegate(TypeDocumentFichierChanged);
                }, PopupContent.Content.TypeDocumentFichier), PopupContent.Content.TypeDocumentFichier))));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(14, "\r\n\r\n            ");
                __builder2.OpenComponent<InputString>(15);
                __builder2.AddComponentParameter(16, "LabelText", "Nom");
                __builder2.AddComponentParameter(17, "MaxLength", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>((int?)(100)));
                __builder2.AddComponentParameter(18, "IsRequired", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                __builder2.AddComponentParameter(19, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Content.DocumentFichierNom)));
                __builder2.AddComponentParameter(20, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<string>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => PopupContent.Content.DocumentFichierNom = __value, PopupContent.Content.DocumentFichierNom))));
                __builder2.AddComponentReferenceCapture(21, (__value) => {
                    DocumentFichierNomInputString = (InputString?)__value;
                }
                );
                __builder2.CloseComponent();
            // The same byte comparison as in CheckAsync picks which input is shown. Each branch
            // has its own sequence numbers, 22 to 31 and 32 to 38, so switching type replaces one
            // component with the other instead of reusing it.
            if (PopupContent.Content.TypeDocumentFichier.Id.ToByte() == (byte)TypeDocumentFichierEnum.Document)
            {
                __builder2.OpenComponent<Uploader>(22);
                __builder2.AddComponentParameter(23, "LabelText", "Fichier");
                __builder2.AddComponentParameter(24, "IsRequired", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                // FileFormatEnum is not a set of flags (Pdf | Word is Pdf): Document accepts PDF,
                // Word and the other office, image and zip formats.
                __builder2.AddComponentParameter(25, "FileFormat", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GaldeZa.Enums.FileFormatEnum>((FileFormatEnum.Document)));
                // The view action downloads only an existing file; see ViewDocumentFichierAsync.
                __builder2.AddComponentParameter(26, "OnView", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ViewDocumentFichierAsync)));
                __builder2.AddComponentParameter(27, "UserFileName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Content.DocumentFichierUserFileName)));
                __builder2.AddComponentParameter(28, "UserFileNameChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<string>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => PopupContent.Content.DocumentFichierUserFileName = __value, PopupContent.Content.DocumentFichierUserFileName))));
                // FileState is bound both ways, so picks and removals in the uploader reach the
                // DTO, where SaveAsync reads them to decide on an upload.
                __builder2.AddComponentParameter(29, "FileState", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GaldeZa.Enums.FileStateEnum>((PopupContent.Content.DocumentFichierFileState)));
                __builder2.AddComponentParameter(30, "FileStateChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<GaldeZa.Enums.FileStateEnum>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<GaldeZa.Enums.FileStateEnum>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => PopupContent.Content.DocumentFichierFileState = __value, PopupContent.Content.DocumentFichierFileState))));
                __builder2.AddComponentReferenceCapture(31, (__value) => {
                    DocumentFichierUploader = (Uploader?)__value;
                }
                );
                __builder2.CloseComponent();
            }
            else
            {
                // Any type other than Document shows this share-link input, bound to
                // DocumentFichierFichierNom with up to 255 characters.
                __builder2.OpenComponent<InputString>(32);
                __builder2.AddComponentParameter(33, "LabelText", "Lien de partage");
                __builder2.AddComponentParameter(34, "MaxLength", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>((int?)(255)));
                __builder2.AddComponentParameter(35, "IsRequired", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                __builder2.AddComponentParameter(36, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Content.DocumentFichierFichierNom)));
                __builder2.AddComponentParameter(37, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<string>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => PopupContent.Content.DocumentFichierFichierNom = __value, PopupContent.Content.DocumentFichierFichierNom))));
                __builder2.AddComponentReferenceCapture(38, (__value) => {
                    DocumentFichierFichierNomInputString = (InputString?)__value;
                }
                );
                __builder2.CloseComponent();
            }
                // The drop-down fetches the parent folder choices from the
                // DocumentDossier/GetListOfGenericString request URI, and an empty choice is
                // allowed.
                __builder2.OpenComponent<DropDownList>(39);
                __builder2.AddComponentParameter(40, "LabelText", "Dossier parent");
                __builder2.AddComponentParameter(41, "AllowEmpty", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                __builder2.AddComponentParameter(42, "EmptyDefaultItem", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                __builder2.AddComponentParameter(43, "Gender", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GaldeZa.Enums.GenderEnum>((GenderEnum.Male)));
                __builder2.AddComponentParameter(44, "ApiRequestUri", "DocumentDossier/GetListOfGenericString");
                __builder2.AddComponentParameter(45, "SelectedItem", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GaldeZa.Models.GenericStringItem>((PopupContent.Content.DocumentDossierParent)));
                __builder2.AddComponentParameter(46, "SelectedItemChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<GaldeZa.Models.GenericStringItem>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<GaldeZa.Models.GenericStringItem>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => PopupContent.Content.DocumentDossierParent = __value, PopupContent.Content.DocumentDossierParent))));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(47, "\r\n\r\n            ");
                __builder2.OpenComponent<RadioButtonList>(48);
                __builder2.AddComponentParameter(49, "LabelText", "Visible sur le portail");
                __builder2.AddComponentParameter(50, "IsRequired", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                // Visibility is a yes/no choice built by BooleanHelper and stored on the DTO as a
                // GenericStringItem.
                __builder2.AddComponentParameter(51, "Items", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<GaldeZa.Models.GenericStringItem>>((BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false))));
                __builder2.AddComponentParameter(52, "SelectedItem", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GaldeZa.Models.GenericStringItem>((PopupContent.Content.DocumentFichierVisibleIs)));
                __builder2.AddComponentParameter(53, "SelectedItemChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<GaldeZa.Models.GenericStringItem>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<GaldeZa.Models.GenericStringItem>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => PopupContent.Content.DocumentFichierVisibleIs = __value, PopupContent.Content.DocumentFichierVisibleIs))));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(54, "\r\n\r\n            ");
                __builder2.OpenElement(55, "aside");
                __builder2.AddAttribute(56, "class", "row margin-none justify-right");
                __builder2.OpenElement(57, "a");
                // Valider runs the whole check, upload, save and close chain.
                __builder2.AddAttribute(58, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ValidateAsync));
                __builder2.AddAttribute(59, "class", "btn bg-orange-light ico-tick-white mr-0");
                __builder2.AddContent(60, "Valider");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
