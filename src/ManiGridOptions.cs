using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace EvveRel
{
    /// <summary>
    /// NumberOfElement counts the real options, so it can bound cycling or random picks; it is not
    /// a choice itself.
    /// </summary>
    public enum Orientation { AnyWhichWay, Horizontal, MostlyHorizontal, HalfAndHalf, MostlyVertical, Vertical, NumberOfElement }
    public enum LetterCase { AsIs, LowerCase, UpperCase, NumberOfElement }
    /// <summary>
    /// Unlike the other enums, this one has no NumberOfElement entry, so counting code cannot use
    /// the same pattern.
    /// </summary>
    public enum LayoutShape { Oval, Circle, Rectangle, Square, Custom }
    public enum VarianceLevel { ExactPaletteColors, ALittleVariance, SomeVariance, LotsOfVariance, WildVariance, NumberOfElement }

    public enum ScreenState
    {
        /// <summary>
        /// Screen is transitioning on.
        /// </summary>
        TransitionOn,
        /// <summary>
        /// Screen is active and readily available for user interaction.
        /// </summary>
        Active,
        /// <summary>
        /// Screen is transitioning off.
        /// </summary>
        TransitionOff,
        /// <summary>
        /// Screen is completely off. Doesn't necessarily need to do anything.
        /// </summary>
        Hidden,
    }
    
}
