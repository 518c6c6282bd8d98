using System;
using Microsoft.Xna.Framework;

namespace GameStateManagement {
    /// <summary>
    /// One layer of the ScreenManager's stack: a menu, a popup, the game itself. A screen fades
    /// in when it comes and out when it is covered or exits; TransitionPosition runs from 1 (off)
    /// to 0 (fully on).
    /// </summary>
    public abstract class GameScreen {
        bool isPopup = false;
        TimeSpan transitionOnTime = TimeSpan.Zero;
        TimeSpan transitionOffTime = TimeSpan.Zero;
        float transitionPosition = 1;
        ScreenState screenState = ScreenState.TransitionOn;
        bool isExiting = false;
        bool otherScreenHasFocus;
        ScreenManager screenManager;

        /// <summary>
        /// A popup does not cover the screens under it: they stay on and keep being drawn.
        /// </summary>
        public bool IsPopup {
            get { return isPopup; }
            protected set { isPopup = value; }
        }

        public TimeSpan TransitionOnTime {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }

        public TimeSpan TransitionOffTime {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }

        /// <summary>
        /// 0 when the screen is fully on, 1 when it is fully off.
        /// </summary>
        public float TransitionPosition {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }

        /// <summary>
        /// 255 when the screen is fully on, 0 when it is fully off.
        /// </summary>
        public byte TransitionAlpha {
            get { return (byte)(255 - transitionPosition * 255); }
        }

        public ScreenState ScreenState {
            get { return screenState; }
            protected set { screenState = value; }
        }

        /// <summary>
        /// Set by ExitScreen: the screen is going off and will then be removed.
        /// </summary>
        public bool IsExiting {
            get { return isExiting; }
            protected set { isExiting = value; }
        }

        /// <summary>
        /// True while the screen is on (or coming on) and no screen above it has the focus.
        /// </summary>
        public bool IsActive {
            get {
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOn || screenState == ScreenState.Active);
            }
        }

        public ScreenManager ScreenManager {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        public virtual void LoadGraphicsContent(bool loadAllContent) { }

        public virtual void UnloadGraphicsContent(bool unloadAllContent) { }

        /// <summary>
        /// Called every frame, whatever the screen's state, to advance its transition.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting) {
                screenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, transitionOffTime, 1)) {
                    // Fully off: the screen leaves the stack.
                    ScreenManager.RemoveScreen(this);
                }
            } else if (coveredByOtherScreen) {
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                    screenState = ScreenState.TransitionOff;
                else
                    screenState = ScreenState.Hidden;
            } else {
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                    screenState = ScreenState.TransitionOn;
                else
                    screenState = ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves TransitionPosition toward on (direction -1) or off (+1). Returns false once it
        /// has reached the end.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction) {
            float transitionDelta;

            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            transitionPosition += transitionDelta * direction;

            if (transitionPosition <= 0 || transitionPosition >= 1) {
                transitionPosition = Math.Clamp(transitionPosition, 0, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called only for the top screen that is on, once a frame.
        /// </summary>
        public virtual void HandleInput(InputState input) { }

        public abstract void Draw(GameTime gameTime);

        /// <summary>
        /// The screen goes off over TransitionOffTime and is then removed; with no off time it
        /// is removed at once.
        /// </summary>
        public void ExitScreen() {
            if (transitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                isExiting = true;
        }
    }
}
