using System;

namespace GaldeZa.Helpers
{
    /// <summary>
    /// Contient des méthodes liées à la structure 'TimeSpan'.
    /// L'initialisation de cette structure peut se faire dans un 'DropDownList' pour la liste déroulante des heures.
    /// </summary>
    public static class TimeSpanHelper
    {
        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm
        /// </summary>
        /// <param name="minutes">Le nombre de minutes</param>
        /// <returns>Un format au format HH:mm</returns>
        public static string Format(int minutes)
        {
            // Minutes over 59 roll into hours, so 135 gives "02:15".
            return TimeSpanHelper.Format(TimeSpanHelper.FromMinutes(minutes));
        }

        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm
        /// </summary>
        /// <param name="hours">Le nombre d'heures</param>
        /// <param name="minutes">Le nombre de minutes</param>
        /// <returns>Un format au format HH:mm</returns>
        public static string Format(int hours, int minutes)
        {
            return TimeSpanHelper.Format(new TimeSpan(hours, minutes, 0));
        }

        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm
        /// </summary>
        /// <param name="value">Un TimeSpan</param>
        /// <returns>Un format au format HH:mm</returns>
        public static string Format(TimeSpan value)
        {
            // Hours are total hours, not the day part, so 26 hours give "26:00" instead of
            // wrapping to "02:00".
            return TimeSpanHelper.HoursPartFormat(TimeSpanHelper.GetTotalHours(value)) + ":" + TimeSpanHelper.MinutesPartFormat(value.Minutes);
        }

        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm
        /// </summary>
        /// <param name="minutes">Le nombre de minutes</param>
        /// <param name="emptyValue">La valeur à comparer pour retourner une chaine vide</param>
        /// <returns>Un format au format HH:mm</returns>
        public static string FormatEmpty(int minutes, int emptyValue = 0)
        {
            // The test is on the minute count, so 0 by default gives an empty string rather than
            // "00:00".
            if (minutes != emptyValue)
            {
                return TimeSpanHelper.Format(minutes);
            }
            return String.Empty;
        }

        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm
        /// </summary>
        /// <param name="hours">Le nombre d'heures</param>
        /// <param name="minutes">Le nombre de minutes</param>
        /// <param name="emptyValue">La valeur à comparer pour retourner une chaine vide</param>
        /// <returns>Un format au format HH:mm</returns>
        public static string FormatEmpty(int hours, int minutes, int emptyValue = 0)
        {
            // The comparison uses total minutes, so with the default emptyValue (0, 0) and (0, 0)
            // built another way both give an empty string.
            if (TimeSpanHelper.GetTotalMinutes(new TimeSpan(hours, minutes, 0)) != emptyValue)
            {
                return TimeSpanHelper.Format(hours, minutes);
            }
            return String.Empty;
        }

        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm
        /// </summary>
        /// <param name="value">Un TimeSpan</param>
        /// <param name="emptyValue">La valeur à comparer pour retourner une chaine vide</param>
        /// <returns>Un format au format HH:mm</returns>
        public static string FormatEmpty(TimeSpan value, int emptyValue = 0)
        {
            // Seconds are truncated before comparing, so a span of 30 seconds counts as 0 minutes
            // and gives an empty string.
            if (TimeSpanHelper.GetTotalMinutes(value) != emptyValue)
            {
                return TimeSpanHelper.Format(value);
            }
            return String.Empty;
        }

        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm:ss
        /// </summary>
        /// <param name="seconds">Le nombre de secondes</param>
        /// <returns>Un format au format HH:mm:ss</returns>
        public static string FormatWithSeconds(int seconds)
        {
            return TimeSpanHelper.FormatWithSeconds(TimeSpanHelper.FromSeconds(seconds));
        }

        /// <summary>
        /// Remplace la méthode TimeSpan.ToString() pour le formatage en HH:mm:ss
        /// </summary>
        /// <param name="value">Un TimeSpan</param>
        /// <returns>Un format au format HH:mm:ss</returns>
        public static string FormatWithSeconds(TimeSpan value)
        {
            // Example: 3725 seconds give "01:02:05"; over a day the hours keep counting.
            return TimeSpanHelper.HoursPartFormat(TimeSpanHelper.GetTotalHours(value)) + ":" + TimeSpanHelper.MinutesPartFormat(value.Minutes) + ":" + TimeSpanHelper.SecondsPartFormat(value.Seconds);
        }

        /// <summary>
        /// Format en String un nombre
        /// </summary>
        /// <param name="hours">Le nombre d'heures</param>
        /// <returns>"08"</returns>
        public static string HoursPartFormat(int hours)
        {
            // "#00" pads to at least two digits but never truncates, so 123 gives "123"; a
            // negative value gives a leading minus sign.
            return hours.ToString("#00");
        }

        /// <summary>
        /// Format en String un nombre
        /// </summary>
        /// <param name="minutes">Le nombre de minutes</param>
        /// <returns>"09"</returns>
        public static string MinutesPartFormat(int minutes)
        {
            return minutes.ToString("#00");
        }

        /// <summary>
        /// Format en String un nombre
        /// </summary>
        /// <param name="secondes">Le nombre de secondes</param>
        /// <returns>"09"</returns>
        public static string SecondsPartFormat(int secondes)
        {
            return secondes.ToString("#00");
        }

        /// <summary>
        /// Retrouve le TimeSpan à partir d'un string. A utiliser depuis un formulaire avec une liste déroulante.
        /// </summary>
        /// <param name="value">Au format HH:mm</param>
        /// <returns>Un TimeSpan</returns>
        public static TimeSpan FromString(string value)
        {
            // ":00" is appended so the HH:mm form goes through the same three-part parsing.
            return TimeSpanHelper.FromStringWithSeconds(value + ":00");
        }

        /// <summary>
        /// Retrouve le TimeSpan à partir d'un string. A utiliser depuis un formulaire avec une liste déroulante.
        /// </summary>
        /// <param name="value">Au format HH:mm:ss</param>
        /// <returns>Un TimeSpan</returns>
        public static TimeSpan FromStringWithSeconds(string value)
        {
            // Every invalid input returns TimeSpan.Zero rather than throwing, so callers cannot
            // tell "00:00:00" from bad input.
            if (String.IsNullOrEmpty(value))
            {
                return new TimeSpan();
            }
            string[] parts = value.Split(":"[0]);
            if (parts.Length != 3)
            {
                return new TimeSpan();
            }
            int hours;
            int minutes;
            int seconds;
            if (int.TryParse(parts[0], out hours) == false || int.TryParse(parts[1], out minutes) == false || int.TryParse(parts[2], out seconds) == false)
            {
                return new TimeSpan();
            }
            if (!TimeSpanHelper.IsTime(hours, minutes, seconds))
            {
                return new TimeSpan();
            }
            // Hours may exceed 23 because IsTime allows it; "25:30:00" gives one day, 1 hour and
            // 30 minutes.
            return new TimeSpan(0, hours, minutes, seconds, 0);
        }

        /// <summary>
        /// Récupère la part du TimeSpan pour les heures et les minutes
        /// </summary>
        /// <param name="value">Une valeur de type DateTime</param>
        /// <returns>La converson en TimeSpan</returns>
        public static TimeSpan FromDateTime(DateTime value)
        {
            // Seconds and milliseconds of the DateTime are dropped.
            return new TimeSpan(value.Hour, value.Minute, 0);
        }

        /// <summary>
        /// Récupère la part du TimeSpan pour les heures, mminutes et secondes
        /// </summary>
        /// <param name="value">Une valeur de type DateTime</param>
        /// <returns>La converson en TimeSpan</returns>
        public static TimeSpan FromDateTimeWithSeconds(DateTime value)
        {
            return new TimeSpan(value.Hour, value.Minute, value.Second);
        }

        /// <summary>
        /// Récupère la part du TimeSpan avec les heures, les minutes et les secondes si besoin
        /// </summary>
        public static TimeSpan FromInt(int hours, int minutes, int seconds = 0)
        {
            return new TimeSpan(hours, minutes, seconds);
        }

        /// <summary>
        /// Récupère la part du TimeSpan pour les heures
        /// </summary>
        /// <param name="hours">Un nombre d'heures</param>
        /// <returns>La converson en TimeSpan</returns>
        public static TimeSpan FromHours(int hours)
        {
            return new TimeSpan(hours, 0, 0);
        }


        /// <summary>
        /// Récupère la part du TimeSpan pour les minutes
        /// </summary>
        /// <param name="minutes">Un nombre de minutes</param>
        /// <returns>La converson en TimeSpan</returns>
        public static TimeSpan FromMinutes(int minutes)
        {
            return new TimeSpan(0, minutes, 0);
        }

        /// <summary>
        /// Récupère la part du TimeSpan pour les secondes
        /// </summary>
        /// <param name="seconds">Un nombre de secondes</param>
        /// <returns>La converson en TimeSpan</returns>
        public static TimeSpan FromSeconds(int seconds)
        {
            return new TimeSpan(0, 0, seconds);
        }

        /// <summary>
        /// Vérifie si la chaine est un TimeSpan
        /// </summary>
        /// <param name="hours">Nombre d'heure</param>
        /// <param name="minutes">Nombre de minutes</param>
        /// <param name="seconds">Nombre de secondes</param>
        /// <returns>True même si hours > 24 heures</returns>
        public static bool IsTime(int hours, int minutes, int seconds = 0)
        {
            // Hours have no upper bound here, only minutes and seconds must be 0 to 59.
            if (hours < 0)
            {
                return false;
            }
            if (minutes < 0 || minutes > 59)
            {
                return false;
            }
            if (seconds < 0 || seconds > 59)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Vérifie si la chaine est un TimeSpan
        /// </summary>
        /// <param name="value">Heures et minutes sous le format hh:mm</param>
        public static bool IsTime(string value)
        {
            // An input that already holds seconds gets a fourth part and is rejected.
            return TimeSpanHelper.IsTimeWithSeconds(value + ":00");
        }

        /// <summary>
        /// Vérifie si la chaine est un TimeSpan
        /// </summary>
        /// <param name="value">Heures, minutes et secondes sous le format hh:mm:ss</param>
        public static bool IsTimeWithSeconds(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }
            string[] parts = value.Split(":"[0]);
            if (parts.Length != 3)
            {
                return false;
            }
            int hours;
            int minutes;
            int seconds;
            if (int.TryParse(parts[0], out hours) == false || int.TryParse(parts[1], out minutes) == false || int.TryParse(parts[2], out seconds) == false)
            {
                return false;
            }
            return TimeSpanHelper.IsTime(hours, minutes, seconds);
        }

        /// <summary>
        /// Supporté par TimeSpan.TotalHours
        /// </summary>
        /// <param name="value">Le TimeSpan courant</param>
        /// <returns>Le nombre total d'heures contenues dans la structure TimeSpane.</returns>
        public static int GetTotalHours(TimeSpan value)
        {
            // The cast truncates toward zero, so 1 hour 59 minutes gives 1, and minus 90 minutes
            // gives -1.
            return (int)value.TotalHours;
        }

        /// <summary>
        /// Supporté par TimeSpan.TotalMinutes
        /// </summary>
        /// <param name="value">Le TimeSpan courant</param>
        /// <returns>Le nombre total de minutes contenues dans la structure TimeSpane.</returns>
        public static int GetTotalMinutes(TimeSpan value)
        {
            return (int)value.TotalMinutes;
        }

        /// <summary>
        /// Convertit des heures décimales en minutes
        /// </summary>
        /// <param name="value">Un nombre d'heures décimal</param>
        /// <returns>Le nombre total de minutes.</returns>
        public static int GetTotalMinutes(decimal value)
        {
            // Convert.ToInt32 rounds half to even, so 0.025 hours (1.5 minutes) gives 2 and 0.0083
            // hours gives 0.
            return Convert.ToInt32(value * (decimal)60);
        }

        /// <summary>
        /// Supporté par TimeSpan.TotalSeconds
        /// </summary>
        /// <param name="value">Le TimeSpan courant</param>
        /// <returns>Le nombre total de secondes contenues dans la structure TimeSpane.</returns>
        public static int GetTotalSeconds(TimeSpan value)
        {
            return (int)value.TotalSeconds;
        }

        /// <summary>
        /// Arrondi des TimeSpan à des minutes inférieures relatives
        /// </summary>
        /// <param name="value">Le TimeSpan courant</param>
        /// <param name="minutes">La base variable d'arrondi</param>
        public static TimeSpan RoundDownMinutes(TimeSpan value, int minutes = 5)
        {
            // Removes the remainder of total minutes divided by the step; seconds are not removed,
            // and a step of 0 throws a division by zero.
            return value - TimeSpan.FromMinutes(TimeSpanHelper.GetTotalMinutes(value) % minutes);
            #region "Conversions"
            // 00:09 => 00:05
            // 01:19 => 01:15
            // 01:59 => 01:55
            #endregion "Conversions"
        }

        /// <param name="value">5.8 (deci-heures)</param>
        /// <returns>5 heures et 48 minutes</returns>
        public static TimeSpan FromDecimal(decimal value)
        {
            // Example: 5.8 hours are 348 minutes, that is 5 hours 48 minutes; any fraction of a
            // minute is rounded away.
            return TimeSpan.FromMinutes(GetTotalMinutes(value));
        }

        /// <param name="value">2 heures et 10 minutes</param>
        /// <returns>2.16 (deci-heures)</returns>
        public static decimal ToDecimal(int value)
        {
            // The argument is a number of minutes; 130 minutes give about 2.1667 hours.
            return Convert.ToDecimal(value) / 60;
        }

        /// <param name="value">8 (heures)</param>
        /// <returns>480 (minutes)</returns>
        public static int HoursToMinutes(int value)
        {
            return value * 60;
        }
    }
}
