/*
 * Maps each InputTextFormatEnum value to what a text input needs: CSS classes, the HTML input type
 * and two text transforms. Format applies only the case changes (upper, lower, capitalize) and
 * leaves every other format as typed. FinalFormat also runs the phone number, web site and email
 * clean-ups from StringHelper. Password text passes through both transforms unchanged. All four
 * switches end in a default that returns an empty string, so a value outside the listed members
 * yields "" rather than an exception.
 */
using GaldeZa.Helpers;

namespace GaldeZa.Enums
{
    public static class InputTextFormat 
    {
        /// <summary>
        /// Returns a space-separated class list. The phone number, password, web site and email
        /// formats add an icon class beside the text class; for example, Email gives "txt-mail
        /// ico-letter-black".
        /// </summary>
        public static string ToCssClass(InputTextFormatEnum inputTextFormat)
        {
            switch (inputTextFormat)
            {
                case InputTextFormatEnum.Default:
                    return string.Empty;
                case InputTextFormatEnum.UpperCase:
                    return "txt-uppercase";
                case InputTextFormatEnum.LoweCase:
                    return "txt-lowercase";
                case InputTextFormatEnum.Capitalize:
                    return "txt-capitalize";
                case InputTextFormatEnum.PhoneNumber:
                    return "txt-phonenumber ico-phone-black";
                case InputTextFormatEnum.Password:
                    return "txt-password ico-lock-black";
                case InputTextFormatEnum.WebSite:
                    return "txt-website ico-lien-externe-black";
                case InputTextFormatEnum.Email:
                    return "txt-mail ico-letter-black";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Null, empty or whitespace-only text is returned as given, so null stays null. Otherwise
        /// UpperCase and LoweCase use ToUpper and ToLower, which follow the current culture, and
        /// Capitalize is handed to StringHelper.Capitalize; for example, "hello" with UpperCase
        /// gives "HELLO".
        /// </summary>
        public static string Format(string text, InputTextFormatEnum inputTextFormat)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            switch (inputTextFormat)
            {
                case InputTextFormatEnum.Default:
                    return text;
                case InputTextFormatEnum.UpperCase:
                    return text.ToUpper();
                case InputTextFormatEnum.LoweCase:
                    return text.ToLower();
                case InputTextFormatEnum.Capitalize:
                    return StringHelper.Capitalize(text);
                case InputTextFormatEnum.PhoneNumber:
                    return text;
                case InputTextFormatEnum.Password:
                    return text;
                case InputTextFormatEnum.WebSite:
                    return text;
                case InputTextFormatEnum.Email:
                    return text;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same null and whitespace rule and the same case changes as Format. PhoneNumber,
        /// WebSite and Email text is also passed to the matching StringHelper method, so for those
        /// three formats the result can differ from Format.
        /// </summary>
        public static string FinalFormat(string text, InputTextFormatEnum inputTextFormat)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            switch (inputTextFormat)
            {
                case InputTextFormatEnum.Default:
                    return text;
                case InputTextFormatEnum.UpperCase:
                    return text.ToUpper();
                case InputTextFormatEnum.LoweCase:
                    return text.ToLower();
                case InputTextFormatEnum.Capitalize:
                    return StringHelper.Capitalize(text);
                case InputTextFormatEnum.PhoneNumber:
                    return StringHelper.FormatPhoneNumber(text);
                case InputTextFormatEnum.Password:
                    return text;
                case InputTextFormatEnum.WebSite:
                    return StringHelper.FormatWebSite(text);
                case InputTextFormatEnum.Email:
                    return StringHelper.FormatEmail(text);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only Password maps to the "password" input type and every other listed format uses
        /// "text", so the phone, web site and email formats differ only through ToCssClass and
        /// FinalFormat.
        /// </summary>
        public static string ToInputType(InputTextFormatEnum inputTextFormat)
        {
            switch (inputTextFormat)
            {
                case InputTextFormatEnum.Default:
                    return "text";
                case InputTextFormatEnum.UpperCase:
                    return "text";
                case InputTextFormatEnum.LoweCase:
                    return "text";
                case InputTextFormatEnum.Capitalize:
                    return "text";
                case InputTextFormatEnum.PhoneNumber:
                    return "text";
                case InputTextFormatEnum.Password:
                    return "password";
                case InputTextFormatEnum.WebSite:
                    return "text";
                case InputTextFormatEnum.Email:
                    return "text";
                default:
                    return string.Empty;
            }
        }
    }
}
