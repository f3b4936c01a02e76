/*
 * Lets the user pick, preview, remove and rotate a photo, and browse a gallery of large images.
 * UploadAsync checks the picked file's type and size, then reads it into a base64 data URL that
 * serves as both the thumbnail and the large image. ViewAsync, PreviousAsync and NextAsync move a
 * cursor, CurrentLargeFileUrl, through GalleryLargeFileUrls and set the viewer's previous and next
 * flags. State, file name and file are pushed to the parent through the private Set helpers, which
 * raise their Changed callbacks only when the value really changes.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace WelbeNix.Web.Components.Shared.PhotoUploader;

public partial class PhotoUploader : ComponentBase
{
    // Paramètres de composant
    [Parameter]
    public bool IsInFormGroup { get; set; } = true;

    [Parameter]
    public string FormGroupCssClass { get; set; } = string.Empty;

    [Parameter]
    public string LabelText { get; set; } = string.Empty;

    [Parameter]
    public string CssClass { get; set; } = string.Empty;

    [Parameter]
    public string ThumbnailHeight { get; set; } = "200px";

    [Parameter]
    public string ThumbnailFileUrl { get; set; } = string.Empty;

    [Parameter]
    public string LargeFileUrl { get; set; } = string.Empty;

    [Parameter]
    public FileFormatEnum FileFormat { get; set; } = FileFormatEnum.Photo;

    [Parameter]
    public string CaptureMode { get; set; } = "environment";

    [Parameter]
    public int MaxFileSize { get; set; } = Constants.MaxFileSize; // En octets

    [Parameter]
    public bool AllowToRemove { get; set; } = true;

    [Parameter]
    public bool AllowToRotate { get; set; } = true;

    /// <summary>
    /// Ordered URLs that the viewer's previous and next buttons walk through; LargeFileUrl is
    /// looked up in this list to find the start position.
    /// </summary>
    [Parameter]
    public List<string> GalleryLargeFileUrls { get; set; } = [];

    // Paramètres de composant liés
    [Parameter]
    public FileStateEnum FileState { get; set; } = FileStateEnum.NoFile;

    [Parameter]
    public string UserFileName { get; set; } = string.Empty;

    // Paramètres liés en entrée
    [Parameter]
    public bool IsRequired { get; set; } = false;

    [Parameter]
    public IBrowserFile? UploadedFile { get; set; }

    [Parameter]
    public bool HasError { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; } = false;

    [Parameter]
    public bool IsDisabled { get; set; } = false;

    // Callbacks
    [Parameter]
    public EventCallback OnView { get; set; }

    [Parameter]
    public EventCallback OnRemove { get; set; }

    [Parameter]
    public EventCallback OnRotate { get; set; }

    [Parameter]
    public EventCallback OnUploaded { get; set; }

    [Parameter]
    public EventCallback OnPrevious { get; set; }

    [Parameter]
    public EventCallback OnNext { get; set; }

    // Callbacks paramètres liés
    [Parameter]
    public EventCallback<string> UserFileNameChanged { get; set; }

    [Parameter]
    public EventCallback<FileStateEnum> FileStateChanged { get; set; }

    [Parameter]
    public EventCallback<IBrowserFile?> UploadedFileChanged { get; set; }

    // Injections
    [Inject]
    private IJavascriptService JavascriptService { get; set; } = null!;

    [Inject]
    private IAppSettingsService AppSettingsService { get; set; } = null!;

    // Paramètres et propriétés protégées
    protected string Id { get; set; } = "PhotoUploader_" + GuidHelper.GenerateWithoutHyphen();

    protected bool PhotoViewerShowPrevious { get; set; } = false;

    protected bool PhotoViewerShowNext { get; set; } = false;

    protected string PhotoViewerLargeFileUrl { get; set; } = string.Empty;

    protected string CurrentLargeFileUrl { get; set; } = string.Empty;

    // Procédures protégées
    protected async Task ViewAsync()
    {
        // Viewing is refused when the current state has no file, or when there is no large URL.
        if (!GaldeZa.Enums.FileState.HasFileState(FileState))
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(LargeFileUrl))
        {
            return;
        }

        // Example: with three gallery URLs and LargeFileUrl at position 0, Previous is hidden and
        // Next is shown; at position 2, only Previous is shown.
        var index = GalleryLargeFileUrls.IndexOf(LargeFileUrl);

        CurrentLargeFileUrl = LargeFileUrl;
        PhotoViewerShowPrevious = index > 0;
        PhotoViewerShowNext = index < (GalleryLargeFileUrls.Count - 1);
        PhotoViewerLargeFileUrl = GetFinalUrl(CurrentLargeFileUrl);

        await OnView.InvokeAsync();
    }

    protected async Task PreviousAsync()
    {
        // The cursor is used once it is set; otherwise navigation starts from LargeFileUrl.
        var index = string.IsNullOrEmpty(CurrentLargeFileUrl)
            ? GalleryLargeFileUrls.IndexOf(LargeFileUrl)
            : GalleryLargeFileUrls.IndexOf(CurrentLargeFileUrl);

        // The index must be above 0 here, which the viewer ensures by showing Previous only when
        // PhotoViewerShowPrevious is true; otherwise the list indexer throws.
        index--;

        CurrentLargeFileUrl = GalleryLargeFileUrls[index];
        PhotoViewerShowPrevious = index > 0;
        PhotoViewerShowNext = index < (GalleryLargeFileUrls.Count - 1);
        PhotoViewerLargeFileUrl = GetFinalUrl(CurrentLargeFileUrl);

        await OnPrevious.InvokeAsync();
    }

    protected async Task NextAsync()
    {
        var index = string.IsNullOrEmpty(CurrentLargeFileUrl)
            ? GalleryLargeFileUrls.IndexOf(LargeFileUrl)
            : GalleryLargeFileUrls.IndexOf(CurrentLargeFileUrl);

        // The index must stay below the gallery count, which depends on Next being shown only when
        // PhotoViewerShowNext is true.
        index++;

        CurrentLargeFileUrl = GalleryLargeFileUrls[index];
        PhotoViewerShowPrevious = index > 0;
        PhotoViewerShowNext = index < (GalleryLargeFileUrls.Count - 1);
        PhotoViewerLargeFileUrl = GetFinalUrl(CurrentLargeFileUrl);

        await OnNext.InvokeAsync();
    }

    protected async Task RemoveAsync()
    {
        if (!GaldeZa.Enums.FileState.HasFileState(FileState))
        {
            return;
        }

        // Removed is a state of its own, so the parent can tell a deleted photo apart from one
        // that never existed.
        await SetFileStateAsync(FileStateEnum.Removed);

        await SetUserFileNameAsync(string.Empty);
        await SetUploadedFileAsync(null);
        ThumbnailFileUrl = string.Empty;
        LargeFileUrl = string.Empty;
        CurrentLargeFileUrl = string.Empty;

        await OnRemove.InvokeAsync();
    }

    protected async Task RotateAsync()
    {
        if (!GaldeZa.Enums.FileState.HasFileState(FileState))
        {
            return;
        }

        await OnRotate.InvokeAsync();
    }

    protected async Task UploadAsync(InputFileChangeEventArgs e)
    {
        if (e is null)
        {
            return;
        }

        if (e.File is null)
        {
            return;
        }

        if (e.File.Name is null)
        {
            return;
        }

        if (e.File.ContentType is null)
        {
            return;
        }

        if (e.File.Size == 0)
        {
            return;
        }

        // The content type is lowercased before it is looked up in the MIME types allowed for
        // FileFormat.
        if (!GaldeZa.Enums.FileFormat.GetMimeTypes(FileFormat).Contains(e.File.ContentType.ToLower()))
        {
            await JavascriptService.ShowNotificationAsync("Le fichier sélectionné n'est pas valide.", "Format de fichier incorrect", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        if (e.File.Size > MaxFileSize)
        {
            // Integer division rounds the shown limit down: 5,000,000 bytes shows 5 MB and
            // 1,500,000 shows 1 MB.
            await JavascriptService.ShowNotificationAsync("Le fichier doit faire moins de " + (MaxFileSize / 1000000).Format() + " Mo.", "Fichier trop volumineux", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        try
        {
            // State, name and file are sent to the parent before the bytes are read, so a failed
            // read leaves NewFile set with empty preview URLs.
            await SetFileStateAsync(FileStateEnum.NewFile);

            await SetUserFileNameAsync(e.File.Name);
            await SetUploadedFileAsync(e.File);

            // The old previews are cleared first, so a failed read does not leave the previous
            // photo on screen.
            ThumbnailFileUrl = string.Empty;
            LargeFileUrl = string.Empty;
            CurrentLargeFileUrl = string.Empty;

            var photo = new byte[e.File.Size];
            // Passing the file size as the stream's maximum lifts the default limit of
            // OpenReadStream; the whole file is held in memory.
            await e.File.OpenReadStream(e.File.Size).ReadExactlyAsync(photo);
            // Example: an image/png upload gives "data:image/png;base64,…". The same string is
            // used for the thumbnail, the large view and the cursor.
            ThumbnailFileUrl = "data:" + e.File.ContentType + ";base64," + Convert.ToBase64String(photo);
            LargeFileUrl = ThumbnailFileUrl;
            CurrentLargeFileUrl = LargeFileUrl;

            await OnUploaded.InvokeAsync();
        }
        catch (Exception ex)
        {
            // Errors are only written to the console; the user gets no notification.
            Console.WriteLine(e.File.Name + " : " + ex.Message);
        }
    }

    /// <summary>
    /// Returns an empty string for blank input and returns data URLs and non-local URLs unchanged.
    /// Only URLs that ValidationWebHelper.IsLocalUrl accepts get the API base prefixed, so
    /// "/files/a.jpg" becomes ApiUrl + "/files/a.jpg".
    /// </summary>
    protected string GetFinalUrl(string fileUrl)
    {
        if (string.IsNullOrWhiteSpace(fileUrl))
        {
            return string.Empty;
        }

        if (fileUrl.StartsWith("data:"))
        {
            return fileUrl;
        }

        if (!ValidationWebHelper.IsLocalUrl(fileUrl))
        {
            return fileUrl;
        }

        return AppSettingsService.Application.ApiUrl + fileUrl;
    }

    // Méthodes publiques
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

    // Méthodes privées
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
        // Files are compared by reference, so picking a new file always counts as a change.
        if (value != UploadedFile)
        {
            UploadedFile = value;
            await UploadedFileChanged.InvokeAsync(UploadedFile);
        }
    }
}
