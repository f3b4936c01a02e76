/*
 * Concatenates byte arrays, in argument order, into one new array sized to their total length.
 */
namespace GaldeZa.Helpers;

public static class ByteArrayHelper
{
  public static byte[] MergeArrays(params byte[][] arrays)
  {
    var returnValue = new byte[arrays.Sum(x => x.Length)];
    var offset = 0;

    foreach (var array in arrays)
    {
      Buffer.BlockCopy(array, 0, returnValue, offset, array.Length);
      offset += array.Length;
    }

    return returnValue;
  }
}
