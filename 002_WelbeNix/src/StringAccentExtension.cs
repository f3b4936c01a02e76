/*
 * Lets any string call RemoveAccent, delegating entirely to StringAccentHelper.
 */
using GaldeZa.Helpers;

public static class StringAccentExtension
{
    public static string RemoveAccent(this string value)
    {
        return StringAccentHelper.RemoveAccent(value);
    }
}
