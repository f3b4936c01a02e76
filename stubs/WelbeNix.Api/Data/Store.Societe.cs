// Stand-in for the WelbeNix API server: sociétés and their agences.
using WelbeNix.Common.Dto.Societe;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<SocieteEditDto> Societes { get; } = new();
    public List<SocieteAgenceEditDto> SocieteAgences { get; } = new();
}
