/*
 * xUnit tests for the word-cloud rules, run in the "Program" collection so they all share one
 * ProgramFixture and its single running program. Most tests load text with Reset, then read or
 * change the UI through OnUi or ClickAndSettle, and check the resulting Screen words or Settings
 * palettes. The spiral test builds its own Spiral and never touches the fixture. The palette test
 * reaches the private colour parser through reflection, using XML nodes built by Node.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.Xna.Framework;
using Xunit;

namespace EvveRel.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: counting and filtering, sizes, placement, the spiral,
    /// the palettes and their colours.
    /// </summary>
    [Collection("Program")]
    public class RuleTests
    {
        /// <summary>
        /// Every test in the collection gets this same fixture, so each test starts with Reset or
        /// reads only settings, rather than relying on an earlier test's state.
        /// </summary>
        readonly ProgramFixture program;

        public RuleTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void WordsAreSplitOnAnyOtherCharacterCountedAndSizedByCount()
        {
            program.Reset("sun,sun;sun\tsun\r\nmoon-moon-moon (star) star lake");

            program.OnUi(() =>
            {
                var words = program.Screen.Words;
                // Commas, semicolons, tabs, line breaks, hyphens, brackets and spaces all split
                // words. The expected order follows descending count.
                Assert.Equal(new[] { "sun", "moon", "star", "lake" }, words.Select(w => w.TextRO));
                // For example, moon's count of 3 gives t = 0.75, and 3(0.75)² − 2(0.75)³ =
                // 0.84375, so its size is 20 + 100·0.84375 = 104.375.
                Assert.Equal(new[] { 4, 3, 2, 1 }, words.Select(w => w.CountRO));
                // Smoothstep from 20 to 120 of (count - 1 + 1) / 4.
                Assert.Equal(new[] { 120f, 104.375f, 70f, 35.625f }, words.Select(w => w.WordSizeRO));
            });
        }

        [Fact]
        public void ALargerCloudIsPlacedWithoutOverlapsAndColouredFromThePalette()
        {
            // Builds 40 distinct words, each repeated 1 to 5 times. For example, i = 27 gives
            // "wordbb" three times.
            string text = string.Join(" ", Enumerable.Range(0, 40).SelectMany(i => Enumerable.Repeat("word" + (char)('a' + i % 26) + (char)('a' + i / 26), 1 + i % 5)));
            program.Reset(text);
            // The cloud is re-laid out with any orientation allowed before overlaps and colours
            // are checked.
            program.ClickAndSettle("orientationAnyWhichWayToolStripMenuItem");

            Assert.Equal(40, program.Screen.Words.Count);
            Assert.All(program.Screen.Words, w => Assert.True(program.FromPalette(w.ColorRO)));
            program.AssertNoOverlaps();
        }

        [Fact]
        public void WordsIntersectOnlyWhereTheirInkMeets()
        {
            program.Reset("wide wide narrow");
            program.OnUi(() =>
            {
                var wide = program.Word("wide");
                // Each probe is a position for a second copy of the same word. Half a width to the
                // right shares ink, while a full width plus 5, or a full height below, shares
                // none.
                Vector2 near = new Vector2(wide.PositionRO.X + wide.WidthHalfRO, wide.PositionRO.Y);
                Vector2 far = new Vector2(wide.PositionRO.X + wide.WidthRO + 5, wide.PositionRO.Y);
                Vector2 below = new Vector2(wide.PositionRO.X, wide.PositionRO.Y + wide.HeightRO);

                Assert.True(wide.IntersectPixels(ref near, 0f, wide));
                Assert.False(wide.IntersectPixels(ref far, 0f, wide));
                Assert.False(wide.IntersectPixels(ref below, 0f, wide));
                // Turned upright about the same centre, it crosses itself.
                Assert.True(wide.IntersectPixels(ref wide.PositionRO, MathHelper.PiOver2, wide));
            });
        }

        [Fact]
        public void TheSpiralStartsAtTheCentreAndWindsOutwardLegByLeg()
        {
            Vector2 centre = new Vector2(10, 20);
            Spiral spiral = new Spiral(ref centre, 1f);

            // The first call returns the centre itself. Horizontal legs move 3 units and vertical
            // legs move 1 unit per call.
            var points = Enumerable.Range(0, 9).Select(i => spiral.GetNextPoint(1)).Select(p => (p.X, p.Y)).ToArray();
            Assert.Equal(new[] { (10f, 20f), (13f, 20f), (13f, 19f), (10f, 19f), (7f, 19f), (7f, 20f), (7f, 21f), (10f, 21f), (13f, 21f) }, points);

            spiral.Reset();
            // After Reset, advancing by 3 lands on the third point of the sequence above. A count
            // of 0 yields Vector2.Zero rather than a point.
            Assert.Equal(new Vector2(13, 19), spiral.GetNextPoint(3));
            Assert.Equal(Vector2.Zero, spiral.GetNextPoint(0));
        }

        [Fact]
        public void PaletteColoursAreReadAsDecimalOrHex()
        {
            var autumn = program.Settings.Palettes["Autumn"];
            Assert.Equal(new Color(0xFF, 0xF8, 0xE7), autumn.BackGroundColor);
            Assert.Equal(new Color(0x99, 0x34, 0x04), autumn.ColorPool[0]);
            Assert.Equal(new Color(8, 48, 107), program.Settings.Palettes["Ocean"].ColorPool[0]);
            // Palette keys must keep this exact order, not sorted order.
            Assert.Equal(new[] { "Ocean", "Autumn", "Night", "Forest", "Grey Scale" }, program.Settings.Palettes.Keys);

            MethodInfo parse = typeof(UserSettings).GetMethod("parseColorFromColorNode", BindingFlags.Static | BindingFlags.NonPublic);
            Color Parse(string r) => (Color)parse.Invoke(null, new object[] { Node(r) });
            Assert.Equal(new Color(26, 2, 3), Parse("0x1A"));
            // The exception is unwrapped from the reflection wrapper, so the assertions see the
            // parser's own exception type. The function returns null when parsing succeeds.
            Exception Failure(string r)
            {
                try { Parse(r); return null; }
                catch (TargetInvocationException e) { return e.InnerException; }
                catch (Exception e) { return e; }
            }
            // Only a lowercase "0x" prefix is accepted, and a value above 255 overflows a colour
            // channel.
            Assert.IsType<FormatException>(Failure("0X1A"));
            Assert.IsType<OverflowException>(Failure("256"));
        }

        static XmlNode Node(string red)
        {
            XmlDocument document = new XmlDocument();
            // Green is decimal and blue is hex, so each parsed node exercises both forms at once.
            document.LoadXml($"<Color><R>{red}</R><G>2</G><B>0x3</B></Color>");
            return document.DocumentElement;
        }

        [Fact]
        public void GreyPaletteColoursStayGreyUnderVariance()
        {
            program.Reset("a1 a2 a3 a4 a5 a6 a7 a8 a9 b1 b2 b3");
            program.ClickAndSettle("removeNumbersToolStripMenuItem");
            // The palette must be set on the UI thread, before variance is applied.
            program.OnUi(() => program.Settings.SelectedPalette = program.Settings.Palettes["Grey Scale"]);

            program.ClickAndSettle("varianceLotsOfVarianceToolStripMenuItem");

            Assert.All(program.Screen.Words, w => Assert.True(w.ColorRO.R == w.ColorRO.G && w.ColorRO.G == w.ColorRO.B));
            // At least one colour lies outside the pool, which shows that variance actually
            // changed the colours while keeping them grey.
            Assert.Contains(program.Screen.Words, w => !program.Settings.SelectedPalette.ColorPool.Contains(w.ColorRO));
        }
    }
}
