// Stand-in for the XInputDotNetPure gamepad library: no pads are read. The host sets each pad's
// state and reads back the motor values the game asked for. A pad nobody set, or one set as not
// connected, reads as disconnected with every button released and both sticks centred.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    // Released comes first, so a default state reads as released.
    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public struct Stick
        {
            public float X, Y;
        }

        public Stick Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
    }

    public static class GamePad
    {
        static readonly Dictionary<PlayerIndex, GamePadState> states = new Dictionary<PlayerIndex, GamePadState>();
        static readonly Dictionary<PlayerIndex, (float Left, float Right)> motors = new Dictionary<PlayerIndex, (float, float)>();

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState state;
            states.TryGetValue(playerIndex, out state);
            return state.IsConnected ? state : default(GamePadState);
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            motors[playerIndex] = (leftMotor, rightMotor);
        }

        // Host side: what the pad reports from now on.
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            states[playerIndex] = state;
        }

        // Host side: the motor values last asked for (0, 0 when never asked).
        public static (float Left, float Right) GetVibration(PlayerIndex playerIndex)
        {
            (float, float) value;
            motors.TryGetValue(playerIndex, out value);
            return value;
        }

        // Host side: forget every state and motor value.
        public static void Reset()
        {
            states.Clear();
            motors.Clear();
        }
    }
}
