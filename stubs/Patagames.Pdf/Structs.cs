// Stand-in for the Patagames.Pdf SDK: colour and matrix values as PDFium lays them out.
using System.Runtime.InteropServices;

namespace Patagames.Pdf
{
    public struct FS_COLOR
    {
        public int A, R, G, B;

        public FS_COLOR(int a, int r, int g, int b)
        {
            A = a; R = r; G = g; B = b;
        }

        public static FS_COLOR White => new FS_COLOR(255, 255, 255, 255);

        public static FS_COLOR Black => new FS_COLOR(255, 0, 0, 0);

        /// <summary>
        /// 0xAARRGGBB, as PDFium takes a colour.
        /// </summary>
        public uint ToArgb() => (uint)((A & 0xff) << 24 | (R & 0xff) << 16 | (G & 0xff) << 8 | (B & 0xff));
    }

    /// <summary>
    /// The transformation [a b c d e f]: x' = a*x + c*y + e, y' = b*x + d*y + f.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FS_MATRIX
    {
        public float a, b, c, d, e, f;

        public FS_MATRIX(float a, float b, float c, float d, float e, float f)
        {
            this.a = a; this.b = b; this.c = c; this.d = d; this.e = e; this.f = f;
        }
    }
}
