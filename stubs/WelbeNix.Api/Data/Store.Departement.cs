// Stand-in for the WelbeNix API server: départements.
using WelbeNix.Common.Dto.Departement;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<DepartementEditDto> Departements { get; } = new();
}
