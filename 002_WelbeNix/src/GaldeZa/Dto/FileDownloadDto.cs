/*
 * Pairs a file name with its URL, and both default to empty.
 */
namespace GaldeZa.Dto;

public class FileDownloadDto
{
    public string FileName { get; set; } = string.Empty;
    public string FileUrl { get; set; } = string.Empty;
}
