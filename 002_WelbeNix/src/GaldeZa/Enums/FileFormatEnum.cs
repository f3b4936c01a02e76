/*
 * Thirteen byte-backed formats, which FileFormat maps to extensions and MIME types.
 */
namespace GaldeZa.Enums;

public enum FileFormatEnum : byte
{
    Word = 1,
    Excel = 2,
    Pdf = 3,
    Photo = 4,
    Jpg = 5,
    Png = 6,
    Zip = 7,
    Xml = 8,
    Document = 9,
    Certificate = 10,
    Bmp = 11,
    Gif = 12,
    Tiff = 13
}
