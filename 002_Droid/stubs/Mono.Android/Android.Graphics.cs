// Stand-in for Mono.Android's Android.Graphics: colours and bitmaps, whose pixels and PNG
// encoding are SkiaSharp's.
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    /// <summary>
    /// Keeps all four channels packed in one int as ARGB, alpha in the top byte; each channel
    /// property shifts its byte down and keeps it. For example, 0x7F102030 gives A 0x7F, R 0x10, G
    /// 0x20, B 0x30.
    /// </summary>
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        /// <summary>
        /// When alpha is 0x80 or more the int is negative and the shift sign-extends, but the byte
        /// cast keeps only the low 8 bits. So 0xFF000000 &gt;&gt; 24 is -1, and the cast gives 255.
        /// </summary>
        public byte A => (byte)(argb >> 24);

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;
    }

    public class Bitmap
    {
        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp
        }

        private readonly SKBitmap pixels;

        private Bitmap(SKBitmap pixels)
        {
            this.pixels = pixels;
        }

        /// <summary>
        /// Every pixel starts as the given colour.
        /// </summary>
        internal Bitmap(int width, int height, SKColor colour) : this(new SKBitmap(width, height))
        {
            pixels.Erase(colour);
        }

        public int Width => pixels.Width;

        public int Height => pixels.Height;

        /// <summary>
        /// The new bitmap has its own copy of the pixels, so changing one bitmap leaves the other
        /// as it was.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source) => new Bitmap(source.pixels.Copy());

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Png and Jpeg map to their own encodings; any other value, Webp included, is encoded
            // as Webp.
            SKEncodedImageFormat encoding = format == CompressFormat.Png ? SKEncodedImageFormat.Png
                : format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Webp;
            // The result is whether SkiaSharp managed to encode into the stream.
            return pixels.Encode(stream, encoding, quality);
        }
    }
}
