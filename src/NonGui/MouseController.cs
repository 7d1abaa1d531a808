using System;
using System.Threading;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// Mouse mode: remote buttons move and click the pointer. The command ids are the ids of the
	/// mouseButton elements; the four directions equal the remote's arrow buttons, so those work
	/// unmapped.
	/// </summary>
	public sealed class MouseController
	{
		/// <summary>
		/// A press in the same direction within this many milliseconds counts as a repeat and
		/// moves further.
		/// </summary>
		private const int REPEAT_MS = 500;
		private const int SMOOTH_STEP = 2;

		private bool _enabled;
		private bool _clickLocked;
		private int _speed = 25, _minMove = 4, _acc = 5;
		private int _step;
		private string _lastDirection;
		private DateTime _lastMove = DateTime.MinValue;

		/// <summary>
		/// Mouse mode on or off; turning it off releases a held click.
		/// </summary>
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (!value && _clickLocked)
				{
					Click(NativeWindows.MOUSEEVENTF_LEFTUP);
					_clickLocked = false;
				}
				_enabled = value;
			}
		}

		/// <summary>
		/// speed is the largest step in pixels, minMove the first and smallest, acc what a step
		/// grows by while one direction repeats.
		/// </summary>
		public void Initialize(int speed, int minMove, int acc)
		{
			_speed = speed;
			_minMove = minMove;
			_acc = acc;
		}

		/// <summary>
		/// Runs a mouse command; false when the id is none.
		/// </summary>
		public bool Execute(string id)
		{
			switch (id.ToLower())
			{
				case "up":
					Move(id, 0, -1);
					return true;
				case "down":
					Move(id, 0, 1);
					return true;
				case "left":
					Move(id, -1, 0);
					return true;
				case "right":
					Move(id, 1, 0);
					return true;
				case "leftclick":
					// A click while the button is held releases it.
					if (!_clickLocked)
					{
						Click(NativeWindows.MOUSEEVENTF_LEFTDOWN);
					}
					Click(NativeWindows.MOUSEEVENTF_LEFTUP);
					_clickLocked = false;
					return true;
				case "rightclick":
					Click(NativeWindows.MOUSEEVENTF_RIGHTDOWN);
					Click(NativeWindows.MOUSEEVENTF_RIGHTUP);
					return true;
				case "clicklock":
					Click(_clickLocked ? NativeWindows.MOUSEEVENTF_LEFTUP : NativeWindows.MOUSEEVENTF_LEFTDOWN);
					_clickLocked = !_clickLocked;
					return true;
			}
			return false;
		}

		private void Move(string direction, int dx, int dy)
		{
			DateTime now = DateTime.Now;
			bool repeat = direction.Equals(_lastDirection, StringComparison.OrdinalIgnoreCase) && (now - _lastMove).TotalMilliseconds < REPEAT_MS;
			_step = repeat ? Math.Min(_step + _acc, _speed) : _minMove;
			_step = Math.Max(_step, _minMove);
			_lastDirection = direction;
			_lastMove = now;

			NativeWindows.POINT p;
			NativeWindows.GetCursorPos(out p);
			if (Settings.Default.SmoothMouse)
			{
				// Small steps so the pointer glides instead of jumping.
				for (int moved = SMOOTH_STEP; moved < _step; moved += SMOOTH_STEP)
				{
					NativeWindows.SetCursorPos(p.X + dx * moved, p.Y + dy * moved);
					Thread.Sleep(1);
				}
			}
			NativeWindows.SetCursorPos(p.X + dx * _step, p.Y + dy * _step);
		}

		private static void Click(uint flags)
		{
			NativeWindows.mouse_event(flags, 0, 0, 0, UIntPtr.Zero);
		}
	}
}
