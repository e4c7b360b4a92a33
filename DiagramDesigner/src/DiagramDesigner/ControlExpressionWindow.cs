/*
 * Keeps one ExpressionWindow per string key so an open window can be reused; Get hides null or
 * closed entries, and Set replaces any earlier window under the key.
 */
using System.Collections.Generic;
using Avalonia;
using ToolboxDesigner.Windows;

namespace DiagramDesigner
{
	public class ControlExpressionWindow
	{
		Dictionary<string, ExpressionWindow> windows = new Dictionary<string, ExpressionWindow>();
		internal ExpressionWindow Get(string windowKey)
		{
			try
			{
				if (windows.ContainsKey(windowKey))
				{
					// A null key makes ContainsKey throw, and the catch turns that into null.
					if (windows[windowKey] == null || windows[windowKey].IsClosed)
						return null;
					else
						return windows[windowKey];
				}
			}
			catch { }
			return null;
		}

		internal void Set(string windowKey, ExpressionWindow window)
		{
			windows[windowKey] = window;
		}
	}
}
