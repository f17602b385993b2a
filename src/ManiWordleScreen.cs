/*
 * Builds and runs an interactive word-cloud screen: raw text is cleaned, counted and filtered into
 * words sized by frequency, their textures are built in parallel, and a background arbiter thread
 * packs them onto the canvas by walking each word along a spiral until a free spot is found. A
 * pool of checker threads, one per processor, tests candidate spiral points for pixel overlap,
 * coordinated with ManualResetEvent enter and exit pairs. The input and update code lets the user
 * hover, drag, rotate and pin words, sending smaller overlapped words back through the arbiter.
 * Shared layout lists are guarded by static lock objects, and each edit records one undo state by
 * briefly restoring the pre-edit snapshot before saving. Draw eases word display state, draws the
 * words and the selection outline, and can render a tiled PNG of the whole layout.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System.Threading;
using System.Windows.Forms;

using Keys = Microsoft.Xna.Framework.Input.Keys;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;
#endregion //Usings

namespace EvveRel
{
    /// <summary>
    /// This is a singleton class.
    /// </summary>
    public class ManiWordleScreen : ScreenBase
    {
        #region Data
        /// <summary>
        /// Number of spiral candidates each checker thread tests per round; the candidate buffers
        /// hold NumberOfProcessors times this many slots, so with 4 processors a round tests 40
        /// points.
        /// </summary>
        protected const int PlacerCheckerWorkingNumber = 10;
        /// <summary>
        /// Distance in pixels from the top edge of the selected word to the rotator handle, also
        /// the length of the line drawn to it.
        /// </summary>
        protected const float RotatorOffset = 80.0f;
        /// <summary>
        /// Base thickness of the selection outline; DrawControlPoints draws it at a quarter of
        /// this, 2.5 pixels.
        /// </summary>
        protected const float LineWidth = 10.0f;
        /// <summary>
        /// Side of the square hit box used for the mouse pointer when finding the word under it.
        /// </summary>
        protected const int MousePointerCollisionSize = 4;
        /// <summary>
        /// Fraction of the remaining gap to the target background colour closed by each Update.
        /// </summary>
        protected const float ApproachFactorColorRO = 0.1f; //0f < 0.1f <= 1f

        /// <summary>
        /// All words of the current cloud, sorted by descending count after each rebuild; the two
        /// Temp lists below are kept index-aligned with it.
        /// </summary>
        public List<ManiWordleWord> Words;
        /// <summary>
        /// Layout of every word captured when a click selects a word, restored briefly on release
        /// so the undo state saved then shows the layout from before the edit.
        /// </summary>
        public List<WordPositionAndRotationTemp> WordsPositionAndRotationTemp;
        /// <summary>
        /// Scratch copy of the layout after an edit, used to reapply it once the pre-edit state has
        /// been saved.
        /// </summary>
        public List<WordPositionAndRotationTemp> WordsPositionAndRotationTemp2;
        /// <summary>
        /// Arbiter's own copy of newWorkingWords for the running placement; entries below
        /// workingWordsCurrentIndexCopy are treated as placed obstacles.
        /// </summary>
        List<ManiWordleWord> workingWords;
        /// <summary>
        /// Next placement job: fixed words first, then words to place, with
        /// newWorkingWordsStartingIndex marking the boundary. Written on the input side and copied
        /// by the arbiter under NewWorkingWordsLock.
        /// </summary>
        List<ManiWordleWord> newWorkingWords;
        /// <summary>
        /// Partitions used by PushCollidingWords, cleared and refilled on each call rather than
        /// reallocated.
        /// </summary>
        List<ManiWordleWord> handleInputAlreadyPlacedWords;
        List<ManiWordleWord> handleInputToBePlacedWords;
        /// <summary>
        /// One texture builder thread per processor, each waiting on its own enterer event and
        /// signalling its exiter when its word range is done.
        /// </summary>
        List<Thread> wordsBuilderThreads;
        List<ManualResetEvent> wordsBuilderThreadsEnterers;
        List<ManualResetEvent> wordsBuilderThreadsExiters;
        /// <summary>
        /// Half-open word index ranges, indexed by builder thread id and refilled by
        /// InitializeTextures before the threads are released.
        /// </summary>
        List<WordsBuilderThreadParameter> wordsBuilderThreadsParameters;

        /// <summary>
        /// Background thread running PlacerArbitor, woken through placerArbitorThreadBlock.
        /// </summary>
        Thread placerArbitorThread;
        ManualResetEvent placerArbitorThreadBlock;
        /// <summary>
        /// Index of the word the arbiter is placing; the copy is what checker threads read as the
        /// number of already placed words.
        /// </summary>
        int workingWordsCurrentIndex;
        int workingWordsCurrentIndexCopy;
        int newWorkingWordsStartingIndex;
        /// <summary>
        /// Word whose candidate positions the checker threads are testing; set by the arbiter
        /// before it releases them.
        /// </summary>
        ManiWordleWord currentlyPlacingWord;

        /// <summary>
        /// Checker threads; thread ID owns candidate slots ID, ID+N, ID+2N and onward, where N is
        /// the processor count.
        /// </summary>
        List<Thread> placerCheckerThreads;
        List<ManualResetEvent> placerCheckerThreadEnterers;
        List<ManualResetEvent> placerCheckerThreadExiters;
        /// <summary>
        /// Per-slot flag set by a checker when that slot's candidate position overlaps no placed
        /// word.
        /// </summary>
        List<bool> placerCheckerThreadResults;
        List<Vector2> placerCheckerThreadPossibleLocations;
        /// <summary>
        /// Total slot count, NumberOfProcessors times PlacerCheckerWorkingNumber.
        /// </summary>
        int placerCheckerThreadResultsLength;


        UserSettings userSettings;

        /// <summary>
        /// Target background colour, used as is for screenshots; the display colour and its float
        /// channels ease toward it in Update.
        /// </summary>
        Color clearColor;
        Color clearDisplayColor;
        float clearColorR;
        float clearDisplayColorR;
        float clearColorG;
        float clearDisplayColorG;
        float clearColorB;
        float clearDisplayColorB;
        float clearColorA;
        float clearDisplayColorA;

        /// <summary>
        /// True while Left Shift is held; passed to every word's Update in Draw.
        /// </summary>
        bool shouldApplyAlpha;

        /// <summary>
        /// Word picked by the last click, or null; the control points, dragging and pushing all
        /// follow it.
        /// </summary>
        public ManiWordleWord CurrentlySelectedWord;
        /// <summary>
        /// Pin state of the selected word before the click pinned it, used to decide whether
        /// release records a pin undo step.
        /// </summary>
        bool currentlySelectedWordWasPinned;
        /// <summary>
        /// Mouse position in window pixels at the click, paired with the word's position at that
        /// moment so dragging applies the mouse delta.
        /// </summary>
        Vector2 currentlySelectedWordClickDisplayPosition;
        Vector2 currentlySelectedWordClickPosition;


        public ManiWordleWord CurrentlyHoveredWord;
        /// <summary>
        /// Skip value the arbiter passes to Spiral.GetNextPoint: 10 after a push while dragging, 40
        /// for a full repack.
        /// </summary>
        int currentSpiralSkipCount;

        /// <summary>
        /// Nine points of the selection overlay in screen space: 0 is the rotator handle, 1 to 8
        /// the corners and edge midpoints of the word's box. Filled in Draw and read by the next
        /// Update for the rotator hit test.
        /// </summary>
        Vector2[] currentlySelectedWordControlPoints;
        bool currentlySelectedWordRotatorHovered;
        bool currentlySelectedWordRotating;
        /// <summary>
        /// Solid 4 by 4 pseudo-word placed at the mouse so the pixel intersection test can find the
        /// hovered word.
        /// </summary>
        ManiWordleWord mouseCursorWord;
        /// <summary>
        /// Mouse position relative to the screen centre, the frame word positions use; the Screen
        /// variant keeps window coordinates.
        /// </summary>
        Vector2 mouseTrialPosition;
        Vector2 mouseTrialPositionScreen;

        /// <summary>
        /// WorkingWordsLock is always taken before NewWorkingWordsLock, as PlacerArbitor takes them
        /// on its own thread; the other order deadlocks with a placement that is starting. Keep any
        /// new code to this order.
        /// </summary>
        public static object WorkingWordsLock;
        /// <summary>
        /// True from the moment a placement is requested until the arbiter finishes it; hover
        /// testing is skipped while it is set, and HandleReleaseDragging spins on it. Volatile so
        /// that spin reads the arbiter's final write.
        /// </summary>
        volatile bool arbitorActive;
        public static object NewWorkingWordsLock;
        /// <summary>
        /// Held by Draw while words update their display state, and by RebuildScreen while the word
        /// list is replaced.
        /// </summary>
        public static object WordUpdateLock;
        /// <summary>
        /// Outermost lock of RebuildScreen, taken before WordUpdateLock, WorkingWordsLock and
        /// NewWorkingWordsLock in that order.
        /// </summary>
        public static object BuildLock;

        /// <summary>
        /// False while a context menu is open; Update and HandleInput then leave the layout alone.
        /// </summary>
        public bool CanManipulateTheLayout;
        /// <summary>
        /// When set, HandleInput runs its click-selection branch once without a new click and then
        /// clears it.
        /// </summary>
        public bool CanManipulateTheLayoutEnabled;

        private static ManiWordleScreen singletonObject;

        /// <summary>
        /// Set during a gesture and read on release to choose the single undo entry to record:
        /// rotation takes precedence over move, move over pin.
        /// </summary>
        bool moveDetected;
        bool rotationDetected;
        bool pinningDetected;

        /// <summary>
        /// Checked by Draw; when set, the next frame writes a PNG of the whole layout to
        /// ScreenShotFileName and clears the flag.
        /// </summary>
        public bool ShouldTakeScreenShot;
        public string ScreenShotFileName;
        /// <summary>
        /// 30 by 30 tile target; screenshots are rendered one tile at a time and stitched into one
        /// bitmap.
        /// </summary>
        RenderTarget2D screenShotUnitTextureTarget;
        #endregion //Data

        #region Constructor
        private ManiWordleScreen()
        {
            this.workingWords = new List<ManiWordleWord>(1);
            this.newWorkingWords = new List<ManiWordleWord>(1);
            this.handleInputAlreadyPlacedWords = new List<ManiWordleWord>(1);
            this.handleInputToBePlacedWords = new List<ManiWordleWord>(1);
            this.WordsPositionAndRotationTemp = new List<WordPositionAndRotationTemp>(1);
            this.WordsPositionAndRotationTemp2 = new List<WordPositionAndRotationTemp>(1);
            this.Words = new List<ManiWordleWord>(1);
            screenShotUnitTextureTarget = new RenderTarget2D(ScreenManager.SM.GraphicsDevice, 30, 30);
            this.mouseTrialPosition = new Vector2();
            this.CanManipulateTheLayout = true;
            this.currentlySelectedWordControlPoints = new Vector2[9];
            this.userSettings = UserSettings.RequestUserSettingsObject();

            ScreenManager.SM.GraphicsDeviceResetCompleted += new EventHandler<EventArgs>(SM_GraphicsDeviceResetCompleted);
            // Checker threads are started before the arbiter, whose loop signals their events.
            this.LaunchPlacerCheckerThread();
            this.LaunchPlacerArbitorThread();

            // Count 1 and text "."; only the collision data set by hand below is used, making it a
            // 4 by 4 square.
            this.mouseCursorWord = new ManiWordleWord(1, ".");
            this.mouseCursorWord.MaskRO = new List<bool>(16);
            // 16 true entries make a fully solid mask for the 4 by 4 pointer box.
            for (int i = 0; i < 16; i++)
            {
                this.mouseCursorWord.MaskRO.Add(true);
            }

            // Half extents come out at 2, the half diagonal at sqrt(32)/2, about 2.83, and the
            // pixel count at 16.
            this.mouseCursorWord.HeightRO = this.mouseCursorWord.WidthRO = MousePointerCollisionSize;
            this.mouseCursorWord.WidthHalfRO = this.mouseCursorWord.WidthRO / 2f;
            this.mouseCursorWord.WidthHalfNegRO = -this.mouseCursorWord.WidthHalfRO;
            this.mouseCursorWord.HeightHalfRO = this.mouseCursorWord.HeightRO / 2f;
            this.mouseCursorWord.HeightHalfNegRO = -this.mouseCursorWord.HeightHalfRO;
            this.mouseCursorWord.DiagonalHalfRO = (float)Math.Sqrt(this.mouseCursorWord.WidthRO * this.mouseCursorWord.WidthRO + this.mouseCursorWord.HeightRO * this.mouseCursorWord.HeightRO) / 2f;
            this.mouseCursorWord.NumberOfPixelsRO = MousePointerCollisionSize * MousePointerCollisionSize;
            // Builder threads start last and block on their enterer events until
            // InitializeTextures releases them.
            this.PrepareWordBuilderThreads();
        }

        /// <summary>
        /// Creates the screen on first call and builds it from the current settings; later calls
        /// return the same instance without rebuilding.
        /// </summary>
        public static ManiWordleScreen RequestSingletonObject()
        {
            if (ManiWordleScreen.singletonObject == null)
            {
                ManiWordleScreen.singletonObject = new ManiWordleScreen();
                ManiWordleScreen.singletonObject.RebuildScreen();
                return ManiWordleScreen.singletonObject;
            }
            return ManiWordleScreen.singletonObject;
        }

        /// <summary>
        /// Rebuilds the cloud from the settings text. Each previous word's screen and display
        /// position, rotation and colour are kept by text, so surviving words carry their look
        /// over, while new words start far off screen; RepackUnpinnedWords then queues the
        /// placement.
        /// </summary>
        public void RebuildScreen()
        {
            // All four locks in the program's order, so neither Draw nor the arbiter touches the
            // word list while it is replaced.
            lock (ManiWordleScreen.BuildLock)
            {
                lock (ManiWordleScreen.WordUpdateLock)
                {
                    lock (ManiWordleScreen.WorkingWordsLock)
                    {
                        lock (ManiWordleScreen.NewWorkingWordsLock)
                        {
                            SM.MainForm.Cursor = Cursors.WaitCursor;

                            // Selection and hover would otherwise point at words that are about to
                            // be disposed.
                            this.CurrentlySelectedWord = null;
                            this.CurrentlyHoveredWord = null;

                            // Keyed by word text; keys are unique because every word comes from a
                            // key of the counter's dictionary.
                            Dictionary<string, float[]> prevWordData = new Dictionary<string, float[]>();
                            foreach (ManiWordleWord i in this.Words)
                            {
                                float[] temp = new float[7];
                                temp[0] = i.ScreenPosition.X;
                                temp[1] = i.ScreenPosition.Y;
                                temp[2] = i.Rotation;
                                temp[3] = i.ColorRSingle;
                                temp[4] = i.ColorGSingle;
                                temp[5] = i.ColorBSingle;
                                temp[6] = i.ColorASingle;
                                prevWordData.Add(i.TextRO, temp);
                                // Old words are disposed once their data is saved; Words is then
                                // cleared and refilled with new objects.
                                i.Dispose();
                            }

                            this.Words.Clear();
                            this.ProcessText(this.userSettings.Text);
                            // Descending by count, so the most frequent words survive the
                            // MaximumWords cut and AssignFontSizes finds the maximum first and the
                            // minimum last.
                            this.Words.Sort(this.CompareWordCount);
                            if (this.Words.Count > this.userSettings.MaximumWords)
                            {
                                this.Words.RemoveRange(this.userSettings.MaximumWords, this.Words.Count - this.userSettings.MaximumWords);
                            }

                            // An empty cloud gets no sizes, textures or placement; the method
                            // leaves before any of that runs.
                            if (this.Words.Count == 0)
                            {
                                return;
                            }
                            
                            // A word whose text existed before takes the old screen and display
                            // values; only display state carries over, since the repack below
                            // computes the placement again.
                            foreach (ManiWordleWord i in this.Words)
                            {
                                if (prevWordData.ContainsKey(i.TextRO))
                                {
                                    float[] temp = prevWordData[i.TextRO];
                                    i.ScreenPosition.X = i.DisplayPosition.X = temp[0];
                                    i.ScreenPosition.Y = i.DisplayPosition.Y = temp[1];
                                    i.DisplayRotationRO = temp[2];
                                    i.DisplayColorR = temp[3];
                                    i.DisplayColorG = temp[4];
                                    i.DisplayColorB = temp[5];
                                    i.DisplayColorA = temp[6];
                                    continue;
                                }

                                // A new word starts 5000 units from the centre in a random
                                // direction, with its display snapped there.
                                float randomAngle = (float)SM.Random_.NextDouble() * MathHelper.TwoPi;
                                float randomDistance = 5000f;
                                Vector2 random = new Vector2((float)Math.Cos(randomAngle) * randomDistance, (float)Math.Sin(randomAngle) * randomDistance);

                                i.SetPosition(random);
                                i.SetDisplayPositionAndRotationImmediately();
                            }




                            // Order matters: font sizes give each word its pixel area, their total
                            // drives how texture work is split among builder threads, and colours
                            // come last.
                            int areaSum = this.AssignFontSizes();
                            this.InitializeTextures(areaSum);
                            this.AssignColorsForAll();

                            // One snapshot slot per word, index-aligned with Words for the undo
                            // bookkeeping.
                            this.WordsPositionAndRotationTemp.Clear();
                            this.WordsPositionAndRotationTemp2.Clear();
                            for (int i = 0; i < this.Words.Count; i++)
                            {
                                this.WordsPositionAndRotationTemp.Add(new WordPositionAndRotationTemp());
                                this.WordsPositionAndRotationTemp2.Add(new WordPositionAndRotationTemp());
                            }

                            // Cursor is reset before the repack, which runs on the arbiter thread.
                            SM.MainForm.Cursor = Cursors.Arrow;

                            // Queues placement on the arbiter thread and returns without waiting
                            // for it.
                            this.RepackUnpinnedWords();
                        }
                    }
                }
            }
        }

        private void SM_GraphicsDeviceResetCompleted(object sender, EventArgs e)
        {
        }



        #region Rebuild Operations
        /// <summary>
        /// Turns raw text into ManiWordleWord objects: characters that cannot be part of a word
        /// become spaces, case is normalised per setting, words are counted, then common, custom
        /// and short words are dropped.
        /// </summary>
        private void ProcessText(string text)
        {
            char[] textCharArray = text.ToCharArray();
            // Characters are replaced in place in the array, so a plain space is the only
            // separator BuildCounter has to recognise.
            this.RemoveSymbolsOrNumerics(textCharArray);
            text = new string(textCharArray);

            //Process the letter-case
            if (this.userSettings.LetterCase_ == LetterCase.LowerCase)
            {
                text = text.ToLower();
            }
            else if (this.userSettings.LetterCase_ == LetterCase.UpperCase)
            {
                text = text.ToUpper();
            }


            // Counting happens after case folding, so with LowerCase "The" and "the" share one
            // entry; without folding they stay separate keys.
            Dictionary<string, int> wordCount = this.BuildCounter(text);
            if (this.userSettings.RemoveCommonWords)
            {
                this.RemoveCommonWords(wordCount);
            }

            this.RemoveCustomWords(wordCount);
            this.RemoveShortWords(wordCount);

            // Each surviving key becomes one word carrying its count.
            foreach (string i in wordCount.Keys)
            {
                this.Words.Add(new ManiWordleWord(wordCount[i], i));
            }
        }

        /// <summary>
        /// With RemoveNumbers only letters survive, otherwise letters and digits; every other
        /// character, tabs and line breaks included, becomes a space. Example with RemoveNumbers
        /// on: "it's 2nd!" becomes "it s  nd ".
        /// </summary>
        private void RemoveSymbolsOrNumerics(char[] textCharArray)
        {
            if (this.userSettings.RemoveNumbers)
            {
                for (int i = 0; i < textCharArray.Length; i++)
                {
                    if (!Char.IsLetter(textCharArray[i]))
                    {
                        textCharArray[i] = ' ';
                    }
                }
                // Returns so the letter-or-digit pass below does not run as well.
                return;
            }

            for (int i = 0; i < textCharArray.Length; i++)
            {
                if (!Char.IsLetterOrDigit(textCharArray[i]))
                {
                    textCharArray[i] = ' ';
                }
            }
        }

        /// <summary>
        /// Runs only when the selected language has a common word list. Matching ignores case, so
        /// "The" is removed when the list holds "the".
        /// </summary>
        private void RemoveCommonWords(Dictionary<string, int> wordCount)
        {
            if (this.userSettings.CommonWords.ContainsKey(this.userSettings.SelectedLanguage))
            {
                List<string> commonWords = this.userSettings.CommonWords[this.userSettings.SelectedLanguage];//remove this word
                List<string> wordsToRemove = new List<string>();
                // Matches are collected first and removed afterwards, since a Dictionary cannot be
                // changed while its keys are enumerated; a key listed twice is removed once, the
                // second Remove finding nothing.
                foreach (string i in wordCount.Keys)
                {
                    foreach (string j in commonWords)
                    {
                        if (j.ToLower() == i.ToLower())
                        {
                            wordsToRemove.Add(i);
                        }
                    }
                }
                foreach (string i in wordsToRemove)
                {
                    wordCount.Remove(i);
                }
            }
        }

        /// <summary>
        /// Same case-insensitive collect-then-remove pass as RemoveCommonWords, using the user's
        /// own list regardless of language.
        /// </summary>
        private void RemoveCustomWords(Dictionary<string, int> wordCount)
        {
            List<string> customWords = this.userSettings.CustomWordsRemoved;
            List<string> wordsToRemove = new List<string>();
            foreach (string i in wordCount.Keys)
            {
                foreach (string j in customWords)
                {
                    if (j.ToLower() == i.ToLower())
                    {
                        wordsToRemove.Add(i);
                    }
                }
            }
            foreach (string i in wordsToRemove)
            {
                wordCount.Remove(i);
            }
        }

        /// <summary>
        /// Drops keys shorter than the setting; with a setting of 3, "an" goes and "and" stays.
        /// </summary>
        private void RemoveShortWords(Dictionary<string, int> wordCount)
        {
            List<string> wordsToRemove = new List<string>();
            foreach (string i in wordCount.Keys)
            {
                if (i.Length < this.userSettings.RemoveWordsShorterThan)
                {
                    wordsToRemove.Add(i);
                }
            }

            foreach (string i in wordsToRemove)
            {
                wordCount.Remove(i);
            }
        }
        #region Using Counter
        /// <summary>
        /// Counts space-separated words with a two-state scan. The copy with a trailing space acts
        /// as a sentinel, so the last word also meets a space and wordEnd never runs past the
        /// array; i marks the start of the current word and wordEnd scans to its end.
        /// </summary>
        private Dictionary<string, int> BuildCounter(string text)
        {
            // Capacity hint only; the dictionary grows past MaximumWords if the text has more
            // distinct words.
            Dictionary<string, int> wordCount = new Dictionary<string, int>(this.userSettings.MaximumWords);

            StringBuilder temp = new StringBuilder(text);
            temp.Append(" ");
            char[] textCharArray = temp.ToString().ToCharArray();

            int wordStart = 0;
            int wordEnd = 0;

            ScanningState scanningState = ScanningState.NoWordSeen;

            // Trace for "ab cd": i stops at 0, wordEnd runs to the space at 2 and "ab" is counted;
            // i moves to 2, skips the space to 3, wordEnd runs to the sentinel at 5, "cd" is
            // counted, and the loop ends with i equal to the length, 5.
            int i = 0;
            // Bounded by the length without the sentinel, so the appended space is never taken as
            // a word start.
            while (i < text.Length)
            {
                switch (scanningState)
                {
                    case ScanningState.NoWordSeen: //waiting for next word 
                        {
                            if (textCharArray[i] != ' ')
                            {   //new word chars found!
                                // Scanning of the word starts at its first character.
                                wordEnd = i;
                                scanningState = ScanningState.WordFoundAndCounting;
                            }
                            else
                            {
                                i++;
                            }
                        }
                        break;
                    case ScanningState.WordFoundAndCounting:
                        {
                            if (textCharArray[wordEnd] == ' ')
                            {   //end of the word found!
                                // The word spans i up to, but not including, the space at wordEnd.
                                string word = new string(textCharArray, i, wordEnd - i);
                                if (wordCount.ContainsKey(word))
                                {
                                    wordCount[word]++;
                                }
                                else
                                {
                                    wordCount.Add(word, 1);
                                }
                                // Resumes at the space, which the NoWordSeen state then skips.
                                i = wordEnd;
                                scanningState = ScanningState.NoWordSeen;
                            }
                            else
                            {
                                wordEnd++;
                            }
                        }
                        break;
                }//end of switch
            }//end of while

            return wordCount;
        }

        private enum ScanningState
        {
            NoWordSeen,
            WordFoundAndCounting
        }

        /// <summary>
        /// Comparison for descending order by count: y is compared with x, so a word with count 9
        /// sorts before one with count 3.
        /// </summary>
        private int CompareWordCount(ManiWordleWord x, ManiWordleWord y)
        {
            return y.CountRO.CompareTo(x.CountRO);
        }
        #endregion //Using Counter
        #endregion //Rebuild Operations


        #region Initialize Textures
        /// <summary>
        /// Starts one builder thread per processor, each passed its index so it finds its own
        /// events and parameter slot.
        /// </summary>
        private void PrepareWordBuilderThreads()
        {
            this.wordsBuilderThreads = new List<Thread>(SM.NumberOfProcessors);
            this.wordsBuilderThreadsEnterers = new List<ManualResetEvent>(SM.NumberOfProcessors);
            this.wordsBuilderThreadsExiters = new List<ManualResetEvent>(SM.NumberOfProcessors);
            // Stays empty until InitializeTextures fills it; builders only read it after their
            // enterer is set.
            this.wordsBuilderThreadsParameters = new List<WordsBuilderThreadParameter>();

            for (int i = 0; i < SM.NumberOfProcessors; i++)
            {
                this.wordsBuilderThreads.Add(new Thread(new ParameterizedThreadStart(WordsBuilder)));
                this.wordsBuilderThreadsEnterers.Add(new ManualResetEvent(false));
                this.wordsBuilderThreadsExiters.Add(new ManualResetEvent(false));
                this.wordsBuilderThreads[i].Start(i);
            }
        }

        /// <summary>
        /// Splits Words into contiguous ranges of roughly equal pixel work, one per builder thread,
        /// releases every builder and blocks until all have finished. Example: areaSum 1000 on 4
        /// processors gives a share of 250; a range closes at the first word whose running total
        /// passes 250, the next at 500, and after three ranges the threshold becomes 999, so the
        /// last range closes only once the running total passes 999.
        /// </summary>
        private void InitializeTextures(int areaSum)
        {
            int desiredWorkAmountForEachWorker = areaSum / SM.NumberOfProcessors;
            // Guards a total smaller than the processor count, which would give a zero share.
            if (desiredWorkAmountForEachWorker == 0)
            {
                desiredWorkAmountForEachWorker = 1;
            }

            int totalNumberOfPixelsProcessed = 0;
            int numberOfIndividualWorks = 0;
            int upperWordForWorker = desiredWorkAmountForEachWorker;
            // With a single processor the one range closes only once the running total passes
            // areaSum - 1.
            if (SM.NumberOfProcessors == 1)
            {
                upperWordForWorker = areaSum - 1;
            }

            this.wordsBuilderThreadsParameters.Clear();

            int startingIndex = 0;
            for (int i = 0; i < this.Words.Count; i++)
            {
                totalNumberOfPixelsProcessed += this.Words[i].BitmapNumPixelRO;
                // The word that crosses the threshold belongs to the range it closes, hence the
                // upper index i + 1.
                if (upperWordForWorker < totalNumberOfPixelsProcessed)
                {
                    WordsBuilderThreadParameter temp = new WordsBuilderThreadParameter();
                    numberOfIndividualWorks++;

                    temp.StartingIndex = startingIndex;
                    temp.UpperIndex = i + 1;
                    this.wordsBuilderThreadsParameters.Add(temp);

                    upperWordForWorker = desiredWorkAmountForEachWorker * (numberOfIndividualWorks + 1);
                    if (numberOfIndividualWorks == SM.NumberOfProcessors - 1)
                    {
                        upperWordForWorker = areaSum - 1;
                    }

                    startingIndex = i + 1;
                }
            }

            // Threads without a range receive an empty one at Words.Count, so every builder still
            // has a parameter and signals completion.
            for (int i = this.wordsBuilderThreadsParameters.Count; i < SM.NumberOfProcessors; i++)
            {
                WordsBuilderThreadParameter temp = new WordsBuilderThreadParameter();

                temp.StartingIndex = this.Words.Count;
                temp.UpperIndex = this.Words.Count;
                this.wordsBuilderThreadsParameters.Add(temp);

            }

            // Every builder is released, then each exiter is awaited and reset so the next rebuild
            // waits again; all texture work is finished when this method returns.
            for (int i = 0; i < SM.NumberOfProcessors; i++)
            {
                this.wordsBuilderThreadsEnterers[i].Set();
            }
            for (int i = 0; i < SM.NumberOfProcessors; i++)
            {
                this.wordsBuilderThreadsExiters[i].WaitOne(); //wait for the builders to finish their work.
                this.wordsBuilderThreadsExiters[i].Reset();
            }

        }
        #endregion //Initalize Textures

        /// <summary>
        /// Maps each count into (0, 1] and eases it with SmoothStep between MinWordSize and
        /// MaxWordSize, returning the summed pixel counts the words report. Example: counts from 1
        /// to 10 give diff 10, so count 1 uses 0.1 and count 10 uses 1.0, the full maximum size.
        /// Needs a non-empty list sorted by descending count.
        /// </summary>
        private int AssignFontSizes()
        {
            int areaSum = 0;

            float max = this.Words[0].CountRO;
            float min = this.Words[this.Words.Count - 1].CountRO;
            float diff = max - min + 1f;
            for (int i = 0; i < this.Words.Count; i++)
            {
                float fontSize = MathHelper.SmoothStep(this.userSettings.MinWordSize, this.userSettings.MaxWordSize, (this.Words[i].CountRO - min + 1f) / diff);
                int pixelCount = this.Words[i].InitializeFontSize(this.userSettings.Font_, fontSize);
                areaSum += pixelCount;
            }
            return areaSum;
        }

        /// <summary>
        /// Builder loop: waits for its enterer, resets it so the next wait blocks, builds textures
        /// for its half-open range and sets its exiter. The loop has no exit; UnloadContent aborts
        /// the thread.
        /// </summary>
        private void WordsBuilder(object id)
        {
            int localID = (int)id; //when threads started, they start to work. So, I simply, stop them.
            ManualResetEvent myEnterer = this.wordsBuilderThreadsEnterers[localID];
            ManualResetEvent myExiter = this.wordsBuilderThreadsExiters[localID];
            while (true)
            {
                myEnterer.WaitOne();
                myEnterer.Reset();

                // Read after the wake-up, since InitializeTextures rewrites the parameters before
                // each release.
                WordsBuilderThreadParameter parameter = this.wordsBuilderThreadsParameters[localID];

                int upper = parameter.UpperIndex;
                for (int loopIndex = parameter.StartingIndex; loopIndex < upper; loopIndex++)
                {
                    this.Words[loopIndex].InitializeTexture();
                }

                myExiter.Set();
            }
        }
        #endregion //Initialize Textures


        #region Word Placer and Collision Checker
        /// <summary>
        /// Creates one checker thread and event pair per processor plus PlacerCheckerWorkingNumber
        /// result and candidate slots for each, so 4 processors give 40 slots.
        /// </summary>
        private void LaunchPlacerCheckerThread()
        {
            this.placerCheckerThreads = new List<Thread>(SM.NumberOfProcessors);
            this.placerCheckerThreadEnterers = new List<ManualResetEvent>(SM.NumberOfProcessors);
            this.placerCheckerThreadExiters = new List<ManualResetEvent>(SM.NumberOfProcessors);
            this.placerCheckerThreadResults = new List<bool>(SM.NumberOfProcessors * PlacerCheckerWorkingNumber);
            this.placerCheckerThreadPossibleLocations = new List<Vector2>(SM.NumberOfProcessors * PlacerCheckerWorkingNumber);

            for (int i = 0; i < SM.NumberOfProcessors; i++)
            {
                this.placerCheckerThreads.Add(new Thread(new ParameterizedThreadStart(PlaceChecker)));
                this.placerCheckerThreadEnterers.Add(new ManualResetEvent(false));
                this.placerCheckerThreadExiters.Add(new ManualResetEvent(false));
                for (int j = 0; j < PlacerCheckerWorkingNumber; j++)
                {
                    this.placerCheckerThreadResults.Add(false);
                    this.placerCheckerThreadPossibleLocations.Add(new Vector2());
                }
                this.placerCheckerThreads[i].Start(i);
            }

            this.placerCheckerThreadResultsLength = placerCheckerThreadResults.Count;
        }

        /// <summary>
        /// Starts the arbiter thread; it blocks on placerArbitorThreadBlock until a placement is
        /// requested.
        /// </summary>
        private void LaunchPlacerArbitorThread()
        {
            this.placerArbitorThread = new Thread(new ThreadStart(PlacerArbitor));
            this.placerArbitorThreadBlock = new ManualResetEvent(false);
            this.placerArbitorThread.Start();
        }
        #endregion //Word Placer


        #region Update and Input Handling
        /// <summary>
        /// Aborts and joins the arbiter, checker and builder threads, ignoring any exception from
        /// each, then disposes every word. Each of those threads loops forever, so abort is what
        /// ends them.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            if (this.placerArbitorThread != null)
            {
                try
                {
                    // Abort raises ThreadAbortException in the target thread; Join waits for it to
                    // end.
                    this.placerArbitorThread.Abort();
                    this.placerArbitorThread.Join();
                }
                catch
                {
                }
            }

            if (this.placerCheckerThreads != null)
            {
                for (int i = 0; i < this.placerCheckerThreads.Count; i++)
                {
                    try
                    {
                        this.placerCheckerThreads[i].Abort();
                        this.placerCheckerThreads[i].Join();
                    }
                    catch
                    {
                    }
                }
            }

            if (this.wordsBuilderThreads != null)
            {
                for (int i = 0; i < this.wordsBuilderThreads.Count; i++)
                {
                    try
                    {
                        this.wordsBuilderThreads[i].Abort();
                        this.wordsBuilderThreads[i].Join();
                    }
                    catch
                    {
                    }
                }
            }

            // Each word is disposed even if another one throws.
            foreach (ManiWordleWord i in Words)
            {
                try
                {
                    i.Dispose();
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Eases the background colour toward its target and, while the layout can be edited,
        /// updates the alpha flag from Left Shift, the rotator hover and the hovered word.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Each frame closes a tenth of the gap: going from 100 toward 200 a channel reads 110,
            // then 119, then 127.1, before rounding to a byte.
            this.clearDisplayColorR += (this.clearColorR - this.clearDisplayColorR) * ApproachFactorColorRO;
            this.clearDisplayColorG += (this.clearColorG - this.clearDisplayColorG) * ApproachFactorColorRO;
            this.clearDisplayColorB += (this.clearColorB - this.clearDisplayColorB) * ApproachFactorColorRO;
            this.clearDisplayColorA += (this.clearColorA - this.clearDisplayColorA) * ApproachFactorColorRO;
            // Rounded into the byte colour that Draw clears with.
            this.clearDisplayColor.R = (byte)Math.Round(this.clearDisplayColorR);
            this.clearDisplayColor.G = (byte)Math.Round(this.clearDisplayColorG);
            this.clearDisplayColor.B = (byte)Math.Round(this.clearDisplayColorB);
            this.clearDisplayColor.A = (byte)Math.Round(this.clearDisplayColorA);


            if (this.CanManipulateTheLayout)
            {
                if (IN.CurrentKeyboard.IsKeyDown(Keys.LeftShift))
                {
                    this.shouldApplyAlpha = true;
                }
                else
                {
                    this.shouldApplyAlpha = false;
                }

                // Hover testing only runs while the window is active and no placement is in
                // progress, since the arbiter moves words during placement.
                if (SM.ActiveRO && !this.arbitorActive)
                {
                    this.mouseTrialPositionScreen.X = IN.CurrentMouse.X;
                    this.mouseTrialPositionScreen.Y = IN.CurrentMouse.Y;
                    this.mouseTrialPosition.X = this.mouseTrialPositionScreen.X - SM.ScreenCenter.X;
                    this.mouseTrialPosition.Y = this.mouseTrialPositionScreen.Y - SM.ScreenCenter.Y;

                    // The rotator counts as hovered within half its radius, since RadiusSquare
                    // times 0.25 is the square of half the radius. Returns early, so the hovered
                    // word keeps its last value.
                    if (this.CurrentlySelectedWord != null && Vector2.DistanceSquared(this.currentlySelectedWordControlPoints[0], this.mouseTrialPositionScreen) < CC.RotatorTexture.RadiusSquareRO * 0.25f) 
                    {
                        SM.MainForm.Cursor = Cursors.Hand;
                        this.currentlySelectedWordRotatorHovered = true;
                        return;
                    }
                    
                    bool overNoWord = true;

                    // The first word in Words order that overlaps the 4 by 4 pointer box wins.
                    foreach (ManiWordleWord i in this.Words)
                    {
                        if (this.mouseCursorWord.IntersectPixels(ref this.mouseTrialPosition, 0f, i))
                        {
                            SM.MainForm.Cursor = Cursors.Hand;
                            this.currentlySelectedWordRotatorHovered = false;
                            this.CurrentlyHoveredWord = i;
                            overNoWord = false;
                            break;
                        }
                    }

                    if (overNoWord)
                    {
                        // No word under the pointer clears both the hover and the rotator flag.
                        SM.MainForm.Cursor = Cursors.Arrow;
                        this.currentlySelectedWordRotatorHovered = false;
                        this.CurrentlyHoveredWord = null;
                    }
                }
            }
        }

        /// <summary>
        /// Handles undo and redo keys, then, while editing is allowed and the mouse is inside the
        /// window, selection on click, the context menus on right click, and dragging, pushing and
        /// release of the selected word.
        /// </summary>
        public override void HandleInput()
        {
            if (IN.CurrentKeyboard.IsKeyDown(Keys.LeftControl) && IN.IsNewKeyPressed(Keys.Z))
            {
                SM.MainForm.Undo();
                return;
            }

            if (IN.CurrentKeyboard.IsKeyDown(Keys.LeftControl) && IN.IsNewKeyPressed(Keys.Y))
            {
                SM.MainForm.Redo();
                return;
            }


            if (this.CanManipulateTheLayout)
            {
                // Ignores input with the pointer outside the window's rectangle.
                if (IN.CurrentMouse.X < 0 || SM.FullRectangle.Width <= IN.CurrentMouse.X ||
                    IN.CurrentMouse.Y < 0 || SM.FullRectangle.Height <= IN.CurrentMouse.Y)
                {
                    return;
                }

                // A click either starts rotation if the rotator was hovered, or selects the
                // hovered word, which may be null to clear the selection.
                if (IN.NewLeftMouseClicked || IN.NewRightMouseClicked || this.CanManipulateTheLayoutEnabled)
                {
                    // One-shot: cleared as soon as it is used.
                    this.CanManipulateTheLayoutEnabled = false;
                    if (this.currentlySelectedWordRotatorHovered)
                    {
                        this.currentlySelectedWordRotating = true;
                    }
                    else
                    {
                        this.CurrentlySelectedWord = this.CurrentlyHoveredWord;
                        this.currentlySelectedWordRotating = false;
                        // Snapshot of every word taken before this click changes anything;
                        // HandleReleaseDragging restores it briefly to save the undo state.
                        if (this.CurrentlySelectedWord != null)
                        {
                            for (int i = 0; i < this.Words.Count; i++)
                            {
                                this.WordsPositionAndRotationTemp[i].Position.X = this.Words[i].PositionRO.X;
                                this.WordsPositionAndRotationTemp[i].Position.Y = this.Words[i].PositionRO.Y;
                                this.WordsPositionAndRotationTemp[i].Rotation = this.Words[i].Rotation;
                                this.WordsPositionAndRotationTemp[i].Pinned = this.Words[i].Pinned;
                            }


                            this.currentlySelectedWordClickDisplayPosition.X = IN.CurrentMouse.X;
                            this.currentlySelectedWordClickDisplayPosition.Y = IN.CurrentMouse.Y;
                            this.currentlySelectedWordClickPosition.X = this.CurrentlySelectedWord.PositionRO.X;
                            this.currentlySelectedWordClickPosition.Y = this.CurrentlySelectedWord.PositionRO.Y;

                            // Pin state before this click, since the word is pinned just below.
                            this.currentlySelectedWordWasPinned = this.CurrentlySelectedWord.Pinned;
                            // The undo entry is saved before the word is pinned, so undoing
                            // returns it to unpinned.
                            if (IN.NewRightMouseClicked && !this.currentlySelectedWordWasPinned) //just to save the previous stage
                            {
                                SM.MainForm.SaveCurrentState("Pin the word, \"" + this.CurrentlySelectedWord.TextRO + "\"");
                            }

                            // The selected word is pinned and held in place so repacks and pushes
                            // leave it where it is.
                            this.CurrentlySelectedWord.Pinned = true;
                            this.CurrentlySelectedWord.StayAtPosition = true;
                            this.pinningDetected = true;

                        }
                    }
                }


                if (IN.NewRightMouseClicked) //we need to show the context window
                {
                    // Editing stays off while the menu is shown; HandleInput and Update then skip
                    // the layout until CanManipulateTheLayout is set again.
                    this.CanManipulateTheLayout = false;
                    SM.MainForm.Cursor = Cursors.Arrow; //when context window is shown, manipaluate nothing!
                    if (this.CurrentlySelectedWord == null)
                    {
                        SM.MainForm.ShowBackgroundContext();
                        return;
                    }

                    this.pinningDetected = true;
                    SM.MainForm.ShowWordContext(this.CurrentlySelectedWord);
                    return;
                }


                // While a word is selected, pushing runs every frame whether or not the button is
                // held.
                if (this.CurrentlySelectedWord != null)
                {
                    if (IN.CurrentMouse.LeftButton == ButtonState.Pressed)
                    {
                        this.HandleDragging();
                    }


                    this.PushCollidingWords();

                    if (IN.NewLeftMouseReleased)
                    {
                        // Release resolves overlaps and records the undo step.
                        this.HandleReleaseDragging();
                    }
                }
            }
        }

        /// <summary>
        /// Rotates the selected word so its top faces the mouse, or moves it by the mouse delta
        /// since the click. The display is snapped so the word follows the pointer without easing.
        /// </summary>
        private void HandleDragging()
        {
            if (this.currentlySelectedWordRotating)
            {
                // Vector from the word centre in window coordinates to the mouse.
                Vector2 direction = new Vector2(IN.CurrentMouse.X - (this.CurrentlySelectedWord.PositionRO.X + SM.ScreenCenter.X), IN.CurrentMouse.Y - (this.CurrentlySelectedWord.PositionRO.Y + SM.ScreenCenter.Y));
                // A tiny X avoids dividing by zero in the arctangent.
                if (direction.X == 0f)
                {
                    direction.X = 0.0000000001f;
                }

                direction.Normalize();
                // Atan gives (-pi/2, pi/2); adding pi/2 maps it to (0, pi), and a pointer left of
                // the centre subtracts pi to cover (-pi, 0). Examples: mouse straight above gives
                // 0, to the right pi/2, straight below pi, to the left -pi/2.
                float rotation = (float)Math.Atan(direction.Y / direction.X);

                rotation += MathHelper.PiOver2;
                if (IN.CurrentMouse.X < this.CurrentlySelectedWord.PositionRO.X + SM.ScreenCenter.X)
                {
                    rotation -= MathHelper.Pi;
                }


                if (this.CurrentlySelectedWord.Rotation != rotation)
                {
                    this.rotationDetected = true;
                }

                this.CurrentlySelectedWord.SetRotation(rotation);

                this.CurrentlySelectedWord.SetDisplayPositionAndRotationImmediately();
                return;
            }
            else
            {
                // Position at the click plus mouse movement since then: clicked at (300, 200) with
                // the word at (10, -5), the mouse at (320, 190) moves it to (30, -15).
                Vector2 newWordPosition = new Vector2(this.currentlySelectedWordClickPosition.X + (IN.CurrentMouse.X - this.currentlySelectedWordClickDisplayPosition.X),
                    this.currentlySelectedWordClickPosition.Y + (IN.CurrentMouse.Y - this.currentlySelectedWordClickDisplayPosition.Y));


                if (newWordPosition.X != this.CurrentlySelectedWord.PositionRO.X ||
                    newWordPosition.Y != this.CurrentlySelectedWord.PositionRO.Y)
                {
                    this.moveDetected = true;
                }

                this.CurrentlySelectedWord.SetPosition(newWordPosition);
                this.CurrentlySelectedWord.SetDisplayPositionAndRotationImmediately();
            }
        }

        /// <summary>
        /// Sorts the other words into fixed ones and unpinned ones that the selected word overlaps
        /// and that are strictly smaller. When any of the latter exist, they are queued after the
        /// fixed words, sorted by count, and placed again from random points near the centre while
        /// every fixed word keeps its place.
        /// </summary>
        public void PushCollidingWords()
        {
            // The words are read and their StayAtPosition set while the arbiter is not placing them.
            lock (ManiWordleScreen.WorkingWordsLock)
            {
                this.handleInputAlreadyPlacedWords.Clear();
                this.handleInputToBePlacedWords.Clear();

                for (int i = 0; i < this.Words.Count; i++)
                {
                    if (this.CurrentlySelectedWord != this.Words[i])
                    {
                        if (this.Words[i].Pinned)
                        {
                            this.handleInputAlreadyPlacedWords.Add(this.Words[i]);
                        }
                        else
                        {
                            // Tested at the selected word's current position and rotation.
                            if (this.CurrentlySelectedWord.IntersectPixels(ref CurrentlySelectedWord.PositionRO, CurrentlySelectedWord.Rotation, this.Words[i]))
                            {
                                // Only strictly smaller words are pushed; an overlapped word of
                                // equal or larger size stays where it is.
                                if (this.Words[i].WordSizeRO < this.CurrentlySelectedWord.WordSizeRO)
                                {
                                    this.handleInputToBePlacedWords.Add(this.Words[i]);
                                }
                                else
                                {
                                    this.handleInputAlreadyPlacedWords.Add(this.Words[i]);
                                }
                            }
                            else
                            {
                                this.handleInputAlreadyPlacedWords.Add(this.Words[i]);
                            }
                        }
                    }
                    else
                    {
                        this.handleInputAlreadyPlacedWords.Add(this.Words[i]);
                    }

            
                }


                // Without a smaller overlapped word nothing is queued this frame.
                if (this.handleInputToBePlacedWords.Count > 0)
                {
                    lock (ManiWordleScreen.NewWorkingWordsLock)
                    {
                        this.newWorkingWords.Clear();
                        // The arbiter treats entries below this index as obstacles and places the
                        // rest.
                        this.newWorkingWordsStartingIndex = this.handleInputAlreadyPlacedWords.Count;
                        this.handleInputToBePlacedWords.Sort(this.CompareWordCount);

                        for (int i = 0; i < this.handleInputAlreadyPlacedWords.Count; i++)
                        {
                            // Fixed words keep their spot; pushed words get StayAtPosition false
                            // and therefore start from a random point near the centre.
                            this.handleInputAlreadyPlacedWords[i].StayAtPosition = true;
                            this.newWorkingWords.Add(this.handleInputAlreadyPlacedWords[i]);
                        }
                        for (int i = 0; i < this.handleInputToBePlacedWords.Count; i++)
                        {
                            this.handleInputToBePlacedWords[i].StayAtPosition = false;
                            this.newWorkingWords.Add(this.handleInputToBePlacedWords[i]);
                        }

                        // The arbiter itself sets arbitorActive once it wakes; this method does
                        // not.
                        this.currentSpiralSkipCount = PlacerCheckerWorkingNumber;
                        this.placerArbitorThreadBlock.Set();
                    }
                }
            }
        }

        /// <summary>
        /// On release, resolves overlaps around the selected word and queues them for the arbiter,
        /// waits for the placement, then records one undo entry for the rotation, move or pin the
        /// gesture made.
        /// </summary>
        public void HandleReleaseDragging()
        {//this method just reorders everything.
         //if current word intersect with any, they have to change their positions or it pins the current word to its place.
            bool updated = false;
            lock (ManiWordleScreen.WorkingWordsLock)
            {
                lock (ManiWordleScreen.NewWorkingWordsLock)
                {
                    // collidingGreaterWords holds every other word larger than the selected one,
                    // overlapping or not; every other word also goes into exactly one of the
                    // remaining two lists by whether it overlaps the selected word at its current
                    // position.
                    List<ManiWordleWord> collidingWords = new List<ManiWordleWord>(this.Words.Count);
                    List<ManiWordleWord> nonCollidingSmallOrEqualWords = new List<ManiWordleWord>(this.Words.Count);
                    List<ManiWordleWord> collidingGreaterWords = new List<ManiWordleWord>(this.Words.Count);
                    for (int i = 0; i < this.Words.Count; i++)
                    {
                        if (this.CurrentlySelectedWord != this.Words[i])
                        {
                            if (this.CurrentlySelectedWord.WordSizeRO < this.Words[i].WordSizeRO)
                            {
                                collidingGreaterWords.Add(this.Words[i]);
                            }


                            if (this.CurrentlySelectedWord.IntersectPixels(ref this.CurrentlySelectedWord.PositionRO, this.CurrentlySelectedWord.Rotation, this.Words[i]))
                            {
                                collidingWords.Add(this.Words[i]);
                            }
                            else
                            {
                                nonCollidingSmallOrEqualWords.Add(this.Words[i]);
                            }
                        }
                    }


                    if (collidingWords.Count > 0) //OK! Colliding words are found. Now, we should decide for both the current word and the others.
                    {
                        // Larger overlapped words stay put and join the fixed list; smaller or
                        // equal ones are unpinned and kept for re-placement, spiralling out from
                        // their current spot since StayAtPosition is true.
                        bool hasGreater = false;
                        for (int i = 0; i < collidingWords.Count; i++)
                        {
                            ManiWordleWord word = collidingWords[i];
                            if (this.CurrentlySelectedWord.WordSizeRO < collidingWords[i].WordSizeRO) //this smaller word has to be moved. Then, the others are not going to be colliding, since, at the beginning, the other words were not colliding.
                            {
                                word.StayAtPosition = true;
                                nonCollidingSmallOrEqualWords.Add(word);
                                // i-- keeps the loop index on the element that moved into this
                                // slot.
                                collidingWords.RemoveAt(i--);
                                hasGreater = true;
                                continue;
                            }
                            word.StayAtPosition = true;
                            word.Pinned = false;
                        }

                        // When a larger word overlaps, the selected word gives way instead: it
                        // walks a spiral from its spot until it clears every larger word.
                        if (hasGreater)
                        {
                            #region Spiral Position Appliance
                            // Spiral step is a fifteenth of the word size but at least 2: a size
                            // of 60 gives 4, a size of 15 gives 2.
                            float step = MathHelper.Max(this.CurrentlySelectedWord.WordSizeRO / 15f, 2f);
                            Spiral spiral = new Spiral(ref this.CurrentlySelectedWord.PositionRO, step);
                            Vector2 vectorNext;
                            bool collision;
                            do
                            {
                                // This walk passes a fixed skip value of 5 rather than
                                // currentSpiralSkipCount.
                                vectorNext = spiral.GetNextPoint(5);

                                collision = false;
                                // Tests against all larger words, not only the ones that
                                // overlapped, so the new spot clashes with none of them.
                                for (int i = 0; i < collidingGreaterWords.Count; i++)
                                {
                                    if (this.CurrentlySelectedWord.IntersectPixels(ref vectorNext, this.CurrentlySelectedWord.Rotation, collidingGreaterWords[i]))
                                    {
                                        collision = true;
                                        break;
                                    }
                                }
                            } while (collision);
                            #endregion //Spiral Position Appliance

                            // The new spot is pinned, so later repacks leave it there.
                            this.CurrentlySelectedWord.SetPosition(vectorNext);
                            this.CurrentlySelectedWord.StayAtPosition = true;
                            this.CurrentlySelectedWord.Pinned = true;

                            //Words colliding with the new position have to move.
                            for (int i = 0; i < nonCollidingSmallOrEqualWords.Count; i++)
                            {
                                // Only smaller or equal words can hit the new spot, since it
                                // clears all larger ones; any that do are unpinned and joined to
                                // the re-placement list, spiralling out from where they stand.
                                ManiWordleWord word = nonCollidingSmallOrEqualWords[i];
                                if (this.CurrentlySelectedWord.IntersectPixels(ref this.CurrentlySelectedWord.PositionRO, this.CurrentlySelectedWord.Rotation, word))
                                {
                                    word.StayAtPosition = true;
                                    word.Pinned = false;
                                    collidingWords.Insert(0, word);
                                    nonCollidingSmallOrEqualWords.RemoveAt(i--);
                                }
                            }


                            // The selected word is fixed last, at its new pinned spot.
                            nonCollidingSmallOrEqualWords.Add(this.CurrentlySelectedWord);
                        }
                        else
                        {
                            // Without a larger word the selected word stays where it was dropped
                            // and the overlapped words move.
                            nonCollidingSmallOrEqualWords.Add(this.CurrentlySelectedWord);
                        }


                        //nonCollidingSmallOrEqualWords contain the words that will be in the beginning of the new list
                        //and the collidingWords list contain the words that have to be placed again after them

                        collidingWords.Sort(this.CompareWordCount);

                        
                        this.newWorkingWords.Clear();


                        // Fixed words first, then the overlapped ones sorted by descending count,
                        // so larger words claim space before smaller ones.
                        this.newWorkingWordsStartingIndex = nonCollidingSmallOrEqualWords.Count;
                        foreach (ManiWordleWord i in nonCollidingSmallOrEqualWords)
                        {
                            this.newWorkingWords.Add(i);
                        }
                        foreach (ManiWordleWord i in collidingWords)
                        {
                            this.newWorkingWords.Add(i);
                        }

                        // Set here as well as by the arbiter, so the wait below cannot read false
                        // before the arbiter has woken.
                        this.arbitorActive = true;
                        updated = true;
                        this.placerArbitorThreadBlock.Set();
                    }

                }
            }
            this.currentlySelectedWordRotating = false;

            // Spins outside the locks, which the arbiter holds for the whole placement, until it
            // clears arbitorActive.
            if (updated)
            {
                while (this.arbitorActive) {}
            }

            // Records the pre-edit layout as the undo state: the post-edit layout goes to Temp2,
            // Words are reset from Temp, SaveCurrentState is called, then Words and Temp both take
            // the post-edit values so Temp matches the current layout.
            if (this.rotationDetected)
            {
                for (int i = 0; i < this.Words.Count; i++)
                {
                    this.WordsPositionAndRotationTemp2[i].Position.X = this.Words[i].PositionRO.X;
                    this.WordsPositionAndRotationTemp2[i].Position.Y = this.Words[i].PositionRO.Y;
                    this.WordsPositionAndRotationTemp2[i].Rotation = this.Words[i].Rotation;
                    this.WordsPositionAndRotationTemp2[i].Pinned = this.Words[i].Pinned;

                    //Return to saved position
                    this.Words[i].PositionRO.X = this.WordsPositionAndRotationTemp[i].Position.X;
                    this.Words[i].PositionRO.Y = this.WordsPositionAndRotationTemp[i].Position.Y;
                    this.Words[i].Rotation = this.WordsPositionAndRotationTemp[i].Rotation;
                    this.Words[i].Pinned = this.WordsPositionAndRotationTemp[i].Pinned;
                }

                // Called while Words hold the layout from before the gesture.
                SM.MainForm.SaveCurrentState("Rotate the word, \"" + this.CurrentlySelectedWord.TextRO + "\"");

                for (int i = 0; i < this.Words.Count; i++)
                {
                    this.WordsPositionAndRotationTemp[i].Position.X = this.Words[i].PositionRO.X = this.WordsPositionAndRotationTemp2[i].Position.X;
                    this.WordsPositionAndRotationTemp[i].Position.Y = this.Words[i].PositionRO.Y = this.WordsPositionAndRotationTemp2[i].Position.Y;
                    this.WordsPositionAndRotationTemp[i].Rotation = this.Words[i].Rotation = this.WordsPositionAndRotationTemp2[i].Rotation;
                    this.WordsPositionAndRotationTemp[i].Pinned = this.Words[i].Pinned = this.WordsPositionAndRotationTemp2[i].Pinned;
                }
            }
            else if (this.moveDetected)
            {
                // Same save pattern for a move, taken only when no rotation happened during the
                // gesture.
                for (int i = 0; i < this.Words.Count; i++)
                {
                    this.WordsPositionAndRotationTemp2[i].Position.X = this.Words[i].PositionRO.X;
                    this.WordsPositionAndRotationTemp2[i].Position.Y = this.Words[i].PositionRO.Y;
                    this.WordsPositionAndRotationTemp2[i].Rotation = this.Words[i].Rotation;
                    this.WordsPositionAndRotationTemp2[i].Pinned = this.Words[i].Pinned;

                    //Return to saved position
                    this.Words[i].PositionRO.X = this.WordsPositionAndRotationTemp[i].Position.X;
                    this.Words[i].PositionRO.Y = this.WordsPositionAndRotationTemp[i].Position.Y;
                    this.Words[i].Rotation = this.WordsPositionAndRotationTemp[i].Rotation;
                    this.Words[i].Pinned = this.WordsPositionAndRotationTemp[i].Pinned;
                }

                SM.MainForm.SaveCurrentState("Move the word, \"" + this.CurrentlySelectedWord.TextRO + "\"");

                for (int i = 0; i < this.Words.Count; i++)
                {
                    this.WordsPositionAndRotationTemp[i].Position.X = this.Words[i].PositionRO.X = this.WordsPositionAndRotationTemp2[i].Position.X;
                    this.WordsPositionAndRotationTemp[i].Position.Y = this.Words[i].PositionRO.Y = this.WordsPositionAndRotationTemp2[i].Position.Y;
                    this.WordsPositionAndRotationTemp[i].Rotation = this.Words[i].Rotation = this.WordsPositionAndRotationTemp2[i].Rotation;
                    this.WordsPositionAndRotationTemp[i].Pinned = this.Words[i].Pinned = this.WordsPositionAndRotationTemp2[i].Pinned;
                }
            }
            else if (this.pinningDetected && !this.currentlySelectedWordWasPinned)
            {
                // Same pattern for a click that pinned a previously unpinned word without moving
                // or rotating it.
                for (int i = 0; i < this.Words.Count; i++)
                {
                    this.WordsPositionAndRotationTemp2[i].Position.X = this.Words[i].PositionRO.X;
                    this.WordsPositionAndRotationTemp2[i].Position.Y = this.Words[i].PositionRO.Y;
                    this.WordsPositionAndRotationTemp2[i].Rotation = this.Words[i].Rotation;
                    this.WordsPositionAndRotationTemp2[i].Pinned = this.Words[i].Pinned;

                    //Return to saved position
                    this.Words[i].PositionRO.X = this.WordsPositionAndRotationTemp[i].Position.X;
                    this.Words[i].PositionRO.Y = this.WordsPositionAndRotationTemp[i].Position.Y;
                    this.Words[i].Rotation = this.WordsPositionAndRotationTemp[i].Rotation;
                    this.Words[i].Pinned = this.WordsPositionAndRotationTemp[i].Pinned;
                }
                // The saved state shows the word unpinned; the loop below restores the post-edit
                // pins, this word's included.
                this.CurrentlySelectedWord.Pinned = false;
                SM.MainForm.SaveCurrentState("Pin the word, \"" + this.CurrentlySelectedWord.TextRO + "\"");
                this.CurrentlySelectedWord.Pinned = true;

                for (int i = 0; i < this.Words.Count; i++)
                {
                    this.WordsPositionAndRotationTemp[i].Position.X = this.Words[i].PositionRO.X = this.WordsPositionAndRotationTemp2[i].Position.X;
                    this.WordsPositionAndRotationTemp[i].Position.Y = this.Words[i].PositionRO.Y = this.WordsPositionAndRotationTemp2[i].Position.Y;
                    this.WordsPositionAndRotationTemp[i].Rotation = this.Words[i].Rotation = this.WordsPositionAndRotationTemp2[i].Rotation;
                    this.WordsPositionAndRotationTemp[i].Pinned = this.Words[i].Pinned = this.WordsPositionAndRotationTemp2[i].Pinned;
                }
            }

            this.rotationDetected = false;
            this.moveDetected = false;
        }

        #endregion //Update And Input Handling




        #region Draw
        /// <summary>
        /// Updates every word's display state under WordUpdateLock, optionally renders a
        /// screenshot, then draws the words and, in a second batch on top, the selection overlay.
        /// </summary>
        public override void Draw()
        {
            lock (ManiWordleScreen.WordUpdateLock)
            {//word not updated and locked
                for (int i = 0; i < this.Words.Count; i++)
                {
                    // Words receive the alpha flag that Update sets from Left Shift.
                    this.Words[i].Update(this.shouldApplyAlpha);
                }
            }//word not updated and unlocked


            //here we can take a screenshot
            if (this.ShouldTakeScreenShot)
            {
                // Cleared first so the capture runs once; it is done before the frame is drawn
                // because it switches the render target and then returns to the back buffer.
                this.ShouldTakeScreenShot = false;
                this.TakeAScreenShot();
            }

            // Eased background colour, unlike the screenshot, which uses the target colour
            // directly.
            GD.Clear(this.clearDisplayColor);
            SB.Begin(SpriteSortMode.Texture, BlendState.NonPremultiplied);
            for (int i = 0; i < this.Words.Count; i++)
            {
                this.Words[i].Draw(SB);
            }
            SB.End();

            // Second batch so the overlay is drawn over every word.
            SB.Begin(SpriteSortMode.Texture, BlendState.NonPremultiplied);
            // Control points are recomputed every frame from the display position and rotation;
            // Update reads point 0 for the rotator hit test.
            this.SetControlPoints();
            if (this.CurrentlySelectedWord != null)
            {
                this.DrawControlPoints();
            }
            SB.End();
        }

        /// <summary>
        /// Renders the whole layout at final positions and colours into 30 by 30 tiles and stitches
        /// them into a PNG. The bounding box covers the rotated corners of every word, padded by 20
        /// pixels and rounded up to whole tiles; display positions are restored afterwards.
        /// </summary>
        private void TakeAScreenShot()
        {
            SM.MainForm.Cursor = Cursors.WaitCursor;

            for (int i = 0; i < this.Words.Count; i++)
            {
                // Snaps position, rotation and colour to their targets so the image shows the
                // settled layout.
                this.Words[i].SetDisplayPositionAndRotationImmediately();
                this.Words[i].DisplayColorR = this.Words[i].ColorRO.R;
                this.Words[i].DisplayColorG = this.Words[i].ColorRO.G;
                this.Words[i].DisplayColorB = this.Words[i].ColorRO.B;
                this.Words[i].DisplayColorA = this.Words[i].ColorRO.A;
                // Draw takes the colour that Update rounds from these, so it is rounded again here.
                this.Words[i].Update(false);
            }

            float bottom, right;
            float top, left;
            Vector2[] corners = new Vector2[4]; // there are four corners.
            left = top = float.MaxValue;
            right = bottom = float.MinValue;
            // Each word's four box corners are transformed by its matrix and folded into the
            // minimum and maximum bounds.
            for (int i = 0; i < this.Words.Count; i++)
            {
                corners[0] = Vector2.Transform(new Vector2(this.Words[i].WidthHalfNegRO, this.Words[i].HeightHalfNegRO), this.Words[i].TransformMatrixRO);
                corners[1] = Vector2.Transform(new Vector2(this.Words[i].WidthHalfRO, this.Words[i].HeightHalfNegRO), this.Words[i].TransformMatrixRO);
                corners[2] = Vector2.Transform(new Vector2(this.Words[i].WidthHalfNegRO, this.Words[i].HeightHalfRO), this.Words[i].TransformMatrixRO);
                corners[3] = Vector2.Transform(new Vector2(this.Words[i].WidthHalfRO, this.Words[i].HeightHalfRO), this.Words[i].TransformMatrixRO);
                for (int j = 0; j < 4; j++)
                {
                    if (right < corners[j].X)
                    {
                        right = corners[j].X;
                    }
                    if (corners[j].X < left)
                    {
                        left = corners[j].X;
                    }
                    if (corners[j].Y < top)
                    {
                        top = corners[j].Y;
                    }
                    if (bottom < corners[j].Y)
                    {
                        bottom = corners[j].Y;
                    }
                }
            }

            float extraPixels = 20.0f;
            top -= extraPixels;
            bottom += extraPixels;
            left -= extraPixels;
            right += extraPixels;

            // Casting truncates toward zero.
            int topInt = (int)top;
            int bottomInt = (int)bottom;
            int rightInt = (int)right;
            int leftInt = (int)left;
            int bigBitmapWidth = rightInt - leftInt;
            int bigBitmapHeight = bottomInt - topInt;

            int tileWidth = screenShotUnitTextureTarget.Width;
            int tileHeight = screenShotUnitTextureTarget.Height;

            // Rounds up to whole tiles: a width of 95 gives 3 full tiles plus a remainder of 5, so
            // 4 tiles and a 120 pixel wide bitmap.
            int numTimesWidth = bigBitmapWidth / tileWidth;
            if (bigBitmapWidth % tileWidth != 0)
            {
                numTimesWidth++;
            }

            int numTimesHeight = bigBitmapHeight / tileHeight;
            if (bigBitmapHeight % tileHeight != 0)
            {
                numTimesHeight++;
            }

            // Bitmap size is the padded box rounded up to whole tiles.
            bigBitmapWidth = tileWidth * numTimesWidth;
            bigBitmapHeight = tileHeight * numTimesHeight;
            System.Drawing.Bitmap bigBitmap = new System.Drawing.Bitmap(bigBitmapWidth, bigBitmapHeight);

            // Display positions are saved because each tile overwrites them.
            List<Vector2> displayPositions = new List<Vector2>(this.Words.Count);
            for (int i = 0; i < this.Words.Count; i++)
            {
                displayPositions.Add(this.Words[i].DisplayPosition);
            }

            for (int rowIndex = 0; rowIndex < numTimesHeight; rowIndex++)
            {
                for (int columnIndex = 0; columnIndex < numTimesWidth; columnIndex++)
                {
                    // Each tile redraws every word; whatever lies outside the tile falls off the
                    // 30 by 30 target.
                    GD.SetRenderTarget(screenShotUnitTextureTarget);
                    GD.Clear(this.clearColor);
                    SB.Begin(SpriteSortMode.Texture, BlendState.NonPremultiplied);
                    for (int i = 0; i < this.Words.Count; i++)
                    {
                        // Shifts the layout so this tile's top-left corner lands at the target's
                        // origin.
                        this.Words[i].DisplayPosition.X = this.Words[i].PositionRO.X - leftInt - columnIndex * tileWidth;
                        this.Words[i].DisplayPosition.Y = this.Words[i].PositionRO.Y - topInt - rowIndex * tileHeight;
                        this.Words[i].Draw(SB);
                    }
                    SB.End();
                    GD.SetRenderTarget(null);

                    Microsoft.Xna.Framework.Color[] colors = new Microsoft.Xna.Framework.Color[tileWidth * tileHeight];
                    // GetData copies the tile row by row, so index h * tileWidth + w addresses row
                    // h, column w.
                    this.screenShotUnitTextureTarget.GetData<Microsoft.Xna.Framework.Color>(colors);

                    for (int h = 0; h < tileHeight; h++)
                    {
                        for (int w = 0; w < tileWidth; w++)
                        {
                            int pixelIndex = h * tileWidth + w;
                            // Alpha is forced to 255, so the PNG is opaque.
                            System.Drawing.Color col = System.Drawing.Color.FromArgb(255, colors[pixelIndex].R, colors[pixelIndex].G, colors[pixelIndex].B);
                            bigBitmap.SetPixel(columnIndex * tileWidth + w, rowIndex * tileHeight + h, col);
                        }
                    }
                }
            }

            bigBitmap.Save(this.ScreenShotFileName, System.Drawing.Imaging.ImageFormat.Png);
            bigBitmap.Dispose();

            for (int i = 0; i < this.Words.Count; i++)
            {
                this.Words[i].DisplayPosition = displayPositions[i];
            }

            SM.MainForm.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Computes the nine overlay points: box offsets around the word centre, rotated by the
        /// display rotation and then translated to the display position.
        /// </summary>
        private void SetControlPoints()
        {
            if (this.CurrentlySelectedWord == null)
            {
                return;
            }

            this.SetUnrotatedControlPoints();

            // Position our control points around the rotated rectangle.
            Matrix rotationMatrix;
            Matrix.CreateRotationZ(CurrentlySelectedWord.DisplayRotationRO, out rotationMatrix);

            Matrix translationMatrrix = Matrix.Identity;
            translationMatrrix.M41 = CurrentlySelectedWord.DisplayPosition.X;
            translationMatrrix.M42 = CurrentlySelectedWord.DisplayPosition.Y;

            Matrix transformMatrix;
            // Rotation is applied before translation, so the offsets turn about the word centre.
            Matrix.Multiply(ref rotationMatrix, ref translationMatrrix, out transformMatrix);


            for (int i = 0; i < 9; i++)
            {
                Vector2.Transform(ref this.currentlySelectedWordControlPoints[i], ref transformMatrix, out this.currentlySelectedWordControlPoints[i]);
            }
        }

        /// <summary>
        /// Offsets from the word centre before rotation, in reading order: 1 to 3 along the top
        /// edge, 4 and 5 at the middle of the sides, 6 to 8 along the bottom.
        /// </summary>
        private void SetUnrotatedControlPoints()
        {
            // Rotator handle, placed RotatorOffset above the top edge of the word, at the end of
            // the line drawn to it.
            this.currentlySelectedWordControlPoints[0] = new Vector2(0, -RotatorOffset + CurrentlySelectedWord.HeightHalfNegRO);

            this.currentlySelectedWordControlPoints[1] = new Vector2(CurrentlySelectedWord.WidthHalfNegRO, CurrentlySelectedWord.HeightHalfNegRO);

            this.currentlySelectedWordControlPoints[2] = new Vector2(0, CurrentlySelectedWord.HeightHalfNegRO);

            this.currentlySelectedWordControlPoints[3] = new Vector2(CurrentlySelectedWord.WidthHalfRO, CurrentlySelectedWord.HeightHalfNegRO);

            this.currentlySelectedWordControlPoints[4] = new Vector2(CurrentlySelectedWord.WidthHalfNegRO, 0);

            this.currentlySelectedWordControlPoints[5] = new Vector2(CurrentlySelectedWord.WidthHalfRO, 0);

            this.currentlySelectedWordControlPoints[6] = new Vector2(CurrentlySelectedWord.WidthHalfNegRO, CurrentlySelectedWord.HeightHalfRO);

            this.currentlySelectedWordControlPoints[7] = new Vector2(0, CurrentlySelectedWord.HeightHalfRO);

            this.currentlySelectedWordControlPoints[8] = new Vector2(CurrentlySelectedWord.WidthHalfRO, CurrentlySelectedWord.HeightHalfRO);
        }

        /// <summary>
        /// Draws the outline and rotator from the transformed points: a white texture is stretched
        /// along the word's rotation for the top and bottom edges and along the perpendicular for
        /// the side edges and the rotator line, with origin (0, 0.5) centring the 2.5 pixel
        /// thickness on the path.
        /// </summary>
        private void DrawControlPoints()
        {
            float rotation = CurrentlySelectedWord.DisplayRotationRO;
            float perpencidularRotation = rotation + MathHelper.PiOver2;
            Vector2 pointPosition = new Vector2();
            {
                float lineWidth = LineWidth / 4f;

                pointPosition.X = currentlySelectedWordControlPoints[0].X;
                pointPosition.Y = currentlySelectedWordControlPoints[0].Y;
                // Line from the rotator handle to the top edge midpoint, RotatorOffset long.
                SB.Draw(CC.BlankWhiteTexture, pointPosition, null, SM.ColorGray, perpencidularRotation, new Vector2(0, 0.5f), new Vector2(RotatorOffset, lineWidth), SpriteEffects.None, 1);
            }
            {
                float lineWidth = LineWidth / 4f;

                pointPosition.X = currentlySelectedWordControlPoints[1].X;
                pointPosition.Y = currentlySelectedWordControlPoints[1].Y;
                // Top edge, from the top-left corner along the word's width.
                SB.Draw(CC.BlankWhiteTexture, pointPosition, null, SM.ColorGray, rotation, new Vector2(0, 0.5f), new Vector2(CurrentlySelectedWord.WidthRO, lineWidth), SpriteEffects.None, 1);
            }
            {
                float lineWidth = LineWidth / 4f;

                pointPosition.X = currentlySelectedWordControlPoints[1].X;
                pointPosition.Y = currentlySelectedWordControlPoints[1].Y;
                // Left edge, from the top-left corner along the height.
                SB.Draw(CC.BlankWhiteTexture, pointPosition, null, SM.ColorGray, perpencidularRotation, new Vector2(0, 0.5f), new Vector2(CurrentlySelectedWord.HeightRO, lineWidth), SpriteEffects.None, 1);
            }
            {
                float lineWidth = LineWidth / 4f;

                pointPosition.X = currentlySelectedWordControlPoints[3].X;
                pointPosition.Y = currentlySelectedWordControlPoints[3].Y;
                // Right edge, from the top-right corner.
                SB.Draw(CC.BlankWhiteTexture, pointPosition, null, SM.ColorGray, perpencidularRotation, new Vector2(0, 0.5f), new Vector2(CurrentlySelectedWord.HeightRO, lineWidth), SpriteEffects.None, 1);
            }
            {
                float lineWidth = LineWidth / 4f;

                pointPosition.X = currentlySelectedWordControlPoints[6].X;
                pointPosition.Y = currentlySelectedWordControlPoints[6].Y;
                // Bottom edge, from the bottom-left corner.
                SB.Draw(CC.BlankWhiteTexture, pointPosition, null, SM.ColorGray, rotation, new Vector2(0, 0.5f), new Vector2(CurrentlySelectedWord.WidthRO, lineWidth), SpriteEffects.None, 1);
            }
            {
                pointPosition.X = currentlySelectedWordControlPoints[0].X;
                pointPosition.Y = currentlySelectedWordControlPoints[0].Y;
                // Rotator icon, centred on point 0 and never rotated.
                SB.Draw(CC.RotatorTexture.TextureRO, pointPosition, null, SM.ColorWhite, 0, CC.RotatorTexture.TextureCenterRO, 1.0f, SpriteEffects.None, 1f);
            }
        }
        #endregion //Draw

        #region Word Placre Arbitor and Checker
        /// <summary>
        /// Arbiter loop: waits for a request, copies the queued list into workingWords, then places
        /// each word from newWorkingWordsStartingIndex on in turn. For each word it fills every
        /// candidate slot with successive spiral points, releases the checker threads, waits for
        /// all of them and takes the lowest slot marked free; if none is, it asks the spiral for
        /// the next batch.
        /// </summary>
        private void PlacerArbitor()
        {
            while (true) //while the thread is alive
            {
                this.placerArbitorThreadBlock.WaitOne(); //Wait for work
                // Reset right away, so a request made during a placement leaves the event set and
                // triggers another round.
                this.placerArbitorThreadBlock.Reset();
                this.arbitorActive = true;

                //Time to place words
                lock (ManiWordleScreen.WorkingWordsLock)
                {
                    // Held for the whole placement, so PushCollidingWords and
                    // HandleReleaseDragging wait until it ends.
                    this.workingWords.Clear();
                    lock (ManiWordleScreen.NewWorkingWordsLock)
                    {
                        foreach (ManiWordleWord i in this.newWorkingWords)
                        {
                            this.workingWords.Add(i);
                        }
                    }

                    int allSum = 0;
                    foreach (ManiWordleWord i in this.workingWords)
                    {
                        allSum += i.InkedPixelsRO;
                    }

                    // Random starting spread grows with the square root of the total inked pixels:
                    // 40000 pixels give 100, so X starts in [-100, 100] and Y in [-50, 50] after
                    // the integer halving; at least 1 for very small totals.
                    int randomVariance = (int)(Math.Sqrt(allSum) / 2.0);
                    randomVariance = Math.Max(randomVariance, 1);

                    // Entries below this index are fixed obstacles; each placed word then becomes
                    // one for the words after it.
                    this.workingWordsCurrentIndex = this.newWorkingWordsStartingIndex;
                    while (this.workingWordsCurrentIndex < this.workingWords.Count)
                    {
                        // The copy is what checker threads read as the number of words to test
                        // against.
                        this.workingWordsCurrentIndexCopy = this.workingWordsCurrentIndex;
                        this.currentlyPlacingWord = this.workingWords[this.workingWordsCurrentIndexCopy];


                        // Cleared once per word; a batch without a free slot leaves every flag
                        // false, so no reset is needed between batches.
                        for (int i = 0; i < this.placerCheckerThreadResultsLength; i++)
                        {
                            this.placerCheckerThreadResults[i] = false;
                        }


                        Vector2 placerPoint = new Vector2();
                        // Fixed or pushed words spiral out from where they are; the others start
                        // from a random point near the centre.
                        if (this.currentlyPlacingWord.StayAtPosition)
                        {
                            placerPoint.X = this.currentlyPlacingWord.PositionRO.X;
                            placerPoint.Y = this.currentlyPlacingWord.PositionRO.Y;
                        }
                        else
                        {
                            placerPoint.X = SM.Random_.Next(-randomVariance, randomVariance + 1);
                            placerPoint.Y = SM.Random_.Next(-randomVariance, randomVariance + 1) / 2;
                        }

                        // Step is a thirtieth of the word size but at least 2: a size of 120 gives
                        // 4.
                        float step = MathHelper.Max(this.currentlyPlacingWord.WordSizeRO / 30f, 2f);
                        Spiral placementSpiral = new Spiral(ref placerPoint, step);

                        int index;
                        do
                        {
                            for (int i = 0; i < this.placerCheckerThreadResultsLength; i++)
                            {
                                this.placerCheckerThreadPossibleLocations[i] = placementSpiral.GetNextPoint(this.currentSpiralSkipCount);
                            }

                            // Releases all checkers, then waits for every exiter and resets it
                            // before the results are read.
                            for (int i = 0; i < SM.NumberOfProcessors; i++)
                            {
                                this.placerCheckerThreadEnterers[i].Set();
                            }
                            for (int i = 0; i < SM.NumberOfProcessors; i++)
                            {
                                this.placerCheckerThreadExiters[i].WaitOne();
                                this.placerCheckerThreadExiters[i].Reset();
                            }

                            // Each checker marks only its first free slot and slots interleave, so
                            // the lowest marked slot is the first free point of the batch in
                            // spiral order. Example with 4 checkers: if slot 6 is the first free
                            // one, checker 2 found its slot 2 blocked and marked 6, and every
                            // other marked slot lies beyond 6.
                            index = this.placerCheckerThreadResultsLength;
                            for (int i = 0; i < this.placerCheckerThreadResultsLength; i++)
                            {
                                if (this.placerCheckerThreadResults[i])
                                {
                                    index = i;
                                    break;
                                }
                            }

                        } while (index >= this.placerCheckerThreadResultsLength);

                        // The word takes the chosen point and becomes an obstacle for the next
                        // word.
                        this.currentlyPlacingWord.SetPosition(this.placerCheckerThreadPossibleLocations[index]);
                        this.workingWordsCurrentIndex++;
                    }
                }

                this.arbitorActive = false;
            }
        }

        /// <summary>
        /// Checker loop: on each release it tests its slots ID, ID+N, ID+2N and onward against
        /// every placed word and marks the first one with no overlap, leaving its later slots
        /// untested. With N = 4 and ID = 1 it covers slots 1, 5, 9 up to 37.
        /// </summary>
        private void PlaceChecker(object IDasInt32)
        {
            int ID = (int)IDasInt32;

            ManualResetEvent enterer = this.placerCheckerThreadEnterers[ID];
            ManualResetEvent exiter = this.placerCheckerThreadExiters[ID];

            // Stride between this checker's slots.
            int step = SM.NumberOfProcessors;


            while (true)
            {
                enterer.WaitOne();
                enterer.Reset();

                // Read after the release; the arbiter writes these before setting the enterers.
                ManiWordleWord ourWord = this.currentlyPlacingWord;
                float ourRotation = ourWord.Rotation;
                int placedWordCount = this.workingWordsCurrentIndexCopy;

                for (int i = 0; i < PlacerCheckerWorkingNumber; i++)
                {
                    // Slot ID + i * N; across all N checkers every slot is covered exactly once.
                    Vector2 ourPosition = this.placerCheckerThreadPossibleLocations[ID + i * step];
                    bool collision = false;
                    for (int j = 0; j < placedWordCount; j++)
                    {
                        if (ourWord.IntersectPixels(ref ourPosition, ourRotation, this.workingWords[j]))
                        {
                            collision = true;
                            break;
                        }
                    }
                    if (!collision)
                    {
                        this.placerCheckerThreadResults[ID + i * step] = true;
                        break;
                    }
                }




                exiter.Set();
            }
        }
        #endregion //Word Placer Arbitor

        #region Assigning [Rotation, Color]
        /// <summary>
        /// Gives every unpinned word a new rotation; pinned words keep theirs.
        /// </summary>
        private void AssignRotationsForAll()
        {
            foreach (ManiWordleWord i in this.Words)
            {
                if (!i.Pinned)
                {
                    this.AssignRotationFor(i);
                }
            }
        }

        /// <summary>
        /// AnyWhichWay picks a uniform angle in a range one pi wide starting at -1.5393804. The
        /// other settings choose between 0 and pi/2: Random.Next(1, 100) returns 1 to 99, and the
        /// word turns vertical when that value is at most max. So Horizontal never turns a word,
        /// Vertical always does, and MostlyHorizontal turns 20 draws in 99.
        /// </summary>
        private void AssignRotationFor(ManiWordleWord word)
        {
            if (this.userSettings.Orientation_ == Orientation.AnyWhichWay)
            {
                word.SetRotation((float)SM.Random_.NextDouble() * MathHelper.Pi - 1.5393804f);
                return;
            }

            int max = 0;
            switch (this.userSettings.Orientation_)
            {
                case Orientation.Horizontal:
                    max = 0;
                    break;
                case Orientation.MostlyHorizontal:
                    max = 20;
                    break;
                case Orientation.HalfAndHalf:
                    max = 50;
                    break;
                case Orientation.MostlyVertical:
                    max = 80;
                    break;
                case Orientation.Vertical:
                    max = 100;
                    break;
            }


            int randomChoice = SM.Random_.Next(1, 100);
            if (max < randomChoice)
            {
                word.SetRotation(0f);
            }
            else
            {
                word.SetRotation(MathHelper.Pi * 0.5f);
            }
        }

        /// <summary>
        /// Sets the background target from the palette and recolours every unpinned word; pinned
        /// words keep their colour.
        /// </summary>
        public void AssignColorsForAll()
        {
            this.SetBackGroundColor(this.userSettings.SelectedPalette.BackGroundColor);
            foreach (ManiWordleWord i in this.Words)
            {
                if (!i.Pinned)
                {
                    this.AssignColorFor(i);
                }
            }
        }

        /// <summary>
        /// Picks a random palette colour and jitters it by up to max per channel, max coming from
        /// the variance level. Grey entries, with equal channels, get one shared offset up to four
        /// times as large so they stay grey: at SomeVariance, max 20, a grey moves by up to 80.
        /// Channels are clamped to 0..254 and the resulting colour is opaque.
        /// </summary>
        private void AssignColorFor(ManiWordleWord word)
        {
            int max = 0;
            switch (this.userSettings.VarianceLevel_)
            {
                case VarianceLevel.ExactPaletteColors:
                    max = 0;
                    break;
                case VarianceLevel.ALittleVariance:
                    max = 10;
                    break;
                case VarianceLevel.SomeVariance:
                    max = 20;
                    break;
                case VarianceLevel.LotsOfVariance:
                    max = 30;
                    break;
                case VarianceLevel.WildVariance:
                    max = 40;
                    break;
            }

            int r = 0;
            int g = 0;
            int b = 0;


            // Random.Next(0, Count) can pick any index of the pool, which must not be empty.
            int randomCol = SM.Random_.Next(0, this.userSettings.SelectedPalette.ColorPool.Count);
            Color picked = this.userSettings.SelectedPalette.ColorPool[randomCol];
            if (picked.R == picked.G && picked.G == picked.B) //if grey colors
            {
                int grey = SM.Random_.Next(-max * 4, max * 4 + 1);
                r = picked.R + grey;
                g = picked.G + grey;
                b = picked.B + grey;
            }
            else
            {
                r = picked.R + SM.Random_.Next(-max, max + 1);
                g = picked.G + SM.Random_.Next(-max, max + 1);
                b = picked.B + SM.Random_.Next(-max, max + 1);
            }

            r = (int)MathHelper.Clamp(r, 0, 254);
            g = (int)MathHelper.Clamp(g, 0, 254);
            b = (int)MathHelper.Clamp(b, 0, 254);
            Color decided = new Color(r, g, b);
            word.SetColor(ref decided);
        }

        /// <summary>
        /// Queues a full repack: unpinned words get new rotations, pinned words stay fixed at the
        /// front of the list, and unpinned words follow sorted by count with StayAtPosition false
        /// so each starts from a random point near the centre. The arbiter runs the job; this
        /// method does not wait for it.
        /// </summary>
        public void RepackUnpinnedWords()
        {//this method just reorders every unpinned words and return into the beginning. when it evaluates the words, they are must be reverted.

            if (this.workingWords != null)
            {
                this.workingWordsCurrentIndex = this.workingWords.Count;

                lock (ManiWordleScreen.WorkingWordsLock)
                {
                    this.AssignRotationsForAll();

                    List<ManiWordleWord> unpinned = new List<ManiWordleWord>(Words.Count);
                    List<ManiWordleWord> pinned = new List<ManiWordleWord>(Words.Count);
                    foreach (ManiWordleWord i in this.Words)
                    {
                        if (i.Pinned)
                        {
                            // Pinned words are fixed obstacles; unpinned words are placed again.
                            i.StayAtPosition = true;
                            pinned.Add(i);
                        }
                        else
                        {
                            i.StayAtPosition = false;
                            unpinned.Add(i);
                        }
                    }

                    unpinned.Sort(this.CompareWordCount);
                    lock (ManiWordleScreen.NewWorkingWordsLock)
                    {
                        // Boundary between fixed words and words to place.
                        this.newWorkingWordsStartingIndex = pinned.Count;
                        this.newWorkingWords.Clear();
                        foreach (ManiWordleWord i in pinned)
                        {
                            this.newWorkingWords.Add(i);
                        }
                        foreach (ManiWordleWord i in unpinned)
                        {
                            this.newWorkingWords.Add(i);
                        }
                    }
                    // Skip count 40 here against 10 for pushes while dragging.
                    this.currentSpiralSkipCount = 40;
                    // Set before signalling so hover testing pauses at once.
                    this.arbitorActive = true;
                    this.placerArbitorThreadBlock.Set();
                }

            }
            
        }
        #endregion //Assigning [Rotation, Color]


        /// <summary>
        /// Sets the target only; Update eases the displayed colour toward it over the following
        /// frames.
        /// </summary>
        public void SetBackGroundColor(Color color)
        {
            this.clearColor = color;
            this.clearColorR = color.R;
            this.clearColorG = color.G;
            this.clearColorB = color.B;
            this.clearColorA = color.A;
        }

        /// <summary>
        /// Clears the selection and every pin flag without moving anything; the next repack places
        /// every word afresh.
        /// </summary>
        public void UnpinAll()
        {
            this.CurrentlySelectedWord = null;
            foreach (ManiWordleWord i in this.Words)
            {
                i.Pinned = false;
            }
        }
        
        #region Helper Classes
        /// <summary>
        /// Half-open range [StartingIndex, UpperIndex) of Words for one builder thread; equal
        /// values mean no work.
        /// </summary>
        private class WordsBuilderThreadParameter
        {
            public int StartingIndex;
            public int UpperIndex;
        }

        /// <summary>
        /// Layout of one word, stored at the same index as that word in Words.
        /// </summary>
        public class WordPositionAndRotationTemp
        {
            public Vector2 Position;
            public float Rotation;
            public bool Pinned;
        }
        #endregion //Helper Classes
    }
}
