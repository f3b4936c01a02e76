// Stand-in for the WelbeNix API server: PF (utilisateur PF).
using WelbeNix.Common.Dto.PfUtilisateur;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<PfUtilisateurEditDto> PfUtilisateurs { get; } = new();
}
