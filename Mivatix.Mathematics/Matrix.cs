/*
 * Dense matrices of doubles whose size is fixed when they are built. The two operators allocate a
 * new result and only read their operands.
 */
namespace Mivatix.Mathematics
{
    /// <summary>
    /// Matrix of doubles with addition and multiplication.
    /// </summary>
    public class Matrix
    {
        private readonly double[,] values;

        public Matrix(int rows, int columns)
        {
            values = new double[rows, columns];
        }

        public int Rows { get { return values.GetLength(0); } }
        public int Columns { get { return values.GetLength(1); } }

        public double this[int row, int column]
        {
            get { return values[row, column]; }
            set { values[row, column] = value; }
        }

        /// <summary>
        /// The result takes a's shape, and b is read at the same positions. So b needs at least a's
        /// rows and columns.
        /// </summary>
        public static Matrix operator +(Matrix a, Matrix b)
        {
            Matrix result = new Matrix(a.Rows, a.Columns);
            for (int r = 0; r < a.Rows; r++)
                for (int c = 0; c < a.Columns; c++)
                    result[r, c] = a[r, c] + b[r, c];
            return result;
        }

        /// <summary>
        /// Each cell sums a's row times b's column over a.Columns, starting from the zero the new
        /// array holds. For example, a 2×3 times a 3×4 gives a 2×4.
        /// </summary>
        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix result = new Matrix(a.Rows, b.Columns);
            for (int r = 0; r < a.Rows; r++)
                for (int c = 0; c < b.Columns; c++)
                    for (int k = 0; k < a.Columns; k++)
                        result[r, c] += a[r, k] * b[k, c];
            return result;
        }
    }
}
