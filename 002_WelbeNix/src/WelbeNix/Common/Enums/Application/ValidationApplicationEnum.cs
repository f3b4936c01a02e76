/*
 * Byte-backed levels Totale, Partielle and Aucune, numbered 1 to 3.
 */
namespace WelbeNix.Common.Enums.Application;

public enum ValidationApplicationEnum : byte
{
    Totale = 1,
    Partielle = 2,
    Aucune = 3
}
