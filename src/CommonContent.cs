/*
 * Keeps one shared set of drawing resources for all screens: a 1x1 white texture built in code,
 * plus three textures loaded from the "Content" folder and wrapped in Texture2DCommon.
 * RequestCCObject creates and loads the instance on its first call, and returns that same instance
 * on every later call.
 */
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace EvveRel
{
    public class CommonContent
    {
        private static CommonContent singletonObject;
        ContentManager Content;

        public Texture2D BlankWhiteTexture;

        //For all the gens
        public Texture2DCommon RotatorTexture;
        public Texture2DCommon SideTexture;
        public Texture2DCommon CornerTexture;

        private CommonContent()
        {
            //Just here in case this ever gets called for whatever reason
        }

        /// <summary>
        /// The first call needs a ScreenManager whose GraphicsDevice already exists; later calls
        /// ignore the argument.
        /// </summary>
        public static CommonContent RequestCCObject(ScreenManager screenManager)
        {
            if (singletonObject == null)
            {
                singletonObject = new CommonContent();
                singletonObject.LoadContent(screenManager);
            }
            return singletonObject;
        }

        public void LoadContent(ScreenManager screenManager)
        {
            //set the ContentManager field
            if (Content == null)
            {
                // Calling LoadContent again reuses this ContentManager and replaces the texture
                // fields.
                Content = new ContentManager(screenManager.Services, "Content");
            }

            //Load blank texture
            Color[] oneWhitePixelArray = new Color[] { Color.White };
            // One white pixel times a draw tint gives a solid fill of any color, as ScreenBase's
            // fade methods draw over FullRectangle.
            BlankWhiteTexture = new Texture2D(screenManager.GraphicsDevice, 1, 1);
            BlankWhiteTexture.SetData<Color>(oneWhitePixelArray);

            RotatorTexture = new Texture2DCommon(Content.Load<Texture2D>("Rotator"));
            SideTexture = new Texture2DCommon(Content.Load<Texture2D>("Side"));
            CornerTexture = new Texture2DCommon(Content.Load<Texture2D>("Corner"));
        }
    }
}
