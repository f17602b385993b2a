using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace EvveRel
{
    /// <summary>
    /// Base class for all screens handled by the ScreenManager.
    /// <para>Child screens generally inherit these variables:</para>
    /// 
    /// SM (A ref to the ScreenManager object)
    /// .Content (ContentManager that is created in LoadContent, and is used to load in all XNA assets for the screen)
    /// GD (A ref to the GraphicsDevice object used to draw all of the graphics)
    /// 
    /// This is the base of ScreenBase, implementing all the basic logic for the setup of ScreenBase objects
    /// and managing transitioning values.
    /// 
    /// SetIsPopup() Is used to determine if updating a screen can stop below it in the stack (if screen.IsNotPopupRO)
    /// </summary>
    public class ScreenBase
    {
        /// <summary>
        /// Taken from ScreenManager.SM when the screen is constructed, not when it is added to a
        /// stack.
        /// </summary>
        public ScreenManager SM;
        public CommonContent CC;
        //GD = SM.GraphicsDevice
        public SpriteBatch SB;
        public GraphicsDevice GD;
        public Input IN;
        protected ContentManager Content;
        public bool IsPopupRO;
        /// <summary>
        /// Always the opposite of IsPopupRO. Both are set only by SetIsPopup, so keep them in step
        /// through that method.
        /// </summary>
        public bool IsNotPopupRO;
        public bool IsExiting;
        public bool IsActive;
        public ScreenState ScreenState_;
        public TimeSpan TransitionOnTime;
        public TimeSpan TransitionOffTime;
        /// <summary>
        /// Runs from 0 (fully off) to 1 (fully on). TransitionAlpha is this value scaled to 0–255,
        /// so 0.5 gives 127, and TransitionAlphaReverse is then 128.
        /// </summary>
        public float TransitionPosition;
        public int TransitionAlphaReverse;
        public int TransitionAlpha;
        Color tintColor = new Color();
        Color tintBlack = Color.Black;

        public ScreenBase()
        {
            SM = ScreenManager.SM;

            SetIsPopup(false);
            IsExiting = false;
            ScreenState_ = ScreenState.TransitionOn;
            TransitionOnTime = new TimeSpan();
            TransitionOffTime = new TimeSpan();
            TransitionPosition = 0;
            TransitionAlpha = (int)(TransitionPosition * 255);
            TransitionAlphaReverse = 255 - TransitionAlpha;
        }

        public void SetIsPopup(bool isPopup)
        {
            IsPopupRO = isPopup;
            IsNotPopupRO = !isPopup;
        }

        /// <summary>
        /// Fills SB, GD, CC and IN from the manager. These are null until this runs, which is when
        /// AddScreen is called.
        /// </summary>
        public virtual void LoadContent()
        {
            if (Content == null)
            {
                Content = new ContentManager(SM.Services, "content");
            }

            SB = SM.SpriteBatch_;
            GD = SM.GraphicsDevice;
            CC = SM.CommonContent_;
            IN = SM.Input_;
        }

        public virtual void UnloadContent()
        {
            try
            {
                Content.Unload();
                Content.Dispose();
                Content = null;
            }
            catch
            {
                //SHOULD NEVER BE CALLED
            }
        }

        /// <summary>
        /// Exiting takes precedence over being covered, and being covered takes precedence over
        /// fading in. An exiting screen removes itself on the frame its position reaches 0.
        /// </summary>
        public virtual void Update()
        {
            if (IsExiting)
            {
                // start the transition off
                ScreenState_ = ScreenState.TransitionOff;

                // if we are done transitioning, remove this screen
                if (!UpdateTransition(ref TransitionPosition,
                                      ref TransitionOffTime, -1))
                    SM.RemoveScreen(this);

            }
            else if (SM.CoveredByOtherScreen)
            {
                // This screen is covered by other screens start a transition off this screen now:
                if (UpdateTransition(ref TransitionPosition,
                                      ref TransitionOffTime, -1))
                    ScreenState_ = ScreenState.TransitionOff; // still busy transitioning, so start and continue transitioning off
                else
                    ScreenState_ = ScreenState.Hidden; // we have reached the end of the transition, so mark this screen hidden
            }
            else if (UpdateTransition(ref TransitionPosition,
                                       ref TransitionOnTime, 1))
            {
                // Other screen isn't covering this screen. Wait for full transition-back to this screen:
                ScreenState_ = ScreenState.TransitionOn; // we're still busy transitioning
            }
            else
            {
                ScreenState_ = ScreenState.Active; // we have reached the end of the transition, so mark this screen active
            }

            TransitionAlpha = (int)(TransitionPosition * 255);
            TransitionAlphaReverse = 255 - TransitionAlpha;

            // This reads the manager's focus flag as it stands when this screen is updated. That
            // happens before the flag is cleared for any screen updated after this one.
            IsActive = SM.ThisScreenHasFocus
                       && (ScreenState_ == ScreenState.TransitionOn || ScreenState_ == ScreenState.Active);
        }

        /// <returns>true if transition is still in progress and false if finished</returns>
        protected bool UpdateTransition(ref float transitionPosition,
            ref TimeSpan transitionTime, int direction)
        {
            if (transitionTime == SM.TimeSpanZero)
            {
                transitionPosition += direction;
            }
            else
            {
                transitionPosition +=
                    direction * (float)(SM.GameTimeUpdate.ElapsedGameTime.TotalMilliseconds / transitionTime.TotalMilliseconds);
            }

            //check for end of transition
            if (transitionPosition <= 0f)
            {
                transitionPosition = 0f;
                return false; //transition is finished here
            }
            else if (1f <= transitionPosition)
            {
                transitionPosition = 1f;
                return false; //transition is finished here
            }
            return true; //transition is not finished
        }

        public virtual void HandleInput()
        {
        }

        public virtual void Draw()
        {
        }

        /// <summary>
        /// A zero TransitionOffTime removes the screen immediately, including from inside
        /// ACTIONSetExclusiveScreen while the stack lock is held.
        /// </summary>
        public virtual void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                //no transition, so just remove the screen
                SM.RemoveScreen(this); //remove this screen
            }
            else
            {
                //there is a transition, start it
                IsExiting = true;
            }
        }

        /// <summary>
        /// These helpers must be called between SpriteBatch Begin and End. The alpha is cast to
        /// byte, so values outside 0–255 wrap around: 256 becomes 0.
        /// </summary>
        public void FadeBackBufferToCustomColor(int alpha, ref Color color)
        {
            tintColor.R = color.R;
            tintColor.G = color.G;
            tintColor.B = color.B;
            tintColor.A = (byte)alpha;

            SM.SpriteBatch_.Draw(CC.BlankWhiteTexture, SM.FullRectangle, tintColor);
        }

        public void FadeBackBufferToCustomColor(ref Color color)
        {
            SM.SpriteBatch_.Draw(CC.BlankWhiteTexture, SM.FullRectangle, color);
        }

        public void FadeBackBufferToBlack(int alpha)
        {
            tintBlack.A = (byte)alpha;

            SM.SpriteBatch_.Draw(CC.BlankWhiteTexture, SM.FullRectangle, tintBlack);
        }
    }
}
