// A stand-in for the math types of XNA Framework 4.0 that src/ calls. It keeps XNA's row-vector
// convention: a point is multiplied on the left, so rotation times translation rotates about the
// origin and then moves.
using System;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero => new Vector2();

        public void Normalize()
        {
            float length = (float)Math.Sqrt(X * X + Y * Y);
            X /= length;
            Y /= length;
        }

        public static float DistanceSquared(Vector2 value1, Vector2 value2)
        {
            float x = value1.X - value2.X;
            float y = value1.Y - value2.Y;
            return x * x + y * y;
        }

        public static Vector2 Transform(Vector2 position, Matrix matrix)
        {
            Transform(ref position, ref matrix, out Vector2 result);
            return result;
        }

        public static void Transform(ref Vector2 position, ref Matrix matrix, out Vector2 result)
        {
            result = new Vector2(position.X * matrix.M11 + position.Y * matrix.M21 + matrix.M41,
                                 position.X * matrix.M12 + position.Y * matrix.M22 + matrix.M42);
        }

        public static void TransformNormal(ref Vector2 normal, ref Matrix matrix, out Vector2 result)
        {
            result = new Vector2(normal.X * matrix.M11 + normal.Y * matrix.M21,
                                 normal.X * matrix.M12 + normal.Y * matrix.M22);
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity => new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 };

        public static void CreateRotationZ(float radians, out Matrix result)
        {
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);
            result = Identity;
            result.M11 = cos;
            result.M12 = sin;
            result.M21 = -sin;
            result.M22 = cos;
        }

        public static void CreateTranslation(float xPosition, float yPosition, float zPosition, out Matrix result)
        {
            result = Identity;
            result.M41 = xPosition;
            result.M42 = yPosition;
            result.M43 = zPosition;
        }

        public static void Multiply(ref Matrix a, ref Matrix b, out Matrix result)
        {
            result = new Matrix
            {
                M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41,
                M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42,
                M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43,
                M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44,
                M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41,
                M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42,
                M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43,
                M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44,
                M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41,
                M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42,
                M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43,
                M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44,
                M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41,
                M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42,
                M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43,
                M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44,
            };
        }

        /// <summary>
        /// Gauss-Jordan elimination with partial pivoting on [matrix | identity].
        /// </summary>
        public static void Invert(ref Matrix matrix, out Matrix result)
        {
            float[,] a = matrix.ToArray(), inverse = Identity.ToArray();
            for (int column = 0; column < 4; column++)
            {
                int pivot = column;
                for (int row = column + 1; row < 4; row++)
                    if (Math.Abs(a[row, column]) > Math.Abs(a[pivot, column]))
                        pivot = row;
                for (int k = 0; k < 4; k++)
                {
                    (a[column, k], a[pivot, k]) = (a[pivot, k], a[column, k]);
                    (inverse[column, k], inverse[pivot, k]) = (inverse[pivot, k], inverse[column, k]);
                }
                float scale = 1f / a[column, column];
                for (int k = 0; k < 4; k++)
                {
                    a[column, k] *= scale;
                    inverse[column, k] *= scale;
                }
                for (int row = 0; row < 4; row++)
                {
                    float factor = a[row, column];
                    if (row == column || factor == 0)
                        continue;
                    for (int k = 0; k < 4; k++)
                    {
                        a[row, k] -= factor * a[column, k];
                        inverse[row, k] -= factor * inverse[column, k];
                    }
                }
            }
            result = FromArray(inverse);
        }

        float[,] ToArray() => new float[,] { { M11, M12, M13, M14 }, { M21, M22, M23, M24 }, { M31, M32, M33, M34 }, { M41, M42, M43, M44 } };

        static Matrix FromArray(float[,] m) => new Matrix
        {
            M11 = m[0, 0], M12 = m[0, 1], M13 = m[0, 2], M14 = m[0, 3],
            M21 = m[1, 0], M22 = m[1, 1], M23 = m[1, 2], M24 = m[1, 3],
            M31 = m[2, 0], M32 = m[2, 1], M33 = m[2, 2], M34 = m[2, 3],
            M41 = m[3, 0], M42 = m[3, 1], M43 = m[3, 2], M44 = m[3, 3],
        };
    }

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = (float)(Math.PI / 2);
        public const float TwoPi = (float)(Math.PI * 2);

        public static float ToDegrees(float radians) => (float)(radians * 180 / Math.PI);

        public static float ToRadians(float degrees) => (float)(degrees * Math.PI / 180);

        /// <summary>
        /// Brings the angle into (-Pi, Pi].
        /// </summary>
        public static float WrapAngle(float angle)
        {
            angle = (float)Math.IEEERemainder(angle, Math.PI * 2);
            if (angle <= -Pi)
                angle += TwoPi;
            else if (angle > Pi)
                angle -= TwoPi;
            return angle;
        }

        /// <summary>
        /// Cubic Hermite interpolation from value1 to value2, with amount clamped to [0, 1].
        /// </summary>
        public static float SmoothStep(float value1, float value2, float amount)
        {
            float t = Clamp(amount, 0, 1);
            return value1 + (value2 - value1) * t * t * (3 - 2 * t);
        }

        public static float Max(float value1, float value2) => Math.Max(value1, value2);

        /// <summary>
        /// When min is greater than max, this stub returns max, unlike XNA, whose Clamp tests max
        /// first and then min and so returns min.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    /// <summary>
    /// A colour with straight (not premultiplied) alpha.
    /// </summary>
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            R = (byte)Math.Min(Math.Max(r, 0), 255);
            G = (byte)Math.Min(Math.Max(g, 0), 255);
            B = (byte)Math.Min(Math.Max(b, 0), 255);
            A = (byte)Math.Min(Math.Max(a, 0), 255);
        }

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Gray => new Color(128, 128, 128);

        public static bool operator ==(Color a, Color b) => a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;

        public static bool operator !=(Color a, Color b) => !(a == b);

        public override bool Equals(object obj) => obj is Color other && this == other;

        public override int GetHashCode() => (R << 24) | (G << 16) | (B << 8) | A;
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
