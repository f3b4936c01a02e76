/*
 * HasFileState is true only for ExistingFile and NewFile; NoFile, Removed and Erreur give false.
 */
namespace GaldeZa.Enums;

public static class FileState
{
    public static bool HasFileState(FileStateEnum fileState)
    {
        return fileState switch
        {
            FileStateEnum.ExistingFile or
            FileStateEnum.NewFile => true,
            _ => false
        };
    }
}
