/*
 * Holds one file in a multi-file upload: an id made of a fixed prefix plus a value from
 * GuidHelper.GenerateWithoutHyphen, a state that starts at None, the user's file name, the content
 * type, and bytes that stay null until assigned.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;

namespace GaldeZa.Models
{
    public class MultiUploaderFile
    {
        public string FileId { get; set; }
        public MultiUploaderFileStateEnum State { get; set; }
        public string UserFileName { get; set; }
        public string ContentType { get; set; }
        public byte[]? UploadedBytes { get; set; }

        public MultiUploaderFile()
        {
            this.FileId = "MultiUploaderFileId_" + GuidHelper.GenerateWithoutHyphen();
            this.State = MultiUploaderFileStateEnum.None;
            this.UserFileName = string.Empty;
            this.ContentType = string.Empty;
            this.UploadedBytes = null;
        }
    }
}
