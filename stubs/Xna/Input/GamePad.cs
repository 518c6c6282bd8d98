// Stand-in for XNA Framework 1.0: GamePad and its state, fed by the console keyboard (KeyFeed).
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released,
        Pressed
    }

    public static class GamePad
    {
        /// <summary>
        /// Every pad is connected; pads One and Two follow their keys, the others stay idle.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            bool[] p = KeyFeed.Pressed((int)playerIndex);
            // XNA reads the controller itself; here the triggers, the right stick and the D-pad
            // always come back at rest, and only the left stick and eight buttons can move.
            return new GamePadState(
                new GamePadThumbSticks(new Vector2(Axis(p, KeyFeed.Right, KeyFeed.Left), Axis(p, KeyFeed.Up, KeyFeed.Down)), Vector2.Zero),
                new GamePadTriggers(0, 0),
                new GamePadButtons(State(p, KeyFeed.A), State(p, KeyFeed.B), State(p, KeyFeed.X), State(p, KeyFeed.Y),
                    State(p, KeyFeed.LeftShoulder), State(p, KeyFeed.RightShoulder), State(p, KeyFeed.Start), State(p, KeyFeed.Back)),
                new GamePadDPad(ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            // The motors are ignored and true comes back for any pad, whereas XNA returns false
            // when the motors could not be set.
            return true;
        }

        static float Axis(bool[] p, int plus, int minus)
        {
            // This gives only -1, 0 or 1, not XNA's analog range with its dead zone; opposite keys
            // held together cancel, so right and left gives 1 - 1 = 0.
            return (p[plus] ? 1f : 0f) - (p[minus] ? 1f : 0f);
        }

        static ButtonState State(bool[] p, int control)
        {
            return p[control] ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    public struct GamePadState
    {
        GamePadThumbSticks thumbSticks;
        GamePadTriggers triggers;
        GamePadButtons buttons;
        GamePadDPad dPad;

        internal GamePadState(GamePadThumbSticks thumbSticks, GamePadTriggers triggers, GamePadButtons buttons, GamePadDPad dPad)
        {
            this.thumbSticks = thumbSticks;
            this.triggers = triggers;
            this.buttons = buttons;
            this.dPad = dPad;
        }

        public bool IsConnected { get { return true; } }
        public GamePadButtons Buttons { get { return buttons; } }
        public GamePadDPad DPad { get { return dPad; } }
        public GamePadThumbSticks ThumbSticks { get { return thumbSticks; } }
        public GamePadTriggers Triggers { get { return triggers; } }
    }

    public struct GamePadButtons
    {
        ButtonState a, b, x, y, leftShoulder, rightShoulder, start, back;

        internal GamePadButtons(ButtonState a, ButtonState b, ButtonState x, ButtonState y,
            ButtonState leftShoulder, ButtonState rightShoulder, ButtonState start, ButtonState back)
        {
            this.a = a;
            this.b = b;
            this.x = x;
            this.y = y;
            this.leftShoulder = leftShoulder;
            this.rightShoulder = rightShoulder;
            this.start = start;
            this.back = back;
        }

        public ButtonState A { get { return a; } }
        public ButtonState B { get { return b; } }
        public ButtonState X { get { return x; } }
        public ButtonState Y { get { return y; } }
        public ButtonState LeftShoulder { get { return leftShoulder; } }
        public ButtonState RightShoulder { get { return rightShoulder; } }
        public ButtonState Start { get { return start; } }
        public ButtonState Back { get { return back; } }
        // No key presses the sticks.
        public ButtonState LeftStick { get { return ButtonState.Released; } }
        public ButtonState RightStick { get { return ButtonState.Released; } }
    }

    public struct GamePadThumbSticks
    {
        Vector2 left, right;

        internal GamePadThumbSticks(Vector2 left, Vector2 right)
        {
            this.left = left;
            this.right = right;
        }

        /// <summary>
        /// Up is +Y.
        /// </summary>
        public Vector2 Left { get { return left; } }
        public Vector2 Right { get { return right; } }
    }

    public struct GamePadTriggers
    {
        float left, right;

        internal GamePadTriggers(float left, float right)
        {
            this.left = left;
            this.right = right;
        }

        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }

    public struct GamePadDPad
    {
        ButtonState up, down, left, right;

        internal GamePadDPad(ButtonState up, ButtonState down, ButtonState left, ButtonState right)
        {
            this.up = up;
            this.down = down;
            this.left = left;
            this.right = right;
        }

        public ButtonState Up { get { return up; } }
        public ButtonState Down { get { return down; } }
        public ButtonState Left { get { return left; } }
        public ButtonState Right { get { return right; } }
    }
}
