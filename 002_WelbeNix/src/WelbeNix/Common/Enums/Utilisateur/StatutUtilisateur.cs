/*
 * Provides display labels for user account statuses and builds a selectable status list in which
 * the caller chooses, flag by flag, which statuses appear. The All, Empty and None sentinel
 * entries come first when requested, then the chosen statuses as key/label pairs from
 * ToGenericStringItem.
 */
using GaldeZa.Enums;
using GaldeZa.Models;

namespace WelbeNix.Common.Enums.Utilisateur;

public static class StatutUtilisateur
{
    /// <summary>
    /// Labels are French display text; a value outside the five known states yields an empty
    /// string.
    /// </summary>
    public static string ToString(StatutUtilisateurEnum statutUtilisateur) =>
        statutUtilisateur switch
        {
            StatutUtilisateurEnum.AValider => "A valider",
            StatutUtilisateurEnum.Actif => "Actif",
            StatutUtilisateurEnum.Anomalie => "Anomalie",
            StatutUtilisateurEnum.Inactif => "Inactif",
            StatutUtilisateurEnum.Refuse => "Refusé",
            _ => string.Empty
        };

    /// <summary>
    /// The key is the status's numeric value as decimal text, so a status with value 2 produces key
    /// "2" paired with its label.
    /// </summary>
    public static GenericStringItem ToGenericStringItem(StatutUtilisateurEnum statutUtilisateur) =>
        new GenericStringItem(((byte)statutUtilisateur).ToString(), ToString(statutUtilisateur));

    /// <summary>
    /// Unlike the application-status list, this one does not enumerate the enum: only the four
    /// flagged statuses can appear, so Refuse, though ToString labels it, is never listed here.
    /// </summary>
    public static List<GenericStringItem> ToListOfGenericStringItem(bool statutUtilisateurAValiderIs,
                                                                    bool statutUtilisateurActifIs,
                                                                    bool statutUtilisateurAnomalieIs,
                                                                    bool statutUtilisateurInactifIs,
                                                                    bool addAll = false,
                                                                    bool addEmpty = false,
                                                                    bool addNone = false)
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

        // Statuses are appended in the fixed order AValider, Actif, Anomalie, Inactif; with every
        // flag false and no sentinels requested, the result is an empty list, not null.
        if (statutUtilisateurAValiderIs)
        {
            list.Add(ToGenericStringItem(StatutUtilisateurEnum.AValider));
        }

        if (statutUtilisateurActifIs)
        {
            list.Add(ToGenericStringItem(StatutUtilisateurEnum.Actif));
        }

        if (statutUtilisateurAnomalieIs)
        {
            list.Add(ToGenericStringItem(StatutUtilisateurEnum.Anomalie));
        }

        if (statutUtilisateurInactifIs)
        {
            list.Add(ToGenericStringItem(StatutUtilisateurEnum.Inactif));
        }

        return list;
    }
}
