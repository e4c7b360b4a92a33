/*
 * Entry point that starts the Avalonia App with platform detection, ReactiveUI integration and the
 * classic desktop lifetime.
 */
using Avalonia;
using ReactiveUI.Avalonia;
using System;

namespace DiagramDesigner
{
	internal class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
		}

		public static AppBuilder BuildAvaloniaApp()
		{
			return AppBuilder.Configure<App>()
				.UsePlatformDetect()
				.UseReactiveUI(_ => { });
		}
	}
}
