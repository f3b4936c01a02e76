// Stand-in for the WelbeNix API server: portal popups and the users who asked not to see them again.
using WelbeNix.Common.Dto.Popup;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<PopupEditDto> Popups { get; } = new();
    public List<PopupUtilisateurEditDto> PopupUtilisateurs { get; } = new();
}
