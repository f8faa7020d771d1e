/*
 * A mutable pair of doubles, with a dot product through * and division of each component by a
 * scalar.
 */
namespace Mivatix.Mathematics
{
    /// <summary>
    /// Two-dimensional vector of doubles.
    /// </summary>
    public struct Vector2
    {
        public double X;
        public double Y;

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator *(Vector2 a, Vector2 b)
        {
            // For (1, 2) and (3, 4) this gives 3 + 8 = 11.
            return a.X * b.X + a.Y * b.Y;
        }

        public static Vector2 operator /(Vector2 a, double div)
        {
            return new Vector2(a.X / div, a.Y / div);
        }
    }
}
