// Stand-in for Unity's input: the legacy Input class (mouse and touch) and the Input System's
// Keyboard and Gamepad, with Unity's Key and GamepadButton numbers (the save data holds them).
// The host presses keys and buttons for one frame; a gamepad exists once the host connects one.
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.LowLevel;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool s_mouseHeld;
		static bool s_mouseDown;
		static bool s_mouseRelease;

		public static Vector3 mousePosition;
		/// <summary>
		/// Always 0, with no touches in this stub; Unity reports the screen's touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only button 0 is simulated here, and any other button reads false, while Unity reports
		/// those buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }

		/// <summary>Host: the left button goes down at a screen position this frame.</summary>
		public static void PressMouse(Vector2 position)
		{
			mousePosition = position;
			s_mouseHeld = true;
			s_mouseDown = true;
		}

		/// <summary>Host: the left button comes up after this frame.</summary>
		public static void ReleaseMouse() { s_mouseRelease = true; }

		internal static void EndFrame()
		{
			s_mouseDown = false;
			if (s_mouseRelease)
			{
				s_mouseHeld = false;
				s_mouseRelease = false;
			}
			Keyboard.current.EndFrame();
			Gamepad.current?.EndFrame();
		}
	}
}

namespace UnityEngine.InputSystem.Controls
{
	public class ButtonControl
	{
		internal bool m_pressed;
		internal bool m_down;

		public bool isPressed { get { return m_pressed; } }
		public bool wasPressedThisFrame { get { return m_down; } }
	}

	public class KeyControl : ButtonControl
	{
	}

	public class Vector2Control
	{
		internal System.Func<Vector2> m_read;

		public Vector2 ReadValue() { return m_read(); }
	}
}

namespace UnityEngine.InputSystem
{
	public enum Key
	{
		None = 0, Space, Enter, Tab, Backquote, Quote, Semicolon, Comma, Period, Slash, Backslash,
		LeftBracket, RightBracket, Minus, Equals,
		A = 15, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Digit1 = 41, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0,
		LeftShift = 51, RightShift, LeftAlt, RightAlt, LeftCtrl, RightCtrl, LeftMeta, RightMeta, ContextMenu,
		Escape = 60, LeftArrow, RightArrow, UpArrow, DownArrow, Backspace, PageDown, PageUp, Home, End,
		Insert, Delete, CapsLock, NumLock, PrintScreen, ScrollLock, Pause, NumpadEnter, NumpadDivide,
		NumpadMultiply, NumpadPlus, NumpadMinus, NumpadPeriod, NumpadEquals,
		Numpad0 = 84, Numpad1, Numpad2, Numpad3, Numpad4, Numpad5, Numpad6, Numpad7, Numpad8, Numpad9,
		F1 = 94, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	}

	public class InputDevice
	{
		protected readonly Dictionary<int, KeyControl> m_controls = new Dictionary<int, KeyControl>();
		readonly List<KeyControl> m_tapped = new List<KeyControl>();

		protected KeyControl Control(int id)
		{
			if (!m_controls.TryGetValue(id, out KeyControl c))
			{
				c = new KeyControl();
				m_controls[id] = c;
			}
			return c;
		}

		/// <summary>Host: the control is pressed for this frame and released after it.</summary>
		protected void Tap(int id)
		{
			KeyControl c = Control(id);
			c.m_pressed = true;
			c.m_down = true;
			m_tapped.Add(c);
		}

		/// <summary>
		/// Every tapped control is released here, so a key or button stays pressed for one frame
		/// only and cannot be held, unlike on a real device.
		/// </summary>
		internal void EndFrame()
		{
			foreach (KeyControl c in m_tapped)
			{
				c.m_pressed = false;
				c.m_down = false;
			}
			m_tapped.Clear();
		}
	}

	public class Keyboard : InputDevice
	{
		public static Keyboard current { get; } = new Keyboard();

		public KeyControl this[Key key] { get { return Control((int)key); } }

		public void Press(Key key) { Tap((int)key); }
	}

	public class Gamepad : InputDevice
	{
		public static Gamepad current { get; private set; }

		public float LowMotor;
		public float HighMotor;

		public ButtonControl this[GamepadButton button] { get { return Control((int)button); } }

		/// <summary>
		/// Both sticks always read (0, 0) in this stub; a real gamepad reports where the stick is.
		/// </summary>
		public Vector2Control leftStick { get { return new Vector2Control { m_read = () => new Vector2(0, 0) }; } }
		public Vector2Control rightStick { get { return new Vector2Control { m_read = () => new Vector2(0, 0) }; } }

		public Vector2Control dpad
		{
			get
			{
				return new Vector2Control
				{
					m_read = () => new Vector2(
						(this[GamepadButton.DpadRight].isPressed ? 1 : 0) - (this[GamepadButton.DpadLeft].isPressed ? 1 : 0),
						(this[GamepadButton.DpadUp].isPressed ? 1 : 0) - (this[GamepadButton.DpadDown].isPressed ? 1 : 0))
				};
			}
		}

		/// <summary>
		/// Only stores the speeds; nothing vibrates, as a real gamepad would.
		/// </summary>
		public void SetMotorSpeeds(float low, float high)
		{
			LowMotor = low;
			HighMotor = high;
		}

		/// <summary>Host: plugs a gamepad in (Gamepad.current) if none is there.</summary>
		public static Gamepad Connect()
		{
			if (current == null)
			{
				current = new Gamepad();
			}
			return current;
		}

		/// <summary>Host: unplugs the gamepad.</summary>
		public static void Disconnect() { current = null; }

		public void Press(GamepadButton button) { Tap((int)button); }
	}
}

namespace UnityEngine.InputSystem.LowLevel
{
	public enum GamepadButton
	{
		DpadUp = 0, DpadDown = 1, DpadLeft = 2, DpadRight = 3,
		North = 4, East = 5, South = 6, West = 7,
		LeftStick = 8, RightStick = 9, LeftShoulder = 10, RightShoulder = 11,
		Start = 12, Select = 13, LeftTrigger = 32, RightTrigger = 33,
		Y = North, B = East, A = South, X = West,
	}
}
