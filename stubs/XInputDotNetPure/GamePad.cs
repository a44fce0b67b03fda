// Stand-in for the XInput pad library (XInputDotNetPure) and the pads, which can't be had here.
// GamePad is the library's side; VirtualPad is the device's: plug a pad in, set what it holds,
// read its motors.
using System.Globalization;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder;
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left, Right;

        public struct StickValue
        {
            public float X, Y;
        }
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        static readonly VirtualPad[] pads = new VirtualPad[4];

        /// <summary>A pad never plugged in reads not connected.</summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return pads[(int)playerIndex]?.State ?? default;
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            VirtualPad pad = pads[(int)playerIndex];
            if (pad != null)
            {
                pad.LeftMotor = leftMotor;
                pad.RightMotor = rightMotor;
            }
        }

        /// <summary>Device side: plugs the pad in (once) and gives it.</summary>
        public static VirtualPad PlugIn(PlayerIndex playerIndex)
        {
            return pads[(int)playerIndex] ??= new VirtualPad();
        }

        /// <summary>Device side: unplugs every pad.</summary>
        public static void UnplugAll()
        {
            System.Array.Clear(pads);
        }
    }

    public sealed class VirtualPad
    {
        public GamePadState State = new GamePadState { IsConnected = true };
        public float LeftMotor, RightMotor;

        /// <summary>Holds these until the next call: buttons A B X Y Start Back LB RB, triggers LT RT,
        /// and axes such as LX=0.8 (LX LY RX RY); everything else is released or 0.</summary>
        public void Hold(params string[] items)
        {
            var state = new GamePadState { IsConnected = true };
            foreach (string item in items)
            {
                string[] parts = item.Split('=');
                float value = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1;
                switch (parts[0])
                {
                    case "A": state.Buttons.A = ButtonState.Pressed; break;
                    case "B": state.Buttons.B = ButtonState.Pressed; break;
                    case "X": state.Buttons.X = ButtonState.Pressed; break;
                    case "Y": state.Buttons.Y = ButtonState.Pressed; break;
                    case "Start": state.Buttons.Start = ButtonState.Pressed; break;
                    case "Back": state.Buttons.Back = ButtonState.Pressed; break;
                    case "LB": state.Buttons.LeftShoulder = ButtonState.Pressed; break;
                    case "RB": state.Buttons.RightShoulder = ButtonState.Pressed; break;
                    case "LT": state.Triggers.Left = value; break;
                    case "RT": state.Triggers.Right = value; break;
                    case "LX": state.ThumbSticks.Left.X = value; break;
                    case "LY": state.ThumbSticks.Left.Y = value; break;
                    case "RX": state.ThumbSticks.Right.X = value; break;
                    case "RY": state.ThumbSticks.Right.Y = value; break;
                    default: throw new System.ArgumentException("Unknown pad input: " + item);
                }
            }
            State = state;
        }
    }
}
