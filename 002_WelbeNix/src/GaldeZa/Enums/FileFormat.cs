/*
 * Translates a FileFormatEnum into the file extensions and MIME types that belong to it, and tells
 * whether a format is an image-only kind. Each getter builds a fresh list on every call, so a
 * caller can change the returned list without affecting later results. The two lists for one
 * format are not parallel: Photo has ten extensions but five MIME types, and Zip has one extension
 * but two MIME types. Match them separately, never by index.
 */
namespace GaldeZa.Enums;

public static class FileFormat
{
    /// <summary>
    /// Extensions are lowercase and start with a dot. A value outside the switch, such as a cast 0
    /// or 14, returns an empty list rather than throwing.
    /// </summary>
    public static List<string> GetExtensions(FileFormatEnum fileFormat)
    {
        List<string> extensions = [];

        switch (fileFormat)
        {
            case FileFormatEnum.Word:
                extensions.Add(".doc");
                extensions.Add(".docx");
                break;

            case FileFormatEnum.Excel:
                extensions.Add(".xls");
                extensions.Add(".xlsx");
                break;

            case FileFormatEnum.Pdf:
                extensions.Add(".pdf");
                break;

            // Photo is the union of the Jpg, Png, Bmp, Gif and Tiff lists, plus .pjpg, .pjpeg and
            // .jfif.
            case FileFormatEnum.Photo:
                extensions.Add(".jpg");
                extensions.Add(".jpeg");
                extensions.Add(".pjpg");
                extensions.Add(".pjpeg");
                extensions.Add(".jfif");
                extensions.Add(".png");
                extensions.Add(".bmp");
                extensions.Add(".gif");
                extensions.Add(".tiff");
                extensions.Add(".tif");
                break;

            case FileFormatEnum.Jpg:
                extensions.Add(".jpg");
                extensions.Add(".jpeg");
                break;

            case FileFormatEnum.Png:
                extensions.Add(".png");
                break;

            case FileFormatEnum.Zip:
                extensions.Add(".zip");
                break;

            case FileFormatEnum.Xml:
                extensions.Add(".xml");
                break;

            // Document mixes office files, PDF, common images and zip in one list written out by
            // hand. A change to any single format is not picked up here, and .xml and .cer are not
            // included.
            case FileFormatEnum.Document:
                extensions.Add(".doc");
                extensions.Add(".docx");
                extensions.Add(".xls");
                extensions.Add(".xlsx");
                extensions.Add(".pptx");
                extensions.Add(".ppt");
                extensions.Add(".pdf");
                extensions.Add(".jpg");
                extensions.Add(".jpeg");
                extensions.Add(".png");
                extensions.Add(".bmp");
                extensions.Add(".gif");
                extensions.Add(".tiff");
                extensions.Add(".zip");
                break;

            case FileFormatEnum.Certificate:
                extensions.Add(".cer");
                break;

            case FileFormatEnum.Bmp:
                extensions.Add(".bmp");
                break;

            case FileFormatEnum.Gif:
                extensions.Add(".gif");
                break;

            case FileFormatEnum.Tiff:
                extensions.Add(".tiff");
                extensions.Add(".tif");
                break;
        }

        return extensions;
    }

    /// <summary>
    /// Mirrors GetExtensions case by case and returns the same empty list for unmatched values.
    /// List.Contains compares ordinally and case-sensitively, so compare against these lowercase
    /// strings.
    /// </summary>
    public static List<string> GetMimeTypes(FileFormatEnum fileFormat)
    {
        List<string> mimeTypes = [];

        switch (fileFormat)
        {
            case FileFormatEnum.Word:
                mimeTypes.Add("application/msword");
                mimeTypes.Add("application/vnd.openxmlformats-officedocument.wordprocessingml.document");
                break;

            case FileFormatEnum.Excel:
                mimeTypes.Add("application/vnd.ms-excel");
                mimeTypes.Add("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                break;

            case FileFormatEnum.Pdf:
                mimeTypes.Add("application/pdf");
                break;

            // Photo has one MIME type per image family, with no separate entry for .pjpg, .pjpeg
            // or .jfif beyond image/jpeg.
            case FileFormatEnum.Photo:
                mimeTypes.Add("image/jpeg");
                mimeTypes.Add("image/png");
                mimeTypes.Add("image/bmp");
                mimeTypes.Add("image/gif");
                mimeTypes.Add("image/tiff");
                break;

            case FileFormatEnum.Jpg:
                mimeTypes.Add("image/jpeg");
                break;

            case FileFormatEnum.Png:
                mimeTypes.Add("image/png");
                break;

            case FileFormatEnum.Zip:
                mimeTypes.Add("application/zip");
                mimeTypes.Add("application/x-zip-compressed");
                break;

            case FileFormatEnum.Xml:
                mimeTypes.Add("application/xml");
                break;

            // Only Document carries the two PowerPoint types, matching its .ppt and .pptx
            // extensions.
            case FileFormatEnum.Document:
                mimeTypes.Add("application/msword");
                mimeTypes.Add("application/vnd.openxmlformats-officedocument.wordprocessingml.document");
                mimeTypes.Add("application/vnd.ms-excel");
                mimeTypes.Add("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                mimeTypes.Add("application/vnd.ms-powerpoint");
                mimeTypes.Add("application/vnd.openxmlformats-officedocument.presentationml.presentation");
                mimeTypes.Add("application/pdf");
                mimeTypes.Add("image/jpeg");
                mimeTypes.Add("image/png");
                mimeTypes.Add("image/bmp");
                mimeTypes.Add("image/gif");
                mimeTypes.Add("image/tiff");
                mimeTypes.Add("application/zip");
                mimeTypes.Add("application/x-zip-compressed");
                break;

            case FileFormatEnum.Certificate:
                mimeTypes.Add("application/pkix-cert");
                mimeTypes.Add("application/x-x509-ca-cert");
                break;

            case FileFormatEnum.Bmp:
                mimeTypes.Add("image/bmp");
                break;

            case FileFormatEnum.Gif:
                mimeTypes.Add("image/gif");
                break;

            case FileFormatEnum.Tiff:
                mimeTypes.Add("image/tiff");
                break;
        }

        return mimeTypes;
    }

    /// <summary>
    /// Document returns false even though its lists include images; only the six image-only formats
    /// count.
    /// </summary>
    public static bool IsPhotoFormat(FileFormatEnum fileFormat)
    {
        return fileFormat switch
        {
            FileFormatEnum.Photo or
            FileFormatEnum.Jpg or
            FileFormatEnum.Png or
            FileFormatEnum.Bmp or
            FileFormatEnum.Gif or
            FileFormatEnum.Tiff => true,
            _ => false
        };
    }
}
