namespace GaldeZa.Enums
{
    /// <summary>
    /// Each value is a byte starting at 1, so the default value zero is not a defined format.
    /// </summary>
    public enum InputTextFormatEnum : byte
    {
        /// <summary>
        /// Première lettre du premier mot en majuscule, les autres mots en minuscule.
        /// </summary>
        Default = 1,

        /// <summary>
        /// Premier mot en majuscule.
        /// </summary>
        UpperCase = 2,

        /// <summary>
        /// Premier mot en minuscule.
        /// </summary>
        LoweCase = 3,

        /// <summary>
        /// La première lettre de chaque mot en majuscule, les autres en minuscule.
        /// </summary>
        Capitalize = 4,

        /// <summary>
        /// Numero de téléphone (uniquement des chiffres).
        /// </summary>
        PhoneNumber = 5,

        /// <summary>
        /// Mot de passe.
        /// </summary>
        Password = 6,

        /// <summary>
        /// URL du site web.
        /// </summary>
        WebSite = 7,

        /// <summary>
        /// Email
        /// </summary>
        Email = 8
    }
}
