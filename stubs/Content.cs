// A stand-in for the content manager of XNA Framework 4.0 that src/ calls. An asset is an image
// file named after it, "name.png", under the root directory in the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Bitmap = System.Drawing.Bitmap;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager : IDisposable
    {
        readonly Dictionary<string, Texture2D> loadedAssets = new Dictionary<string, Texture2D>();

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            RootDirectory = rootDirectory;
        }

        public string RootDirectory { get; set; }

        /// <summary>
        /// Loads each asset once; later calls return the same texture until Unload.
        /// </summary>
        public T Load<T>(string assetName)
        {
            if (!loadedAssets.TryGetValue(assetName, out Texture2D texture))
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory, assetName + ".png");
                using (Bitmap file = new Bitmap(path))
                {
                    texture = new Texture2D(new Bitmap(file));
                }
                loadedAssets.Add(assetName, texture);
            }
            return (T)(object)texture;
        }

        public void Unload()
        {
            foreach (Texture2D texture in loadedAssets.Values)
            {
                texture.Dispose();
            }
            loadedAssets.Clear();
        }

        public void Dispose()
        {
            Unload();
        }
    }
}
