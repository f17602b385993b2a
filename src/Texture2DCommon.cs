using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EvveRel
{
    /// <summary>
    /// A texture with its centre, used as the draw origin, and the square of its radius, half its
    /// width, used for hit tests.
    /// </summary>
    public class Texture2DCommon
    {
        public Texture2D TextureRO;
        public Vector2 TextureCenterRO;
        public float RadiusSquareRO;

        public Texture2DCommon(Texture2D texture)
        {
            TextureRO = texture;
            TextureCenterRO = new Vector2(texture.Width / 2f, texture.Height / 2f);
            RadiusSquareRO = TextureCenterRO.X * TextureCenterRO.X;
        }
    }
}
