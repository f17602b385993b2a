/*
 * Holds the program's text and styling settings in one lazily created instance. The first request
 * fills in defaults, loads per-language common-word lists from CommonWords.xml and named palettes
 * from Palette.xml, then calls GenerateRandomSettings. That call replaces the default font,
 * orientation and selected palette with random picks. Later requests return the same object, and
 * GenerateRandomSettings can be called again to reroll those three settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Xna.Framework;

namespace EvveRel
{
    public class UserSettings
    {
        /// <summary>
        /// Private so the only instance comes from RequestUserSettingsObject.
        /// </summary>
        private UserSettings()
        {
        }

        static UserSettings singletonObject;
        public static UserSettings RequestUserSettingsObject()
        {
            if ( singletonObject == null )
            {
                // The instance is stored before any loading, so the nested
                // RequestUserSettingsObject call inside GenerateRandomSettings gets it back
                // instead of starting a second initialization.
                singletonObject = new UserSettings();
                singletonObject.Text = "ManiWordle";
                singletonObject.MaximumWords = 150;
                singletonObject.RemoveWordsShorterThan = 2;
                singletonObject.RemoveCommonWords = true;
                singletonObject.RemoveNumbers = true;
                singletonObject.MaxWordSize = 120;
                singletonObject.MinWordSize = 20;
                singletonObject.CustomWordsRemoved = new List<String>();
                LoadCommonWords();

                // GenerateRandomSettings at the end replaces this with a random font family.
                singletonObject.Font_ = new System.Drawing.Font( "Arial", 20 );

                # region Default Custom Palette

                var customColorPool = new List<Microsoft.Xna.Framework.Color>();
                customColorPool.Add( new Microsoft.Xna.Framework.Color( 26, 152, 79 ) );
                customColorPool.Add( new Microsoft.Xna.Framework.Color( 103, 189, 100 ) );
                customColorPool.Add( new Microsoft.Xna.Framework.Color( 167, 217, 106 ) );
                customColorPool.Add( new Microsoft.Xna.Framework.Color( 253, 174, 97 ) );
                customColorPool.Add( new Microsoft.Xna.Framework.Color( 245, 109, 67 ) );
                customColorPool.Add( new Microsoft.Xna.Framework.Color( 167, 217, 106 ) );
                customColorPool.Add( new Microsoft.Xna.Framework.Color( 215, 48, 39 ) );

                singletonObject.CustomPalette = new PaletteDefinition( "Custom", Microsoft.Xna.Framework.Color.White, customColorPool );

                # endregion

                // The random pick in GenerateRandomSettings overwrites this. If Palette.xml yields
                // no ColorSet, rand.Next(0) returns 0, the key loop never runs and the custom
                // palette stays selected.
                singletonObject.SelectedPalette = singletonObject.CustomPalette;

                singletonObject.VarianceLevel_ = VarianceLevel.ExactPaletteColors;
                singletonObject.LetterCase_ = LetterCase.LowerCase;
                LoadColorPalette();

                // Must come after LoadColorPalette, since it picks from Palettes.
                singletonObject.GenerateRandomSettings();
            }

            return singletonObject;
        }

        public void GenerateRandomSettings()
        {
            Random rand = ScreenManager.SM.Random_;

            # region generate font

            int index = 0;

            var fontFamilyArray = FontFamily.Families.ToArray<FontFamily>();

            // Redraws until the family supports the regular style, because the Font constructor
            // below uses that style and throws for families that lack it.
            do
            {
                index = rand.Next( FontFamily.Families.Length );
            } while ( !fontFamilyArray[ index ].IsStyleAvailable( FontStyle.Regular ) );

            // Assigns through the shared instance rather than this.
            UserSettings.RequestUserSettingsObject().Font_ = new System.Drawing.Font( fontFamilyArray[ index ], 20 );

            # endregion

            # region generate rotation

            // Picks one of the values of Orientation, NumberOfElement excluded.
            this.Orientation_ = (Orientation)rand.Next( (int)Orientation.NumberOfElement );

            # endregion

            # region select palette

            int paletteCount = Palettes.Keys.Count;

            int paletteIndex = rand.Next( paletteCount );

            int paletteTraverseIndex = 0;

            // A Dictionary has no positional access, so keys are walked in enumeration order while
            // counting up to paletteIndex. With 3 palettes and paletteIndex 2, the third key is
            // chosen.
            foreach ( string key in Palettes.Keys )
            {
                if ( paletteTraverseIndex++ == paletteIndex )
                {
                    SelectedPalette = Palettes[ key ];
                    break;
                }
            }

            # endregion
        }

        public string Text;

        /// <summary>
        /// Keyed by the Name text of each Language element in CommonWords.xml.
        /// </summary>
        public Dictionary<String, List<String>> CommonWords;
        public String SelectedLanguage;

        public List<String> CustomWordsRemoved;
        public Orientation Orientation_;
        public int MaximumWords;
        public bool RemoveNumbers;
        public LetterCase LetterCase_;
        public int RemoveWordsShorterThan;
        public bool RemoveCommonWords;
        /// <summary>
        /// Keyed by each ColorSet Name from Palette.xml; CustomPalette is kept separately and is
        /// not added here.
        /// </summary>
        public Dictionary<string, PaletteDefinition> Palettes;
        public PaletteDefinition SelectedPalette;
        public PaletteDefinition CustomPalette;
        public VarianceLevel VarianceLevel_;
        public Font Font_;
        public float MaxWordSize;
        public float MinWordSize;

        private static void LoadCommonWords()
        {
            singletonObject.CommonWords = new Dictionary<String, List<String>>();

            // A relative name resolves against the current working directory, not the executable's
            // folder.
            String path = Path.GetFullPath( @"CommonWords.xml" );

            if ( !( File.Exists( path ) ) )
            {
                throw new Exception( "Can't find " + path );
            }
            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver stops Load from fetching external DTDs or entities the file
            // references.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load( path );
            // Each Language needs a Name child, or InnerText throws a NullReferenceException. A
            // repeated language name makes Dictionary.Add throw.
            foreach ( XmlNode commonWordLanguageNode in xmlDocument.SelectNodes( "CommonWords/Language" ) )
            {
                String language = commonWordLanguageNode.SelectSingleNode( "Name" ).InnerText;
                List<String> wordList = new List<string>();
                foreach ( XmlNode wordNode in commonWordLanguageNode.SelectNodes( "Words/Word" ) )
                {
                    wordList.Add( wordNode.InnerText );
                }
                wordList.TrimExcess();
                singletonObject.CommonWords.Add( language, wordList );
            }
        }

        private static void LoadColorPalette()
        {
            singletonObject.Palettes = new Dictionary<string, PaletteDefinition>();

            String path = Path.GetFullPath( @"Palette.xml" );

            if ( !( File.Exists( path ) ) )
            {
                throw new Exception( "Can't find " + path );
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load( path );
            foreach ( XmlNode colorSetNode in xmlDocument.SelectNodes( "Palette/ColorSet" ) )
            {
                // Each ColorSet needs Name and BackGroundColor children, followed by any number of
                // Color children kept in file order. A repeated Name throws on Add.
                PaletteDefinition palette = new PaletteDefinition( colorSetNode.SelectSingleNode( "Name" ).InnerText, parseColorFromColorNode( colorSetNode.SelectSingleNode( "BackGroundColor" ) ), new List<Microsoft.Xna.Framework.Color>() );

                foreach ( XmlNode colorNode in colorSetNode.SelectNodes( "Color" ) )
                {
                    palette.ColorPool.Add( parseColorFromColorNode( colorNode ) );
                }
                palette.ColorPool.TrimExcess();

                singletonObject.Palettes.Add( palette.Name, palette );
            }
        }

        /// <summary>
        /// Reads the R, G and B children of a node, each decimal or, after a lowercase 0x prefix,
        /// hexadecimal. For example, "0xFF" and "255" both give 255. Values over 255 or other text
        /// make byte.Parse throw, and the returned color is fully opaque.
        /// </summary>
        private static Microsoft.Xna.Framework.Color parseColorFromColorNode( XmlNode colorNode )
        {
            byte red;
            string colorPart = colorNode.SelectSingleNode( "R" ).InnerText;
            if ( colorPart.StartsWith( "0x" ) )
            {
                colorPart = colorPart.Substring( 2 );
                red = byte.Parse( colorPart, System.Globalization.NumberStyles.AllowHexSpecifier );
            }
            else
            {
                red = byte.Parse( colorPart );
            }

            byte green;
            colorPart = colorNode.SelectSingleNode( "G" ).InnerText;
            if ( colorPart.StartsWith( "0x" ) )
            {
                colorPart = colorPart.Substring( 2 );
                green = byte.Parse( colorPart, System.Globalization.NumberStyles.AllowHexSpecifier );
            }
            else
            {
                green = byte.Parse( colorPart );
            }

            byte blue;
            colorPart = colorNode.SelectSingleNode( "B" ).InnerText;
            if ( colorPart.StartsWith( "0x" ) )
            {
                colorPart = colorPart.Substring( 2 );
                blue = byte.Parse( colorPart, System.Globalization.NumberStyles.AllowHexSpecifier );
            }
            else
            {
                blue = byte.Parse( colorPart );
            }

            return new Microsoft.Xna.Framework.Color( red, green, blue );
        }
    }
}
