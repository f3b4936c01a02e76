// Stand-in for the WelbeNix API server: what the reports read of the users (organisation, profile, state)
// and the filters shared by the reporting pages.
using GaldeZa.Models;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Data;

public partial class Store
{
    /// <summary>
    /// Users of a société (the reports are by organisation) matching the société, agence and département
    /// filters; a filter whose item is not a Guid ("-2": all) keeps everyone.
    /// </summary>
    public IEnumerable<Utilisateur> ReportingUtilisateurs(GenericStringItem? societe, GenericStringItem? societeAgence, GenericStringItem? departement) =>
        Utilisateurs.Where(x => ReportingUid(x.Societe) != Guid.Empty && ReportingMatches(societe, x.Societe) && ReportingMatches(societeAgence, x.SocieteAgence) && ReportingMatches(departement, x.Departement));

    /// <summary>The user's columns in the reports: identity, profile, state and organisation (codes, names, "Code - Nom").</summary>
    public Dictionary<string, object?> ReportingUtilisateurRow(Utilisateur utilisateur)
    {
        var societe = Societes.Find(x => x.SocieteUid == ReportingUid(utilisateur.Societe));
        var agence = SocieteAgences.Find(x => x.SocieteAgenceUid == ReportingUid(utilisateur.SocieteAgence));
        var departement = Departements.Find(x => x.DepartementUid == ReportingUid(utilisateur.Departement));
        return new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase)
        {
            ["UtilisateurUid"] = utilisateur.UtilisateurUid,
            ["UtilisateurMatriculeCode"] = utilisateur.UtilisateurMatriculeCode,
            ["UtilisateurNom"] = utilisateur.UtilisateurNom,
            ["UtilisateurPrenom"] = utilisateur.UtilisateurPrenom,
            ["UtilisateurNomComplet"] = utilisateur.UtilisateurNomComplet,
            ["ProfilUtilisateurNom"] = ProfilUtilisateur.ToString(utilisateur.ProfilUtilisateurId),
            ["StatutUtilisateurNom"] = StatutUtilisateur.ToString(utilisateur.StatutUtilisateurId),
            ["SocieteUid"] = ReportingUid(utilisateur.Societe),
            ["SocieteCode"] = societe?.SocieteCode ?? string.Empty,
            ["SocieteNom"] = societe?.SocieteNom ?? utilisateur.Societe?.Text,
            ["SocieteNomComplet"] = societe?.ToString() ?? utilisateur.Societe?.Text,
            ["SocieteAgenceUid"] = ReportingUid(utilisateur.SocieteAgence),
            ["SocieteAgenceCode"] = agence?.SocieteAgenceCode ?? string.Empty,
            ["SocieteAgenceNom"] = agence?.SocieteAgenceNom ?? utilisateur.SocieteAgence?.Text,
            ["SocieteAgenceNomComplet"] = agence?.ToString() ?? utilisateur.SocieteAgence?.Text,
            ["DepartementNom"] = departement?.DepartementNom ?? utilisateur.Departement?.Text,
        };
    }

    /// <summary>The year chosen in a report (the current year when none).</summary>
    public static int ReportingYear(GenericStringItem? annee) => int.TryParse(annee?.Id, out var year) && year > 0 ? year : DateTime.Today.Year;

    /// <summary>The month chosen in a report, null for all ("-2").</summary>
    public static int? ReportingMonth(GenericStringItem? mois) => int.TryParse(mois?.Id, out var month) && month is >= 1 and <= 12 ? month : null;

    public static Guid ReportingUid(GenericStringItem? item) => Guid.TryParse(item?.Id, out var uid) ? uid : Guid.Empty;

    private static bool ReportingMatches(GenericStringItem? filter, GenericStringItem? value) =>
        filter == null || !filter.IsValidAndNotEmptyGuid() || ReportingUid(filter) == ReportingUid(value);
}
