/*
 * Blazor component that gathers several browser-selected files into the Files list and reads each
 * accepted file fully into memory. It lets the user download or remove an entry by its FileId, and
 * lets the parent switch its error, read-only and disabled states. UploadAsync filters files by
 * the MIME types of FileFormat and by MaxFileSize, shows a page loading overlay while reading, and
 * raises OnUploaded only when the list grew.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace WelbeNix.Web.Components.Shared.MultiUploader
{
    public partial class MultiUploader : ComponentBase
    {
        #region INJECT

        [Inject] private IJavascriptService JavascriptService { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }

        #endregion

        #region PARAMETRES

        [Parameter] public EventCallback OnView { get; set; }
        [Parameter] public EventCallback OnRemove { get; set; }
        [Parameter] public EventCallback OnUploaded { get; set; }
        [Parameter] public EventCallback<string> UserFileNameChanged { get; set; }
        [Parameter] public EventCallback<FileStateEnum> FileStateChanged { get; set; }
        [Parameter] public EventCallback<IBrowserFile?> UploadedFileChanged { get; set; }
        [Parameter] public bool IsInFormGroup { get; set; }
        [Parameter] public string FormGroupCssClass { get; set; }
        [Parameter] public string LabelText { get; set; }
        [Parameter] public bool IsRequired { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public FileFormatEnum FileFormat { get; set; }
        [Parameter] public string CaptureMode { get; set; }
        [Parameter] public int MaxFileSize { get; set; }
        /// <summary>
        /// Remove and UploadAsync change this list in place, so a list passed in by the parent sees
        /// every addition and removal.
        /// </summary>
        [Parameter] public List<MultiUploaderFile> Files { get; set; }
        [Parameter] public bool HasError { get; set; }
        [Parameter] public bool IsReadOnly { get; set; }
        [Parameter] public bool IsDisabled { get; set; }

        #endregion

        #region DONNEES

        /// <summary>
        /// Built once per instance from a hyphen-free GUID, so each uploader on a page gets its own
        /// id.
        /// </summary>
        protected string Id { get; set; }

        #endregion

        #region INIT

        public MultiUploader()
        {
            IsInFormGroup = true;
            FormGroupCssClass = string.Empty;
            LabelText = string.Empty;
            IsRequired = false;
            CssClass = string.Empty;
            FileFormat = FileFormatEnum.Photo;
            CaptureMode = "environment";
            MaxFileSize = Constants.MaxFileSize;
            Files = new List<MultiUploaderFile>();
            HasError = false;
            IsReadOnly = false;
            IsDisabled = false;
            Id = $"MultiUploader_{GuidHelper.GenerateWithoutHyphen()}";
        }

        #endregion

        #region GERERS

        protected async Task ViewAsync(string fileId)
        {
            // Instance string Equals compares ordinally, so the FileId match is case-sensitive,
            // and Find returns the first match.
            MultiUploaderFile? file = Files.Find(x => x.FileId.Equals(fileId));

            if (file == null) return;

            // A content type of "image/png" gives "data:image/png;base64," followed by the encoded
            // bytes, which the script downloads under the user's file name.
            string content = $"data:{file.ContentType};base64,{Convert.ToBase64String(file.UploadedBytes)}";

            await JsRuntime.InvokeVoidAsync("multiuploaders.downloadBase64", content, file.UserFileName);
        }

        protected void Remove(string fileId)
        {
            MultiUploaderFile? file = Files.Find(x => x.FileId.Equals(fileId));

            if (file == null) return;

            Files.Remove(file);

            // The callback is started but not awaited, because Remove is synchronous.
            OnRemove.InvokeAsync();
        }

        protected async Task UploadAsync(InputFileChangeEventArgs e)
        {
            if (e == null) return;

            // Taken before any additions so the final comparison can tell whether any file was
            // accepted.
            int fileCount = Files.Count;

            await JavascriptService.ShowPageLoadingAsync();

            // Passing int.MaxValue lifts the default file count limit, above which
            // GetMultipleFiles throws.
            foreach (IBrowserFile? file in e.GetMultipleFiles(int.MaxValue))
            {
                // A file is skipped silently if its name or content type is null, its size is
                // zero, its lowercased type is not allowed for FileFormat, or it exceeds
                // MaxFileSize.
                if (file is { Name: not null, ContentType: not null, Size: > 0 } && GaldeZa.Enums.FileFormat.GetMimeTypes(FileFormat).Contains(file.ContentType.ToLower()) && file.Size <= MaxFileSize)
                {
                    byte[] uploadedBytes = new byte[file.Size];

                    // The stream limit equals the file size, so the default read cap does not
                    // reject larger accepted files, and ReadExactlyAsync fills the whole buffer.
                    await file.OpenReadStream(file.Size).ReadExactlyAsync(uploadedBytes);

                    try
                    {
                        Files.Add(new MultiUploaderFile
                        {
                            State = MultiUploaderFileStateEnum.None, UserFileName = file.Name,
                            ContentType = file.ContentType, UploadedBytes = uploadedBytes
                        });
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine($"{file.Name} : {exp.Message}");
                    }
                }
            }

            await JavascriptService.HidePageLoadingAsync();

            // For example, going from 2 entries to 3 fires OnUploaded, while a batch where every
            // file was rejected fires nothing.
            if (fileCount != Files.Count)
            {
                await OnUploaded.InvokeAsync();
            }
        }

        /// <summary>
        /// The value holds until the parent next supplies this parameter, and StateHasChanged
        /// re-renders right away.
        /// </summary>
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

        #endregion
    }
}
