/*
 * Byte-backed, with Production equal to 1 and Test equal to 2.
 */
namespace WelbeNix.Common.Enums.Application;

public enum EnvironnementApplicationEnum : byte
{
    Production = 1,
    Test = 2
}
