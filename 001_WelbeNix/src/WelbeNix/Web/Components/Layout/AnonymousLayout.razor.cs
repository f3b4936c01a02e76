/*
 * Declares the two parameters this layout accepts: a callback carrying a UtilisateurSessionDto and
 * the child content it wraps.
 */
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Components.Layout
{
    public partial class AnonymousLayout
    {
        [Parameter]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; } = default!;
    }
}
