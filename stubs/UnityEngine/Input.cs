// Stand-in for the Unity engine (not Unity's code): input as state that the player sets.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Codes are numbered in order here, so their integer values differ from Unity's.
	/// </summary>
	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space, Delete, KeypadEnter,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public static class Input {
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], previous = new bool[3];
		public static Vector3 mousePosition;

		// Unity's key names ("up", "return", "right ctrl", "1", "q") to key codes
		public static KeyCode KeyFromName(string name) {
			switch (name) {
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "end": return KeyCode.End;
				case "right ctrl": return KeyCode.RightControl;
				case "left ctrl": return KeyCode.LeftControl;
			}
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLower(name[0]) - 'a');
			// Any enum name in any letter case passes here, as does a number of two or more
			// digits, read as a code; Unity takes only its own key names.
			if (Enum.TryParse(name, true, out KeyCode k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(string name) { return keys.Contains(KeyFromName(name)); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !previous[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && previous[button]; }

		internal static void EndFrame() { Array.Copy(buttons, previous, buttons.Length); }
		internal static void Clear() { keys.Clear(); Array.Clear(buttons, 0, buttons.Length); Array.Clear(previous, 0, previous.Length); mousePosition = Vector3.zero; }
	}
}
