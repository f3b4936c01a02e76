/*
 * Gives each application-request status a French display label and builds lists of
 * GenericStringItem key/label pairs, where the key is the status's numeric value as text.
 * ToListOfGenericStringItem puts the optional All, Empty and None entries first, then one entry
 * per enum member, built through ToGenericStringItem and ToString.
 */
using GaldeZa.Enums;
using GaldeZa.Models;

namespace WelbeNix.Common.Enums.StatutUtilisateurApplication;

public static class StatutUtilisateurApplication
{
    /// <summary>
    /// Members without an arm here fall through to the empty string, so a new enum member is still
    /// listed, but with a blank label until an arm is added.
    /// </summary>
    public static string ToString(StatutUtilisateurApplicationEnum statutUtilisateurApplication) =>
        statutUtilisateurApplication switch
        {
            StatutUtilisateurApplicationEnum.EnAttenteValidationManager => "En attente validation manager",
            StatutUtilisateurApplicationEnum.EnAttenteActivation => "En attente d'activation",
            StatutUtilisateurApplicationEnum.Realise => "Application activée",
            StatutUtilisateurApplicationEnum.Refuse => "Demande refusée",
            StatutUtilisateurApplicationEnum.Annule => "Demande annulée",
            _ => string.Empty
        };

    public static GenericStringItem ToGenericStringItem(StatutUtilisateurApplicationEnum statutUtilisateurApplication) =>
        new GenericStringItem(((byte)statutUtilisateurApplication).ToString(), ToString(statutUtilisateurApplication));

    public static List<GenericStringItem> ToListOfGenericStringItem(bool addAll = false,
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

        // Enum.GetValues yields members ordered by underlying value, not by declaration order, and
        // that order becomes the list order.
        foreach (var statut in (StatutUtilisateurApplicationEnum[])Enum.GetValues(typeof(StatutUtilisateurApplicationEnum)))
        {
            list.Add(ToGenericStringItem(statut));
        }

        return list;
    }
}
