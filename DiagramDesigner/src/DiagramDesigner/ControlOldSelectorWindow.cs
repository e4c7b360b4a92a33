/*
 * Keeps one OldSelectorWindow per string key; Get returns null for missing, null or closed
 * entries, and Set overwrites.
 */
using System.Collections.Generic;
using Avalonia;
using System.Linq;
using ToolboxDesigner.Windows;

namespace DiagramDesigner
{
	public class ControlOldSelectorWindow
	{
		Dictionary<string, OldSelectorWindow> windows = new Dictionary<string, OldSelectorWindow>();

		/// <summary>
		/// Unlike Get, this returns the first enumerated entry without checking IsClosed, so the
		/// window may be closed or null.
		/// </summary>
		internal OldSelectorWindow First()
		{
			if (windows.Count == 0)
				return null;
			return windows.First().Value;
		}

		internal OldSelectorWindow Get(string windowKey)
		{
			try
			{
				if (windows.ContainsKey(windowKey))
				{
					if (windows[windowKey] == null || windows[windowKey].IsClosed)
						return null;
					else
						return windows[windowKey];
				}
			}
			catch { }
			return null;
		}

		internal void Set(string windowKey, OldSelectorWindow window)
		{
			windows[windowKey] = window;
		}
	}
}
