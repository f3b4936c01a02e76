/*
 * Labels user profiles and builds the list of profiles the current session user may pick from.
 * ToListOfGenericStringItem adds the optional All, Empty and None entries, then only the profiles
 * allowed for the session's own profile, each turned into a key/label pair by ToGenericStringItem.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Common.Enums.Utilisateur;

public static class ProfilUtilisateur
{
    public static string ToString(ProfilUtilisateurEnum profilUtilisateur) =>
        profilUtilisateur switch
        {
            ProfilUtilisateurEnum.Utilisateur => "Utilisateur",
            ProfilUtilisateurEnum.Manager => "Manager",
            ProfilUtilisateurEnum.Administrateur => "Administrateur",
            _ => string.Empty
        };

    public static GenericStringItem ToGenericStringItem(ProfilUtilisateurEnum profilUtilisateur) =>
        new GenericStringItem(((byte)profilUtilisateur).ToString(), ToString(profilUtilisateur));

    public static List<GenericStringItem> ToListOfGenericStringItem(UtilisateurSessionDto utilisateurSessionDto, bool addAll = false, bool addEmpty = false, bool addNone = false)
    {
        List<GenericStringItem> list = new();

        if (addAll)
        {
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

        // The session profile's Id is converted with ToByte and compared to the enum value. An
        // administrator gets all three profiles, a manager gets Utilisateur and Manager, and any
        // other profile, Utilisateur included, gets no profile entries, leaving only the requested
        // sentinels or an empty list. A null utilisateurSessionDto throws a NullReferenceException
        // here.
        if (utilisateurSessionDto.ProfilUtilisateur.Id.ToByte() == (byte)ProfilUtilisateurEnum.Administrateur)
        {
            list.Add(ToGenericStringItem(ProfilUtilisateurEnum.Utilisateur));
            list.Add(ToGenericStringItem(ProfilUtilisateurEnum.Manager));
            list.Add(ToGenericStringItem(ProfilUtilisateurEnum.Administrateur));
        }
        else if (utilisateurSessionDto.ProfilUtilisateur.Id.ToByte() == (byte)ProfilUtilisateurEnum.Manager)
        {
            list.Add(ToGenericStringItem(ProfilUtilisateurEnum.Utilisateur));
            list.Add(ToGenericStringItem(ProfilUtilisateurEnum.Manager));
        }

        return list;
    }
}
