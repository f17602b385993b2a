#region using directives

using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Drawing = System.Drawing;

#endregion

namespace EvveRel
{
    public class ManiWordleWord : System.IDisposable
    {

        #region Initialization, Setup, and Disposal

         /// <summary>
         /// The word subscribes to the device-reset event, so Dispose must be called to unsubscribe
         /// it.
         /// </summary>
         public ManiWordleWord(int count, string text)
        {
            sM = ScreenManager.SM;
            sM.GraphicsDeviceResetCompleted += new
                System.EventHandler<System.EventArgs>(sM_GraphicsDeviceResetCompleted);

            CountRO = count;
            TextRO = text;
            Pinned = false;
            ScreenPosition = new Vector2();
            DisplayPosition = new Vector2();
            displayColor = Color.Black;

            // Position and rotation each rebuild the transform from both partial matrices, so
            // these calls set up TransformMatrixRO and its inverse for a word that is never moved.
            SetPosition(new Vector2(0, 0));
            SetRotation(0);
        }      
 
        private void sM_GraphicsDeviceResetCompleted(object sender, System.EventArgs e)
        {
            FixScreenPosition();
        }

        /// <summary>
        /// This must run before InitializeTexture, because it sets the font and bitmap size that
        /// the texture is drawn with. It returns the bitmap's pixel count.
        /// </summary>
        public int InitializeFontSize(Drawing.Font font, float size)
        {
            WordSizeRO = size;
            // The font is rebuilt in pixel units, so the size means pixels whatever the unit of
            // the source font.
            FontRO?.Dispose();
            FontRO = new Drawing.Font(font.FontFamily, size, font.Style, Drawing.GraphicsUnit.Pixel);

            Drawing.Bitmap longestBitmap = new Drawing.Bitmap(1, 1);
            Drawing.Graphics longestGraphics = Drawing.Graphics.FromImage(longestBitmap);
            Drawing.SizeF textSize = longestGraphics.MeasureString(TextRO, FontRO, new Drawing.PointF(0, 0), Drawing.StringFormat.GenericDefault);
            longestGraphics.Dispose();
            longestBitmap.Dispose();

            // Find out how wide and tall, roughly, the textures will have to be in order to display the word
            // horizontally, vertically, and diagonally, factoring in the stretch factor for diagonal words
            textureRenderOffset = new Point(System.Math.Min((int)(textSize.Width * 0.5f), 150), System.Math.Min((int)(textSize.Height * 0.5f), 150));
            // The padding on each side is half the measured size, capped at 150 pixels, so a word
            // measured at 400x60 gets a 700x120 bitmap. The extra room keeps overhanging glyph ink
            // from being clipped before the inked bounds are found.
            bitmapSize = new Point((int)(textSize.Width + (textureRenderOffset.X * 2)), (int)(textSize.Height + (textureRenderOffset.Y * 2)));

            BitmapNumPixelRO = bitmapSize.X * bitmapSize.Y;

            return (BitmapNumPixelRO);
        }

        public void InitializeTexture()
        {
            System.Drawing.Bitmap textBitmap = new System.Drawing.Bitmap(bitmapSize.X, bitmapSize.Y);

            // Draw the word
            System.Drawing.Graphics textGraphics = System.Drawing.Graphics.FromImage(textBitmap);
            textGraphics.Clear(System.Drawing.Color.Transparent);

            textGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
            textGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
            textGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            textGraphics.DrawString(TextRO, FontRO, System.Drawing.Brushes.White,
                textureRenderOffset.X, textureRenderOffset.Y, System.Drawing.StringFormat.GenericDefault);

            int width = textBitmap.Width;
            int height = textBitmap.Height;

            int leftInkedColumn = GetLeftInkedColumn(textBitmap, width, height);
            int rightInkedColumn = GetRightInkedColumn(textBitmap, width, height);

            int topInkedRow = GetTopInkedRow(textBitmap, width, height);
            int bottomInkedRow = GetBottomInkedRow(textBitmap, width, height);

            // Setting the required rows and columns for texture extraction and shifting
            // things two pixels over to account for automatic dilation
            leftInkedColumn -= 2;
            if (leftInkedColumn < 0)
            {
                leftInkedColumn = 0;
            }
            rightInkedColumn += 2;
            if (rightInkedColumn >= width)
            {
                rightInkedColumn = width - 1;
            }
            topInkedRow -= 2;
            if (topInkedRow < 0)
            {
                topInkedRow = 0;
            }
            bottomInkedRow += 2;
            if (bottomInkedRow >= height)
            {
                bottomInkedRow = height - 1;
            }

            WidthRO = rightInkedColumn - leftInkedColumn + 1;
            HeightRO = bottomInkedRow - topInkedRow + 1;

            InkedPixelsRO = 0;

            // Every texel is stored as white with only its alpha copied from the bitmap, so the
            // colour passed to Draw fully decides the tint.
            Color[] colorArray = new Color[WidthRO * HeightRO];
            for (int j = 0; j < HeightRO; j++)
            {
                for (int i = 0; i < WidthRO; i++)
                {
                    int index = (j * WidthRO) + i;
                    byte alpha = textBitmap.GetPixel(leftInkedColumn + i, topInkedRow + j).A;

                    colorArray[index].R = 255;
                    colorArray[index].G = 255;
                    colorArray[index].B = 255;
                    colorArray[index].A = alpha;

                    // Any nonzero alpha counts as ink, including faint antialiased edges.
                    if (alpha > 0)
                    {
                        InkedPixelsRO++;
                    }
                }
            }
            textGraphics.Dispose();
            textBitmap.Dispose();

            TextureRO = new Texture2D(ScreenManager.SM.GraphicsDevice, WidthRO, HeightRO);
            TextureRO.SetData<Color>(colorArray);

            // Now convert the inked portion of each texture into a 2-D Boolean array, which will be
            // used exclusively for determining if certain words intersect other words
            if (MaskRO == null)
            {
                MaskRO = new List<bool>();
            }
            MaskRO.Clear();
            FillMask(colorArray, MaskRO, WidthRO, HeightRO);

            // SetConvenienceValues must follow any change to the width or height, because the
            // intersection tests read the cached halves, half diagonal and pixel count.
            SetConvenienceValues();
        }

        public void SetConvenienceValues()
        {
            WidthInSingleRO = WidthRO;
            HeightInSingleRO = HeightRO;

            WidthHalfRO = WidthRO / 2f;
            WidthHalfNegRO = WidthRO / -2f;

            HeightHalfRO = HeightRO / 2f;
            HeightHalfNegRO = HeightRO / -2f;

            NumberOfPixelsRO = WidthRO * HeightRO;

            textureCenter = new Vector2(WidthHalfRO, HeightHalfRO);

            DiagonalHalfRO = (float)System.Math.Sqrt(WidthHalfRO * WidthHalfRO + HeightHalfRO * HeightHalfRO);

            // This snaps the displayed position to the target, so a newly sized word does not
            // glide in.
            DisplayPosition = ScreenPosition;
        }

        // This methods assume that there are inked pixels somewhere in the bitmap, which should always
        // be the case
        private int GetRightInkedColumn(Drawing.Bitmap bitmap, int width, int height)
        {
            for (int i = (width - 1); i >= 0 ; i--)
            {
                for (int j = 0; j < height; j++)
                {
                    if (bitmap.GetPixel(i, j).A != 0)
                    {
                        return i;
                    }
                }
            }

            // This shouldn't ever be needed, but in case it is...
            return width - 1;
        }


        private int GetBottomInkedRow(Drawing.Bitmap bitmap, int width, int height)
        {
            for (int j = (height - 1); j >= 0; j--)
            {
                for (int i = 0; i < width; i++)
                {
                    if (bitmap.GetPixel(i, j).A != 0)
                    {
                        return j;
                    }
                }
            }

            // This shouldn't ever be needed, but in case it is...
            return height - 1;
        }

        private int GetLeftInkedColumn(Drawing.Bitmap bitmap, int width, int height)
        {
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    if (bitmap.GetPixel(i, j).A != 0)
                    {
                        return i;
                    }
                }
            }

            // This shouldn't ever be needed, but in case it is...
            return 0;
        }

        private int GetTopInkedRow(Drawing.Bitmap bitmap, int width, int height)
        {
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    if (bitmap.GetPixel(i, j).A != 0)
                    {
                        return j;
                    }
                }
            }

            // This shouldn't ever be needed, but in case it is...
            return 0;
        }

        /// <summary>
        /// This fills a row-major mask in which a pixel is set if any pixel in the 5x5
        /// neighbourhood centred on it has nonzero alpha. This grows each word by two pixels, so
        /// words that pass the test still keep a small gap between them.
        /// </summary>
        private void FillMask(Color[] colorArray, List<bool> mask, int width, int height)
        {
            for (int k = 0; k < colorArray.Length; k++)
            {
                // Subtracting 2 centres the window, which spans offsets -2 to +2 when
                // DialationSize is 5. Window pixels outside the texture are skipped.
                int i = (k % width) - 2;
                int j = (k / width) - 2;

                bool shouldExtendPixel = false;
                bool foundExtendingPixel = false;
                for (int y = 0; y < DialationSize; y++)
                {
                    for (int x = 0; x < DialationSize; x++)
                    {
                        int i2 = i + x;
                        int j2 = j + y;
                        if (0 <= i2 && i2 < width && 0 <= j2 && j2 < height)
                        {
                            if (colorArray[i2 + j2 * width].A > 0)
                            {
                                shouldExtendPixel = true;
                                foundExtendingPixel = true;
                                // The break only leaves the inner loop, so the flag is checked
                                // again to leave the outer one too.
                                break;
                            }
                        }
                    }
                    if (foundExtendingPixel)
                    {
                        break;
                    }
                }

                mask.Add(shouldExtendPixel);
            }
        }

        public void Dispose()
        {
            // Each release step is wrapped separately, so a failed unsubscribe does not skip
            // disposing the texture. Any failures are ignored.
            try
            {
                sM.GraphicsDeviceResetCompleted -= new System.EventHandler<System.EventArgs>(sM_GraphicsDeviceResetCompleted);
            }
            catch
            {
            }

            try
            {
                MaskRO.Clear();
                TextureRO.Dispose();
                FontRO.Dispose();
            }
            catch
            {
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Each property moves a fixed fraction of its remaining gap on every update. With a factor
        /// of 0.2, a gap of 100 pixels closes by 20 and leaves 80, so the motion eases in and never
        /// overshoots.
        /// </summary>
        public void Update(bool shouldApplyAlpha)
        {
            // Apply inertia
        
            DisplayPosition.X += (ScreenPosition.X - DisplayPosition.X) * ApproachFactorPositionRO;
            DisplayPosition.Y += (ScreenPosition.Y - DisplayPosition.Y) * ApproachFactorPositionRO;
            DisplayRotationRO += (Rotation - DisplayRotationRO) * ApproachFactorRotationRO;

            // Only words that are not pinned fade to an alpha of 60 when fading is asked for.
            // Pinned words always ease toward full opacity.
            if (shouldApplyAlpha && !Pinned)
            {
                // Apply opacity.
                ColorASingle = OpacityUnPinnedAlpha;
            }
            else
            {
                // If the object is pinned or it shouldn't fade out, make sure that its opacity is full.
                ColorASingle = OpacityPinnedAlpha;
            }
            DisplayColorR += (ColorRSingle - DisplayColorR) * ApproachFactorColorRO;
            DisplayColorG += (ColorGSingle - DisplayColorG) * ApproachFactorColorRO;
            DisplayColorB += (ColorBSingle - DisplayColorB) * ApproachFactorColorRO;
            DisplayColorA += (ColorASingle - DisplayColorA) * ApproachFactorColorRO;
            // The displayed colour channels are rounded from their float trackers. Because they
            // ease between byte targets, each one stays within 0 to 255.
            displayColor.A = (byte)System.Math.Round(DisplayColorA);
            displayColor.R = (byte)System.Math.Round(DisplayColorR);
            displayColor.G = (byte)System.Math.Round(DisplayColorG);
            displayColor.B = (byte)System.Math.Round(DisplayColorB);

        }
         #endregion

        #region Draw
        public void Draw(SpriteBatch spriteBatch)
        {
            // Drawing about the texture centre makes DisplayPosition the word's centre, which
            // matches how the positions are used in the intersection tests.
            spriteBatch.Draw(TextureRO, DisplayPosition, null, displayColor,
                DisplayRotationRO, textureCenter, 1, SpriteEffects.None, 0.5f);
        }
        #endregion
        
        #region Intersection
        // This method determines whether this word, placed at the trial position and
        // rotation, overlaps the inked pixels of the compared word.
        public bool IntersectPixels(ref Vector2 trialPosition, float trialRotation, ManiWordleWord comparedWord)
        {
            float xDelta = comparedWord.PositionRO.X - trialPosition.X;
            float yDelta = comparedWord.PositionRO.Y - trialPosition.Y;

            //This is the maximum length of all the values that are halved
            float maximumLength = DiagonalHalfRO + comparedWord.DiagonalHalfRO;

            // Determine whether their bounding circles intersect. If not, then
            // the pixels don't need to be checked.
            if (maximumLength * maximumLength < xDelta * xDelta + yDelta * yDelta)
            {
                return false;
            }

            // Determine whether their bounding rectangles intersect. If not, then
            // the pixels don't need to be checked.
            if (!(RectangleIntersected(ref trialPosition, -trialRotation, comparedWord, xDelta, yDelta)))
            {
                return false;
            }

            // Determine which word has fewer pixels, and use that one as the
            // one to go through. Then we can prepare the fields of which one
            // is which, and set up the necessary matrices.
            ManiWordleWord firstWord;
            ManiWordleWord secondWord;

            Matrix transformMatrix;
            Matrix transformInvertMatrix;

            // The smaller mask is walked, and each of its inked pixels is looked up in the larger
            // one, so the loop count is the smaller area.
            if (NumberOfPixelsRO < comparedWord.NumberOfPixelsRO)
            {
                firstWord = this;
                Matrix rotationMatrix;
                Matrix.CreateRotationZ(trialRotation, out rotationMatrix);
                Matrix translationMatrix;
                // In XNA's row-vector convention, rotation times translation rotates a point about
                // the word's centre and then moves it into place.
                Matrix.CreateTranslation(trialPosition.X, trialPosition.Y, 0, out translationMatrix); Matrix.Multiply(ref rotationMatrix, ref translationMatrix, out transformMatrix);
                secondWord = comparedWord;
                transformInvertMatrix = secondWord.TransformInvertMatrixRO;
            }
            else
            {
                firstWord = comparedWord;
                transformMatrix = firstWord.TransformMatrixRO;
                secondWord = this;
                Matrix rotationMatrix;
                Matrix.CreateRotationZ(trialRotation, out rotationMatrix);
                Matrix translationMatrix;
                Matrix.CreateTranslation(trialPosition.X, trialPosition.Y, 0, out translationMatrix);
                Matrix trialMatrix;
                Matrix.Multiply(ref rotationMatrix, ref translationMatrix, out trialMatrix);
                // The larger word here is this one at its trial placement, so its inverse is built
                // from the trial values and not from the stored transform.
                Matrix.Invert(ref trialMatrix, out transformInvertMatrix);
            }

            Matrix mainToTrialMatrix;
            // The combined matrix maps a point in the first word's frame, taken about its centre,
            // into the second word's frame, also taken about its centre.
            Matrix.Multiply(ref transformMatrix, ref transformInvertMatrix, out mainToTrialMatrix);

            // TransformNormal drops the translation, so these axes give the step in second-word
            // coordinates for a one-pixel move along the first word's row or column.
            Vector2 yAxis = new Vector2(0.0f, 1.0f);
            Vector2.TransformNormal(ref yAxis, ref mainToTrialMatrix, out yAxis);
            Vector2 xAxis = new Vector2(1.0f, 0.0f);
            Vector2.TransformNormal(ref xAxis, ref mainToTrialMatrix, out xAxis); 

            // Figure out the starting position on the second image's mask
            Vector2 axisPos = new Vector2(firstWord.WidthHalfNegRO, firstWord.HeightHalfNegRO);
            Vector2.Transform(ref axisPos, ref mainToTrialMatrix, out axisPos);

            // Adding the second word's half size moves the origin from its centre to its top-left
            // corner, which turns the positions into mask indices.
            axisPos.X += secondWord.WidthHalfRO;
            axisPos.Y += secondWord.HeightHalfRO;

            // Now start the loop
            int mask = 0;

            for (int j = 0; j < firstWord.HeightRO; j++)
            {
                Vector2 xPos = new Vector2(axisPos.X, axisPos.Y);

                for (int i = 0; i < firstWord.WidthRO; i++)
                {
                    // The mask counter advances for every pixel, inked or not, so it stays in
                    // row-major step with the first word's mask.
                    if (firstWord.MaskRO[mask++])
                    {
                        // Casting to int truncates toward zero, so values between -1 and 0 land on
                        // column 0. The bounds checks below still keep every index inside the
                        // mask.
                        int x = (int)xPos.X;

                        if (0 <= x && x < secondWord.WidthRO)
                        {
                            int y = (int)xPos.Y;
                            if (0 <= y && y < secondWord.HeightRO)
                            {
                                if (secondWord.MaskRO[x + y * secondWord.WidthRO])
                                {
                                    // This spot is covered in both words. Return early to signal
                                    // that there will be an intersection between the two.
                                    return true;
                                }
                            }
                        }
                    }

                    xPos.X += xAxis.X;
                    xPos.Y += xAxis.Y;
                }
                axisPos.X += yAxis.X;
                axisPos.Y += yAxis.Y;
            }
            return false;
        }

        bool RectangleIntersected(ref Vector2 trialPosition, float trialStandardRotation, 
            ManiWordleWord secondWord, float xDelta, float yDelta)
        {
            //Calculate deltas to rotate, using a fast parabolic approximation of the sine
            float secondWordTemporaryRotation = (trialStandardRotation - secondWord.StandardCoordRotationRO);
            // 0.40528473 is 4/π² and 1.2732395 is 4/π, so this parabola tracks the negative of the
            // sine of the angle difference. It only holds for angles within [-π, π]; outside that
            // range the value is not bounded by one.
            float deltaSine = 0.40528473f * secondWordTemporaryRotation * System.Math.Abs(secondWordTemporaryRotation) - 1.2732395f * secondWordTemporaryRotation;
            // The orthogonal angle is wrapped back into [-π, π] before the parabola is applied, so
            // this value tracks the negative cosine of the difference.
            float orthogonalRotation = MathHelper.WrapAngle(secondWordTemporaryRotation + MathHelper.PiOver2);
            float orthogonalAngleCalculator = 0.40528473f * orthogonalRotation * System.Math.Abs(orthogonalRotation) - 1.2732395f * orthogonalRotation;

            //Opposite corner deltas. Determine the slopes of end and start points to find out where
            //intersections occur after this mess
            float deltaSineWidth = deltaSine * WidthHalfRO;
            float deltaSineHeight = deltaSine * HeightHalfRO;
            float orthogonalAngleCalcWidth = orthogonalAngleCalculator * WidthHalfRO;
            float orthogonalAngleCalcHeight = orthogonalAngleCalculator * HeightHalfRO;

            float endXDelta, startYDelta, startXDelta, endYDelta;

            // The four branches pick, by the signs of the approximated sine and cosine, which
            // rotated corners of this word's box become the extreme x and y offsets. Each branch
            // has to stay consistent with those signs.
            if (deltaSine >= 0)
            {
                if (orthogonalAngleCalculator >= 0)
                {
                    // Calculate the corner deltas when the values are both positive or greater than 0
                    endXDelta = -orthogonalAngleCalcWidth - deltaSineHeight;
                    startYDelta = orthogonalAngleCalcWidth - deltaSineHeight;
                    startXDelta = deltaSineWidth - orthogonalAngleCalcHeight;
                    endYDelta = -deltaSineWidth - orthogonalAngleCalcHeight;
                }
                else
                {
                    // Calculate the corner deltas when the sine is either positive greater
                    // than 0, but the cosine is negative
                    endXDelta = orthogonalAngleCalcWidth - deltaSineHeight;
                    startYDelta = orthogonalAngleCalcWidth + deltaSineHeight;
                    endYDelta = -deltaSineWidth + orthogonalAngleCalcHeight;
                    startXDelta = -deltaSineWidth - orthogonalAngleCalcHeight;
                }
            }
            else
            {
                if (orthogonalAngleCalculator < 0)
                {
                    //Calculate the corner deltas when the values are either negative or less than 0
                    endXDelta = orthogonalAngleCalcWidth + deltaSineHeight;
                    startYDelta = -orthogonalAngleCalcWidth + deltaSineHeight;
                    endYDelta = deltaSineWidth + orthogonalAngleCalcHeight;
                    startXDelta = -deltaSineWidth + orthogonalAngleCalcHeight;
                }
                else
                {
                    //Calculates the corner deltas when the sine is negative or less than
                    //0, but the cosine is either positive or greater than 0
                    endXDelta = -orthogonalAngleCalcWidth + deltaSineHeight;
                    startYDelta = -orthogonalAngleCalcWidth - deltaSineHeight;
                    endYDelta = deltaSineWidth - orthogonalAngleCalcHeight;
                    startXDelta = deltaSineWidth + orthogonalAngleCalcHeight;
                }
            }

            //Calculate the rotated x- and y-deltas
            float rotatedXDelta = (secondWord.CosineStandardCoordRotationRO * xDelta) - (secondWord.SineStandardCoordRotationRO * yDelta);
            float startXTrialDelta = rotatedXDelta - secondWord.WidthHalfRO;
            float rotatedYDelta = (secondWord.SineStandardCoordRotationRO * xDelta) + (secondWord.CosineStandardCoordRotationRO * yDelta);
            float startYBoundDelta = rotatedYDelta - secondWord.HeightHalfRO;
            float endXTrialDelta = rotatedXDelta + secondWord.WidthHalfRO;


            //Before intersection test 1 for a 2d intersection
            //Test 1: Check if the word doesn't intersect, if it doesn't, the method
            //returns
            if (-endXDelta < startXTrialDelta || endXTrialDelta < endXDelta)
            {
                return false;
            }

            //When the sine or cosine is zero, the corner delta and its negation
            //are used directly as the vertical bounds
            float startYTrialDelta;
            float endYTrialDelta;
            // When the rotations differ by a multiple of a quarter turn, this word's box is
            // axis-aligned in the compared frame, so its y extent is just plus or minus the corner
            // delta.
            if (deltaSine == 0 || orthogonalAngleCalculator == 0)
            {
                startYTrialDelta = endYDelta;
                endYTrialDelta = -endYDelta;
            }
            else
            {
                //Simplify the distance and calculate an intersection point. If the intersection doesn't exist,
                //use the endYDelta or the startYDelta for vector to set the corner value
                float distance = startXTrialDelta - startYDelta;
                float endDistance = endXTrialDelta - startYDelta;
                float newY2Delta, newX2Delta;

                // When both ends of the compared box's x range lie on the same side of the corner,
                // the vertical bound is interpolated along this word's box edge at the nearer end.
                // Otherwise the corner itself is the extreme.
                if (distance * endDistance > 0)
                {
                    if (endDistance < 0)
                    {
                        newY2Delta = startYDelta - endXDelta;
                        newX2Delta = endYDelta - startXDelta;
                        // The rotation variable is reused here only as scratch storage for the
                        // chosen distance.
                        secondWordTemporaryRotation = endDistance;
                    }
                    else
                    {
                        newY2Delta = -endXDelta - startYDelta;
                        newX2Delta = -startXDelta - endYDelta;
                        secondWordTemporaryRotation = distance;
                    }
                    startYTrialDelta = (newX2Delta / newY2Delta * secondWordTemporaryRotation) + endYDelta;
                }
                else
                {
                    startYTrialDelta = endYDelta;
                }


                distance = startXTrialDelta + startYDelta;
                endDistance = endXTrialDelta + startYDelta;
                if (distance * endDistance > 0)
                {
                    if (endDistance < 0)
                    {
                        newY2Delta = -startYDelta - endXDelta;
                        newX2Delta = -endYDelta - startXDelta;
                        secondWordTemporaryRotation = endDistance;
                    }
                    else
                    {
                        newY2Delta = -endXDelta + startYDelta;
                        newX2Delta = -startXDelta + endYDelta;
                        secondWordTemporaryRotation = distance;
                    }
                    endYTrialDelta = (newX2Delta / newY2Delta * secondWordTemporaryRotation) - endYDelta;
                }
                else
                {
                    endYTrialDelta = -endYDelta;
                }
            }

            //2nd Intersection test
            //This test returns true if the second test of the intersection was successful and there is an intersection
            //between the words. Otherwise, this test returns false
            return (startYTrialDelta < rotatedYDelta + secondWord.HeightHalfRO) && (startYBoundDelta < endYTrialDelta);
        }
        #endregion

        #region Set Position and Rotation
        // For setting the actual positions. Generally for use when directly altering a single puzzle piece.
        // Puzzle-solution algorithms should use trial positions and rotations in order to avoid messiness.
        public void SetPosition(Vector2 newPosition)
        {
            PositionRO.X = newPosition.X;
            PositionRO.Y = newPosition.Y;
            Matrix.CreateTranslation(PositionRO.X, PositionRO.Y, 0, out translationMatrixRO);
            // The transform is rebuilt from the cached rotation, and its inverse is kept for the
            // pixel test. SetRotation does the same with the cached translation.
            Matrix.Multiply(ref rotationMatrixRO, ref translationMatrixRO, out TransformMatrixRO);
            Matrix.Invert(ref TransformMatrixRO, out TransformInvertMatrixRO);
            FixScreenPosition();
        }

        // Often set when initializing the game
        public void SetDisplayPositionAndRotationImmediately()
        {
            DisplayPosition.X = ScreenPosition.X;
            DisplayPosition.Y = ScreenPosition.Y;
            DisplayRotationRO = Rotation;
        }

        // If the viewport is changed, or the graphics are reset, then this needs to happen
        // in order to make the word stay in the same place relative to the center of the 
        // screen, wherever it moves
        private void FixScreenPosition()
        {
            // PositionRO is relative to the centre of the viewport, so a word at (0, 0) is drawn
            // at the middle of the screen.
            ScreenPosition.X = sM.FullViewport.Width / 2f + PositionRO.X;
            ScreenPosition.Y = sM.FullViewport.Height / 2f + PositionRO.Y;
        }

        public void SetRotation(float rotation)
        {
            Rotation = rotation;

            // Standard coordinates use the opposite rotation direction from screen coordinates,
            // which have y pointing down. This is why the angle is negated.
            StandardCoordRotationRO = -Rotation;
            SineStandardCoordRotationRO = (float)System.Math.Sin(StandardCoordRotationRO);
            CosineStandardCoordRotationRO = (float)System.Math.Cos(StandardCoordRotationRO);

            //Matrix finish
            Matrix.CreateRotationZ(Rotation, out rotationMatrixRO);
            Matrix.Multiply(ref rotationMatrixRO, ref translationMatrixRO, out TransformMatrixRO);
            Matrix.Invert(ref TransformMatrixRO, out TransformInvertMatrixRO);
        }

        /// <summary>
        /// Only the target colour changes here. The displayed colour eases toward it in Update, and
        /// alpha is overwritten there by the pinned opacity rules.
        /// </summary>
        public void SetColor(ref Microsoft.Xna.Framework.Color color)
        {
            ColorRO.A = color.A;
            ColorRO.R = color.R;
            ColorRO.G = color.G;
            ColorRO.B = color.B;

            ColorRSingle = color.R;
            ColorGSingle = color.G;
            ColorBSingle = color.B;
            ColorASingle = color.A;
        }
        #endregion
        
        #region Position and Rotation Fields and Properties
        public int CountRO;

        public string TextRO;
        public Drawing.Font FontRO;
        public float WordSizeRO;

        public int WidthRO;
        public float WidthInSingleRO;
        public float WidthHalfRO;
        public float WidthHalfNegRO;

        public int HeightRO;
        public float HeightInSingleRO;
        public float HeightHalfRO;
        public float HeightHalfNegRO;

        public float DiagonalHalfRO;
        public int NumberOfPixelsRO;

        public int InkedPixelsRO;

        public Texture2D TextureRO;
        private Vector2 textureCenter;

        public Color ColorRO;
        public float ColorRSingle;
        public float DisplayColorR;
        public float ColorGSingle;
        public float DisplayColorG;
        public float ColorBSingle;
        public float DisplayColorB;
        public float ColorASingle;
        public float DisplayColorA;
        private Color displayColor;

        public Vector2 PositionRO;
        public Vector2 ScreenPosition;
        public Vector2 DisplayPosition;

        public float Rotation;
        public float DisplayRotationRO;
        public float StandardCoordRotationRO;
        public float SineStandardCoordRotationRO;
        public float CosineStandardCoordRotationRO;

        public bool StayAtPosition;

        // For checking to see if the user has pinned definitively or if the word picks up for
        // any reason
        public bool Pinned;

        private Point textureRenderOffset;

        Matrix translationMatrixRO;
        Matrix rotationMatrixRO;
        public Matrix TransformMatrixRO;
        public Matrix TransformInvertMatrixRO;

        public List<bool> MaskRO;
        #endregion


        #region Private Fields and Constants
        private const int DialationSize = 5;

        private const float ApproachFactorPositionRO = 0.2f;
        private const float ApproachFactorRotationRO = 0.2f;
        private const float ApproachFactorColorRO = 0.08f;

        protected const float OpacityUnPinnedAlpha = 60f;
        protected const float OpacityPinnedAlpha = 255f;

        Point bitmapSize;
        ScreenManager sM;
        
        public int BitmapNumPixelRO;
        #endregion
    }
}
