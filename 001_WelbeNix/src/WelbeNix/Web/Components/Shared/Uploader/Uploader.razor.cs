/*
 * Accepts one file from a browser file input and checks its MIME type against the list for
 * FileFormat and its size against MaxFileSize. A notification is shown when either check fails. An
 * accepted file sets FileState to NewFile, publishes the name and file through two-way bound
 * parameters, then raises OnUploaded. Removing sets the state to Removed and clears the name and
 * file before OnRemove. Viewing a new file goes to a script, and other files go to OnView. Each
 * binding setter raises its changed callback only when the value differs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Services;

namespace WelbeNix.Web.Components.Shared.Uploader;

public partial class Uploader
{
    #region Fields

    [Parameter]
    public bool IsInFormGroup { get; set; } = true;

    [Parameter]
    public string FormGroupCssClass { get; set; } = string.Empty;

    [Parameter]
    public string LabelText { get; set; } = string.Empty;

    [Parameter]
    public string CssClass { get; set; } = string.Empty;

    [Parameter]
    public FileFormatEnum FileFormat { get; set; } = FileFormatEnum.Photo;

    [Parameter]
    public string CaptureMode { get; set; } = "environment";

    /// <summary>
    /// The limit is in bytes. The error message divides it by 1,000,000 with integer division, so
    /// 5,500,000 shows as 5.
    /// </summary>
    [Parameter]
    public int MaxFileSize { get; set; } = Constants.MaxFileSize;

    [Parameter]
    public bool AllowToRemove { get; set; } = true;

    [Parameter]
    public EventCallback OnView { get; set; }

    [Parameter]
    public EventCallback OnRemove { get; set; }

    [Parameter]
    public EventCallback OnUploaded { get; set; }

    [Parameter]
    public FileStateEnum FileState { get; set; } = FileStateEnum.ExistingFile;

    [Parameter]
    public EventCallback<FileStateEnum> FileStateChanged { get; set; }

    [Parameter]
    public string UserFileName { get; set; } = string.Empty;

    [Parameter]
    public EventCallback<string> UserFileNameChanged { get; set; }

    [Parameter]
    public EventCallback<IBrowserFile> UploadedFileChanged { get; set; }

    [Parameter]
    public bool IsRequired { get; set; }

    [Parameter]
    public IBrowserFile? UploadedFile { get; set; }

    [Parameter]
    public bool HasError { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }

    [Parameter]
    public bool IsDisabled { get; set; }

    [Inject]
    private IJavascriptService JavascriptService { get; set; } = default!;

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;

    /// <summary>
    /// Generated once per instance, giving each uploader its own Id for the download script.
    /// </summary>
    protected string Id { get; set; } = $"Uploader_{GuidHelper.GenerateWithoutHyphen()}";

    #endregion

    protected async Task ViewAsync()
    {
        // View and remove do nothing unless FileState.HasFileState accepts the current state.
        if (!GaldeZa.Enums.FileState.HasFileState(FileState))
        {
            return;
        }

        if (FileState == FileStateEnum.NewFile)
        {
            // A new file is opened by the uploaders.downloadNewfile script using this component's
            // Id and the file name. Other states leave viewing to the parent through OnView.
            await JsRuntime.InvokeVoidAsync("uploaders.downloadNewfile", Id, UserFileName);
        }
        else
        {
            await OnView.InvokeAsync();
        }
    }

    protected async Task RemoveAsync()
    {
        if (!GaldeZa.Enums.FileState.HasFileState(FileState))
        {
            return;
        }

        // The state, name and file are updated in this order, each raising its own callback.
        // OnRemove comes last, so the parent sees all three already cleared.
        await SetFileStateAsync(FileStateEnum.Removed);
        await SetUserFileNameAsync(string.Empty);
        await SetUploadedFileAsync(null);

        await OnRemove.InvokeAsync();
    }

    protected async Task UploadAsync(InputFileChangeEventArgs e)
    {
        // Null or empty input, including a zero-byte file, is dropped silently with no
        // notification.
        if (e == null)
        {
            return;
        }

        if (e.File == null)
        {
            return;
        }

        if (e.File.Name == null)
        {
            return;
        }

        if (e.File.ContentType == null)
        {
            return;
        }

        if (e.File.Size == 0)
        {
            return;
        }

        // Vérification du format
        if (!GaldeZa.Enums.FileFormat.GetMimeTypes(FileFormat).Contains(e.File.ContentType.ToLower()))
        {
            // Only the browser's content type is lowercased before the lookup.
            await JavascriptService.ShowNotificationAsync("Le fichier sélectionné n'est pas valide.", "Format de fichier incorrect", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        // Vérification de la taille
        if (e.File.Size > MaxFileSize)
        {
            await JavascriptService.ShowNotificationAsync($"Le fichier doit faire moins de {(MaxFileSize / 1000000).Format()} Mo.", "Fichier trop volumineux", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        try
        {
            // Aperçu du fichier sélectionné
            await SetFileStateAsync(FileStateEnum.NewFile);
            await SetUserFileNameAsync(e.File.Name);
            await SetUploadedFileAsync(e.File);

            // Validation de l'uploader
            await OnUploaded.InvokeAsync();
        }
        catch (Exception ex)
        {
            // Exceptions from the binding callbacks or OnUploaded are only written to the console,
            // and values already set before the failure stay set.
            Console.WriteLine($"{e.File.Name} : {ex.Message}");
        }
    }

    public void SetErrorState(bool hasError)
    {
        HasError = hasError;
        StateHasChanged();
    }

    public void SetReadOnly(bool isReadOnly)
    {
        IsReadOnly = isReadOnly;
        StateHasChanged();
    }

    public void SetDisabled(bool isDisabled)
    {
        IsDisabled = isDisabled;
        StateHasChanged();
    }

    private async Task SetFileStateAsync(FileStateEnum value)
    {
        if (value != FileState)
        {
            FileState = value;
            await FileStateChanged.InvokeAsync(FileState);
        }
    }

    private async Task SetUserFileNameAsync(string value)
    {
        if (value != UserFileName)
        {
            UserFileName = value;
            await UserFileNameChanged.InvokeAsync(UserFileName);
        }
    }

    private async Task SetUploadedFileAsync(IBrowserFile? value)
    {
        // This is a reference comparison, so passing the same IBrowserFile again raises nothing,
        // and neither does going from null to null.
        if (value != UploadedFile)
        {
            UploadedFile = value;
            await UploadedFileChanged.InvokeAsync(UploadedFile);
        }
    }
}
