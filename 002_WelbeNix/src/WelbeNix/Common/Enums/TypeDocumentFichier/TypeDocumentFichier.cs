/*
 * Maps document-file types to display labels and to GenericStringItem pairs keyed by the numeric
 * value as text, and builds a list with optional All, Empty and None entries ahead of every enum
 * member.
 */
using GaldeZa.Enums;
using GaldeZa.Models;

namespace WelbeNix.Common.Enums.TypeDocumentFichier;

public static class TypeDocumentFichier
{
    public static string ToString(TypeDocumentFichierEnum typeDocumentFichier) =>
        typeDocumentFichier switch
        {
            TypeDocumentFichierEnum.Document => "Document",
            TypeDocumentFichierEnum.VideoYoutube => "Video Youtube",
            _ => string.Empty
        };

    /// <summary>
    /// Declared with this, so it can also be called as value.ToGenericStringItem(); the list
    /// builder below uses the static form. A member whose value is 1 gets key "1".
    /// </summary>
    public static GenericStringItem ToGenericStringItem(this TypeDocumentFichierEnum typeDocumentFichier) =>
        new GenericStringItem(((byte)typeDocumentFichier).ToString(), ToString(typeDocumentFichier));

    public static List<GenericStringItem> ToListOfGenericStringItem(bool addAll = false,
                                                                    bool addEmpty = false,
                                                                    bool addNone = false)
    {
        List<GenericStringItem> list = new();

        if (addAll)
        {
            // Sentinel entries come in the fixed order All, Empty, None, each built with
            // GenderEnum.Male, and always precede the type entries.
            list.Add(GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.All, GenderEnum.Male));
        }

        if (addEmpty)
        {
            list.Add(GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.Empty, GenderEnum.Male));
        }

        if (addNone)
        {
            list.Add(GaldeZa.Constants.Constants.ToGenericStringItem(GaldeZa.Constants.Constants.None, GenderEnum.Male));
        }

        foreach (var typeDocumentFichier in (TypeDocumentFichierEnum[])Enum.GetValues(typeof(TypeDocumentFichierEnum)))
        {
            list.Add(ToGenericStringItem(typeDocumentFichier));
        }

        return list;
    }
}
