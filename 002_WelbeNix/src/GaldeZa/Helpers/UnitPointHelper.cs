/*
 * Converts millimetres to points and back through one scale factor, applied alike to every
 * coordinate and size.
 */
using System.Drawing;

namespace GaldeZa.Helpers
{
    public static class UnitPointHelper
    {
        /// <summary>
        /// Multiplying by this factor turns 10 mm into about 28.35 points; PointsToMm divides by
        /// it.
        /// </summary>
        private const float mmToPoint = 2.8347619F;

        public static RectangleF MmToPoints(float x, float y, float width, float height)
        {
            return new RectangleF(x * mmToPoint, y * mmToPoint, width * mmToPoint, height * mmToPoint);
        }

        public static PointF MmToPoints(float x, float y)
        {
            return new PointF(x * mmToPoint, y * mmToPoint);
        }

        public static float MmToPoints(float value)
        {
            return value * mmToPoint;
        }

        public static float PointsToMm(float value)
        {
            return value / mmToPoint;
        }
    }
}
