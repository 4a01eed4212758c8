// Stand-in for XInputDotNetPure, the gamepad library (a device): the host sets pad states; by
// default no pad is connected and every button and direction reads Released.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }
    public enum ButtonState { Released, Pressed }
    public struct GamePadButtons { public ButtonState A, B, X, Y, Back, Start, LeftShoulder, RightShoulder, LeftStick, RightStick; }
    public struct GamePadDPad { public ButtonState Up, Down, Left, Right; }
    public struct StickValue { public float X, Y; }
    public struct GamePadThumbSticks { public StickValue Left, Right; }
    public struct GamePadTriggers { public float Left, Right; }
    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }
    public static class GamePad
    {
        static readonly GamePadState[] pads = new GamePadState[4];
        public static GamePadState GetState(PlayerIndex index) => pads[(int)index];
        /// <summary>Host side: what the pad reads from now on (default: not connected).</summary>
        public static void SetState(PlayerIndex index, GamePadState state) => pads[(int)index] = state;
    }
}
