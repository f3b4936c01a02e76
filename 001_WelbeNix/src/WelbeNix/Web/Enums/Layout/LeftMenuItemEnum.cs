/*
 * Seven byte-backed left-menu entries numbered 1 to 7; a zero default matches no member.
 */
namespace WelbeNix.Web.Enums.Layout
{
    public enum LeftMenuItemEnum : byte
    {
        Accueil = 1,

        Utilisateur = 2,

        Document = 3,

        Actualite = 4,

        Application = 5,

        Alerte = 6,

        Popup = 7
    }
}
