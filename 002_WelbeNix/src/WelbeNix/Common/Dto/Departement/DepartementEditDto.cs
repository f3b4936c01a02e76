/*
 * Holds a department's Guid, name and validity id, with a fresh Guid per instance. ToString
 * returns only the name, so a new instance prints as an empty string.
 */
namespace WelbeNix.Common.Dto.Departement;

public class DepartementEditDto
{
    public Guid DepartementUid { get; set; } = Guid.NewGuid();
    public string DepartementNom { get; set; } = string.Empty;
    public int DepartementValiditeId { get; set; } = 0;

    public override string ToString()
    {
        return DepartementNom;
    }
}
