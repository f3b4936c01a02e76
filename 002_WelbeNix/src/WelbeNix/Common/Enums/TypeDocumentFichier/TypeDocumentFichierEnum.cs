/*
 * Two byte-sized document kinds, 1 and 2, with the default 0 naming neither.
 */
namespace WelbeNix.Common.Enums.TypeDocumentFichier;

public enum TypeDocumentFichierEnum : byte
{
    Document = 1,
    VideoYoutube = 2,
}
