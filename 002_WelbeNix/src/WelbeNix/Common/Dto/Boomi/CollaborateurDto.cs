/*
 * Describes one collaborator as flat strings: Societe and Agence codes, Pf code, department,
 * matricule, names, function, contacts, manager mail and comment.
 */
namespace WelbeNix.Common.Dto.Boomi;

public class CollaborateurDto
{
    public string CodeSociete { get; set; } = string.Empty;
    public string CodeAgence { get; set; } = string.Empty;
    public string CodePf { get; set; } = string.Empty;
    public string Departement { get; set; } = string.Empty;
    public string Matricule { get; set; } = string.Empty;
    public string Nom { get; set; } = string.Empty;
    public string Prenom { get; set; } = string.Empty;
    public string Fonction { get; set; } = string.Empty;
    public string Mail { get; set; } = string.Empty;
    public string Tel { get; set; } = string.Empty;
    /// <summary>
    /// DateEntree is set to today's date when the object is constructed. DateSortie stays null, so
    /// a missing exit date is distinct from any real date.
    /// </summary>
    public DateTime DateEntree { get; set; } = DateTime.Today;
    public DateTime? DateSortie { get; set; } = null;
    public string ManagerMail { get; set; } = string.Empty;
    public string Commentaire { get; set; } = string.Empty;
}
