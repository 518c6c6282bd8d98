/*
 * Polls four gamepads once per frame and exposes their state. InputManager is a game component
 * whose Update calls Update on each PlayerPad in the static PlayerPads array. Each PlayerPad keeps
 * current and previous button snapshots as PadButtons, derives which buttons went down this frame,
 * and copies stick and trigger values, clamping the left stick to unit length. It also drives
 * rumble from countdown timers set by the hurt and lock calls. Those timers run on Actor.RealdT,
 * so rumble follows real time rather than slowed game time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XRoad
{
    public class PadButtons
    {
        public bool A;
        public bool B;
        public bool X;
        public bool Y;
        public bool Start;
        public bool Back;
        public bool LeftShoulder;
        public bool LeftStick;
        public bool RightShoulder;
        public bool RightStick;
        public bool DUp;
        public bool DDown;
        public bool DLeft;
        public bool DRight;

        /// <summary>
        /// Copies field by field into this existing instance, so the previous snapshot stays a
        /// separate object from the current one.
        /// </summary>
        public void Copy(PadButtons Template)
        {
            A = Template.A;
            B = Template.B;
            X = Template.X;
            Y = Template.Y;
            Start = Template.Start;
            Back = Template.Back;
            LeftShoulder = Template.LeftShoulder;
            LeftStick = Template.LeftStick;
            RightShoulder = Template.RightShoulder;
            RightStick = Template.RightStick;
            DUp = Template.DUp;
            DDown = Template.DDown;
            DLeft = Template.DLeft;
            DRight = Template.DRight;
        }
    }

    /// <summary>
    /// Holds one controller's state; callers read the public analog fields and the Pressed and
    /// JustPressed snapshots after InputManager has updated it.
    /// </summary>
    public class PlayerPad
    {
        private PlayerIndex PadIndex;
        public float LeftThumbStickX;
        public float LeftThumbStickY;
        public float LeftTrigger;
        public float RightThumbStickX;
        public float RightThumbStickY;
        public float RightTrigger;
        /// <summary>
        /// JustPressed is true only on the frame a button goes from up to down; Pressed is the
        /// current state, and PreviousPressed is the state from the prior Update.
        /// </summary>
        private PadButtons JustPressedButtons = new PadButtons();
        private PadButtons PressedButtons = new PadButtons();
        private PadButtons PreviousPressedButtons = new PadButtons();

        public PlayerPad(PlayerIndex PadIndex)
        {
            this.PadIndex = PadIndex;
        }
        /// <summary>
        /// Returns the same object every time, so a held reference changes after the next Update.
        /// </summary>
        public PadButtons JustPressed
        {
            get
            {
                return JustPressedButtons;
            }
        }
        public PadButtons Pressed
        {
            get
            {
                return PressedButtons;
            }
        }

        /// <summary>
        /// Rumble is applied per motor only while its time is above zero; times are in seconds and
        /// simply go negative once expired.
        /// </summary>
        float LeftVibrationIntensity;
        float LeftVibrationTime;
        float RightVibrationIntensity;
        float RightVibrationTime;

        /// <summary>
        /// Left motor at full strength for one second.
        /// </summary>
        public void MainCharacterHurt()
        {
            LeftVibrationIntensity = 1.0f;
            LeftVibrationTime = 1.0f;
        }

        /// <summary>
        /// Right motor at the given strength for a tenth of a second; calling this every frame
        /// keeps it running, because each call resets the timer.
        /// </summary>
        public void MainCharacterLocks(float Intensity)
        {
            RightVibrationIntensity = Intensity;
            RightVibrationTime = 0.1f;
        }

        public void Update()
        {
            // Must run before the new state is read, so the just-pressed test below compares
            // against the last frame's buttons.
            PreviousPressedButtons.Copy(PressedButtons);

            GamePadState GPS = GamePad.GetState(PadIndex);

            // Vibration is set from the timers before they are decremented; for example, a 0.1 s
            // lock pulse at 60 frames per second stays on for about six updates.
            GamePad.SetVibration(PadIndex, LeftVibrationTime > 0 ? LeftVibrationIntensity : 0, RightVibrationTime > 0 ? RightVibrationIntensity : 0);
            LeftVibrationTime -= Actor.RealdT;
            RightVibrationTime -= Actor.RealdT;

            // When the pad is disconnected, buttons, sticks and triggers keep their last values,
            // and every just-pressed flag becomes false because current now equals previous.
            if (GPS.IsConnected)
            {
                PressedButtons.A = GPS.Buttons.A == ButtonState.Pressed;
                PressedButtons.B = GPS.Buttons.B == ButtonState.Pressed;
                PressedButtons.X = GPS.Buttons.X == ButtonState.Pressed;
                PressedButtons.Y = GPS.Buttons.Y == ButtonState.Pressed;
                PressedButtons.Start = GPS.Buttons.Start == ButtonState.Pressed;
                PressedButtons.Back = GPS.Buttons.Back == ButtonState.Pressed;
                PressedButtons.LeftShoulder = GPS.Buttons.LeftShoulder == ButtonState.Pressed;
                PressedButtons.LeftStick = GPS.Buttons.LeftStick == ButtonState.Pressed;
                PressedButtons.RightShoulder = GPS.Buttons.RightShoulder == ButtonState.Pressed;
                PressedButtons.RightStick = GPS.Buttons.RightStick == ButtonState.Pressed;
                PressedButtons.DUp = GPS.DPad.Up == ButtonState.Pressed;
                PressedButtons.DDown = GPS.DPad.Down == ButtonState.Pressed;
                PressedButtons.DLeft = GPS.DPad.Left == ButtonState.Pressed;
                PressedButtons.DRight = GPS.DPad.Right == ButtonState.Pressed;

                LeftThumbStickX = GPS.ThumbSticks.Left.X;
                LeftThumbStickY = GPS.ThumbSticks.Left.Y;
                // If the left stick's length exceeds 1, it is rescaled onto the unit circle; (1,
                // 1) has length about 1.414 and becomes about (0.707, 0.707). The right stick is
                // not rescaled.
                float L = (float)System.Math.Sqrt(LeftThumbStickX * LeftThumbStickX + LeftThumbStickY * LeftThumbStickY);
                if (L > 1.0f)
                {
                    LeftThumbStickX /= L;
                    LeftThumbStickY /= L;
                }
                LeftTrigger = GPS.Triggers.Left;
                RightThumbStickX = GPS.ThumbSticks.Right.X;
                RightThumbStickY = GPS.ThumbSticks.Right.Y;
                RightTrigger = GPS.Triggers.Right;
            }

            JustPressedButtons.A = PressedButtons.A && !PreviousPressedButtons.A;
            JustPressedButtons.B = PressedButtons.B && !PreviousPressedButtons.B;
            JustPressedButtons.X = PressedButtons.X && !PreviousPressedButtons.X;
            JustPressedButtons.Y = PressedButtons.Y && !PreviousPressedButtons.Y;
            JustPressedButtons.Start = PressedButtons.Start && !PreviousPressedButtons.Start;
            JustPressedButtons.Back = PressedButtons.Back && !PreviousPressedButtons.Back;
            JustPressedButtons.LeftShoulder = PressedButtons.LeftShoulder && !PreviousPressedButtons.LeftShoulder;
            JustPressedButtons.LeftStick = PressedButtons.LeftStick && !PreviousPressedButtons.LeftStick;
            JustPressedButtons.RightShoulder = PressedButtons.RightShoulder && !PreviousPressedButtons.RightShoulder;
            JustPressedButtons.RightStick = PressedButtons.RightStick && !PreviousPressedButtons.RightStick;
            JustPressedButtons.DUp = PressedButtons.DUp && !PreviousPressedButtons.DUp;
            JustPressedButtons.DDown = PressedButtons.DDown && !PreviousPressedButtons.DDown;
            JustPressedButtons.DLeft = PressedButtons.DLeft && !PreviousPressedButtons.DLeft;
            JustPressedButtons.DRight = PressedButtons.DRight && !PreviousPressedButtons.DRight;
        }
    }

    /// <summary>
    /// Game component whose only work is polling the shared pads each frame.
    /// </summary>
    public sealed class InputManager : GameComponent
    {
        /// <summary>
        /// Static, so the four pads for players One to Four are created once and shared
        /// program-wide, however many InputManager instances exist.
        /// </summary>
        public static PlayerPad[] PlayerPads = {
            new PlayerPad(PlayerIndex.One),
            new PlayerPad(PlayerIndex.Two),
            new PlayerPad(PlayerIndex.Three),
            new PlayerPad(PlayerIndex.Four)
        };

        public InputManager(Game game)
            : base(game)
        {
        }

        // Pads and pad buttons
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Pads are updated in order One to Four; XRoadGame gives this component UpdateOrder
            // -1, so this runs before components left at the default order.
            foreach (PlayerPad P in PlayerPads)
            {
                P.Update();
            }
        }
    }
}
