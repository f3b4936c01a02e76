/*
 * Turns a file's upload state into the CSS class that marks it in a multi-file uploader, with one
 * "state-" class for each member from None through Error; a value outside those members gets an
 * empty string.
 */
namespace GaldeZa.Enums
{
    public static class MultiUploaderFileState
    {
        public static string ToCssClass(MultiUploaderFileStateEnum multiUploaderFileState)
        {
            switch (multiUploaderFileState)
            {
                case MultiUploaderFileStateEnum.None:
                    return "state-none";
                case MultiUploaderFileStateEnum.Pending:
                    return "state-pending";
                case MultiUploaderFileStateEnum.Uploading:
                    return "state-uploading";
                case MultiUploaderFileStateEnum.Uploaded:
                    return "state-uploaded";
                case MultiUploaderFileStateEnum.Error:
                    return "state-error";
                default:
                    return string.Empty;
            }
        }
    }
}
