/*
 * Byte-backed values 1 to 5; FileState.HasFileState is true only for ExistingFile and NewFile.
 */
namespace GaldeZa.Enums;

public enum FileStateEnum : byte
{
    NoFile = 1,
    ExistingFile = 2,
    NewFile = 3,
    Removed = 4,
    Erreur = 5
}
