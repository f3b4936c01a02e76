/*
 * Produces GUID text as 32 hex digits with no hyphens, using the "N" format, from a new or given
 * GUID.
 */
using System;

namespace GaldeZa.Helpers
{
    public static class GuidHelper
    {
        public static string GenerateWithoutHyphen()
        {
            return ToStringWithoutHypen(Guid.NewGuid());
        }
        public static string ToStringWithoutHypen(Guid value)
        {
            return value.ToString("N");
        }
    }
}
