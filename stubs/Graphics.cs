// A stand-in for the graphics types of XNA Framework 4.0 that src/ calls. The device draws into a
// System.Drawing bitmap (the back buffer, or a render target) and presents it by copying it onto
// the control whose handle is PresentationParameters.DeviceWindowHandle.
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bitmap = System.Drawing.Bitmap;
using DrawingGraphics = System.Drawing.Graphics;
using RectangleF = System.Drawing.RectangleF;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum RenderTargetUsage { DiscardContents, PreserveContents, PlatformContents }

    public enum SpriteSortMode { Texture }

    public enum SpriteEffects { None }

    /// <summary>
    /// Sprites are always blended with straight alpha over what is already drawn.
    /// </summary>
    public class BlendState
    {
        public static readonly BlendState NonPremultiplied = new BlendState();
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public RenderTargetUsage RenderTargetUsage { get; set; }
    }

    public struct Viewport
    {
        public Viewport(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public class GraphicsDevice
    {
        Texture2D backBuffer;
        RenderTarget2D renderTarget;

        internal GraphicsDevice(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            backBuffer = CreateBackBuffer();
        }

        public PresentationParameters PresentationParameters { get; private set; }

        public event EventHandler<EventArgs> DeviceReset;

        /// <summary>
        /// The bounds of the current target: the back buffer, or the render target when one is set.
        /// </summary>
        public Viewport Viewport => new Viewport(0, 0, Target.Width, Target.Height);

        internal Texture2D Target => renderTarget ?? backBuffer;

        /// <summary>
        /// Only DeviceReset is raised here; XNA also raises DeviceResetting before the reset.
        /// </summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            backBuffer.Dispose();
            backBuffer = CreateBackBuffer();
            DeviceReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Here every target keeps its pixels when another target is set, whatever
        /// RenderTargetUsage says; in XNA a DiscardContents target loses them.
        /// </summary>
        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
            this.renderTarget = renderTarget;
        }

        public void Clear(Color color)
        {
            using (DrawingGraphics graphics = DrawingGraphics.FromImage(Target.bitmap))
            {
                graphics.Clear(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B));
            }
        }

        internal void Present()
        {
            Control control = Control.FromHandle(PresentationParameters.DeviceWindowHandle);
            using (DrawingGraphics graphics = control.CreateGraphics())
            {
                graphics.DrawImageUnscaled(backBuffer.bitmap, 0, 0);
            }
        }

        Texture2D CreateBackBuffer()
        {
            return new Texture2D(this, Math.Max(1, PresentationParameters.BackBufferWidth), Math.Max(1, PresentationParameters.BackBufferHeight));
        }
    }

    public class Texture2D : IDisposable
    {
        internal readonly Bitmap bitmap;
        Bitmap tinted;
        Color tintedColor;

        /// <summary>
        /// The device argument is ignored in this stub, and the texture is just a 32-bit ARGB
        /// bitmap.
        /// </summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(new Bitmap(width, height, PixelFormat.Format32bppArgb))
        {
        }

        internal Texture2D(Bitmap bitmap)
        {
            this.bitmap = bitmap;
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// Only Color arrays work here, because the data is cast to Color[]; XNA accepts any struct
        /// type whose size fits the surface format.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            Color[] colors = (Color[])(object)data;
            int[] pixels = new int[Width * Height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = (colors[i].A << 24) | (colors[i].R << 16) | (colors[i].G << 8) | colors[i].B;
            }
            WritePixels(bitmap, pixels);
        }

        public void GetData<T>(T[] data) where T : struct
        {
            Color[] colors = (Color[])(object)data;
            int[] pixels = ReadPixels(bitmap);
            for (int i = 0; i < pixels.Length; i++)
            {
                int p = pixels[i];
                colors[i] = new Color((p >> 16) & 0xFF, (p >> 8) & 0xFF, p & 0xFF, (p >> 24) & 0xFF);
            }
        }

        public void Dispose()
        {
            bitmap.Dispose();
            tinted?.Dispose();
        }

        /// <summary>
        /// The texture with every channel multiplied by the colour, as a sprite is drawn. The last
        /// tint is kept, since a word keeps its colour over many frames.
        /// </summary>
        internal Bitmap Tinted(Color color)
        {
            if (color == Color.White)
                return bitmap;
            if (tinted != null && tintedColor == color)
                return tinted;

            int[] pixels = ReadPixels(bitmap);
            for (int i = 0; i < pixels.Length; i++)
            {
                int p = pixels[i];
                pixels[i] = (Scale((p >> 24) & 0xFF, color.A) << 24) | (Scale((p >> 16) & 0xFF, color.R) << 16)
                    | (Scale((p >> 8) & 0xFF, color.G) << 8) | Scale(p & 0xFF, color.B);
            }
            if (tinted == null)
                tinted = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
            WritePixels(tinted, pixels);
            tintedColor = color;
            return tinted;
        }

        static int Scale(int channel, byte factor) => (channel * factor + 127) / 255;

        static int[] ReadPixels(Bitmap source)
        {
            BitmapData data = source.LockBits(new System.Drawing.Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] pixels = new int[source.Width * source.Height];
            for (int row = 0; row < source.Height; row++)
                Marshal.Copy(data.Scan0 + row * data.Stride, pixels, row * source.Width, source.Width);
            source.UnlockBits(data);
            return pixels;
        }

        static void WritePixels(Bitmap target, int[] pixels)
        {
            BitmapData data = target.LockBits(new System.Drawing.Rectangle(0, 0, target.Width, target.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int row = 0; row < target.Height; row++)
                Marshal.Copy(pixels, row * target.Width, data.Scan0 + row * data.Stride, target.Width);
            target.UnlockBits(data);
        }
    }

    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height)
            : base(graphicsDevice, width, height)
        {
        }
    }

    /// <summary>
    /// Draws each sprite at once, in call order, onto the target that was current at Begin.
    /// </summary>
    public class SpriteBatch
    {
        readonly GraphicsDevice graphicsDevice;
        DrawingGraphics graphics;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        /// <summary>
        /// Both arguments are ignored in this stub. In XNA, SpriteSortMode.Texture holds every
        /// sprite until End and then draws them grouped by texture.
        /// </summary>
        public void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            graphics = DrawingGraphics.FromImage(graphicsDevice.Target.bitmap);
            graphics.CompositingMode = CompositingMode.SourceOver;
            graphics.InterpolationMode = InterpolationMode.Bilinear;
            graphics.PixelOffsetMode = PixelOffsetMode.Half;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            graphics.DrawImage(texture.Tinted(color), new RectangleF(destinationRectangle.X, destinationRectangle.Y, destinationRectangle.Width, destinationRectangle.Height),
                new RectangleF(0, 0, texture.Width, texture.Height), System.Drawing.GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The origin, in texture pixels, lands on the position; the texture is scaled and then
        /// rotated (clockwise on screen for a positive angle) about it.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            Rectangle source = sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height);
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(position.X, position.Y);
            graphics.RotateTransform(MathHelper.ToDegrees(rotation));
            graphics.ScaleTransform(scale.X, scale.Y);
            graphics.DrawImage(texture.Tinted(color), new RectangleF(-origin.X, -origin.Y, source.Width, source.Height),
                new RectangleF(source.X, source.Y, source.Width, source.Height), System.Drawing.GraphicsUnit.Pixel);
            graphics.Restore(state);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Draw(texture, position, sourceRectangle, color, rotation, origin, new Vector2(scale, scale), effects, layerDepth);
        }

        public void End()
        {
            graphics.Dispose();
            graphics = null;
        }
    }
}
