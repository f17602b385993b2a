/*
 * Holds a named palette: a background color and its own copy of a list of pool colors.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace EvveRel
{
    public class PaletteDefinition
    {
        public string Name;
        public Color BackGroundColor;
        public List<Color> ColorPool;

        public PaletteDefinition(string name, Color backGroundColor, List<Color> colorPool)
        {
            Name = name;
            BackGroundColor = backGroundColor;

            //copy the colors so the caller's list can change freely
            ColorPool = new List<Color>();
            // A null colorPool throws here.
            foreach (Color color in colorPool)
            {
                ColorPool.Add(color);
            }
            // TrimExcess drops the spare capacity left by the Add loop.
            ColorPool.TrimExcess();
        }
    }
}
