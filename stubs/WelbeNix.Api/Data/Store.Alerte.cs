// Stand-in for the WelbeNix API server: alerts.
using WelbeNix.Common.Dto.Alerte;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<AlerteEditDto> Alertes { get; } = new();
}
