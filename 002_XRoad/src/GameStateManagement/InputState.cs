using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement {
    /// <summary>
    /// The menu controls, read from both pads: this frame's state and the last frame's, so that
    /// a control counts once, on the frame it is pressed.
    /// </summary>
    public class InputState {
        const float StickThreshold = 0.5f;

        static readonly PlayerIndex[] players = { PlayerIndex.One, PlayerIndex.Two };

        GamePadState[] currentStates = new GamePadState[2];
        GamePadState[] lastStates = new GamePadState[2];

        public void Update() {
            for (int i = 0; i < 2; i++) {
                lastStates[i] = currentStates[i];
                currentStates[i] = GamePad.GetState(players[i]);
            }
        }

        /// <summary>
        /// The left stick pushed up, or the DPad's up pressed, on either pad this frame.
        /// </summary>
        public bool MenuUp {
            get {
                for (int i = 0; i < 2; i++) {
                    if (IsNewPress(currentStates[i].DPad.Up, lastStates[i].DPad.Up) ||
                        (currentStates[i].ThumbSticks.Left.Y > StickThreshold && lastStates[i].ThumbSticks.Left.Y <= StickThreshold))
                        return true;
                }
                return false;
            }
        }

        public bool MenuDown {
            get {
                for (int i = 0; i < 2; i++) {
                    if (IsNewPress(currentStates[i].DPad.Down, lastStates[i].DPad.Down) ||
                        (currentStates[i].ThumbSticks.Left.Y < -StickThreshold && lastStates[i].ThumbSticks.Left.Y >= -StickThreshold))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A or Start, just pressed on either pad.
        /// </summary>
        public bool MenuSelect {
            get {
                for (int i = 0; i < 2; i++) {
                    if (IsNewPress(currentStates[i].Buttons.A, lastStates[i].Buttons.A) ||
                        IsNewPress(currentStates[i].Buttons.Start, lastStates[i].Buttons.Start))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// B or Back, just pressed on either pad.
        /// </summary>
        public bool MenuCancel {
            get {
                for (int i = 0; i < 2; i++) {
                    if (IsNewPress(currentStates[i].Buttons.B, lastStates[i].Buttons.B) ||
                        IsNewPress(currentStates[i].Buttons.Back, lastStates[i].Buttons.Back))
                        return true;
                }
                return false;
            }
        }

        static bool IsNewPress(ButtonState current, ButtonState last) {
            return current == ButtonState.Pressed && last != ButtonState.Pressed;
        }
    }
}
