/*
 * Supplies the theme-dependent look for a light or dark UI, fixed by the flag passed to the
 * constructor. It holds the foreground and background brushes and loads icon bitmaps, choosing the
 * dark file variant when the theme is dark. It converts colors for the dark theme, first through a
 * table of fixed replacements and otherwise by inverting red, green and blue. It also rewrites a
 * toolbox item's path style and text color to match the theme.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ToolboxDesigner.Core;
using Color = System.Drawing.Color;
using Bitmap = Avalonia.Media.Imaging.Bitmap;
using MainHelpers;

namespace DiagramDesigner
{
	public class ClassThemeManager
	{
		/// <summary>
		/// Set only in the constructor, and every getter and Apply method branches on it, so
		/// switching theme means creating a new instance.
		/// </summary>
		public readonly bool IsDarkTheme;
		/// <summary>
		/// Both brushes are built once in the constructor from the dark or light pair below; they
		/// are public fields, so callers may replace them.
		/// </summary>
		public SolidColorBrush ForegroundBrush;
		public SolidColorBrush BackgroundBrush;
		/// <summary>
		/// Maps the packed ARGB int of a color to the ARGB int to use in the dark theme; only the
		/// Apply overloads read it, and only when the theme is dark. Entries whose key equals their
		/// value keep that color unchanged instead of letting it be inverted.
		/// </summary>
		private Dictionary<int, int> StaticColors = new Dictionary<int, int>();
		private Color BackColor = Color.FromArgb(-14342875);
		private Color ForeColor = Color.FromArgb(-2434342);
		private Avalonia.Media.Color BackMediaColor = ClassSystem.FromArgb(-14342875);
		private Avalonia.Media.Color WhiteMediaColor = ClassSystem.FromArgb(-1);
		private Avalonia.Media.Color ForegroundLight = ClassSystem.FromArgb(-16777216);
		private Avalonia.Media.Color ForegroundDark = ClassSystem.FromArgb(-2434342);
		private Avalonia.Media.Color BackgroundLight = ClassSystem.FromArgb(-1);
		private Avalonia.Media.Color BackgroundDark = ClassSystem.FromArgb(-14342875);
		/// <summary>
		/// Exact, case-sensitive style names that get a "_Black" suffix in the dark theme and an
		/// explicit text color in both themes; Apply(ref ToolboxItemSettings) leaves any other
		/// style's text color alone.
		/// </summary>
		private string[] BlackNeedPathStyles = ["O", "BlueLightRectangle", "BlueLightRhombus", "AquamarineDarkRectangle", "AquamarineDarkRhombus", "BlueLagoonRectangle", "BlueLagoonRhombus", "VioletRectangle", "BlueModerateRectangle", "BlueStrongRectangle", "BlueStrongRhombus", "BlueTelegramRectangle", "GreenDarkRectangle", "GreenLightRectangle", "GreenRectangle", "GreenRhombus", "OrangeVividRectangle", "OrangeVividRhombus", "RedOrangeRectangle", "RedOrangeRhombus", "RedRectangle", "RedVividRectangle", "Rhombus", "YellowDarkRectangle", "YellowDarkRhombus", "OrangeDarkRectangle", "OrangeDarkRhombus", "GrayRectangle", "MyBlockRectangle"];

		public ClassThemeManager(bool isDarkTheme)
		{
			IsDarkTheme = isDarkTheme;
			// Dictionary.Add throws on a duplicate key, so every key here, including the ARGB
			// values of the named colors below, must be distinct or construction fails.
			StaticColors.Add(-16777216, -2434342);
			StaticColors.Add(-1, -14342875);
			StaticColors.Add(-13421773, -394759);
			StaticColors.Add(-8421505, -8421505);
			StaticColors.Add(-6447715, -6447715);
			StaticColors.Add(-5922925, -5922925);
			StaticColors.Add(-4605511, -4605511);
			StaticColors.Add(-3355444, -3355444);
			StaticColors.Add(-2565927, -8487298);
			StaticColors.Add(-2039584, -12237499);
			StaticColors.Add(1590282697, 1590282697);
			StaticColors.Add(-526345, -13684945);
			StaticColors.Add(-4276546, -8553091);
			// Named colors go through ToArgb so their keys match the ints that Apply gets from
			// color.ToArgb.
			StaticColors.Add(Color.Red.ToArgb(), Color.OrangeRed.ToArgb());
			StaticColors.Add(Color.Navy.ToArgb(), Color.LightSkyBlue.ToArgb());
			if (IsDarkTheme)
			{
				ForegroundBrush = new SolidColorBrush(ForegroundDark);
				BackgroundBrush = new SolidColorBrush(BackgroundDark);
			}
			else
			{
				ForegroundBrush = new SolidColorBrush(ForegroundLight);
				BackgroundBrush = new SolidColorBrush(BackgroundLight);
			}
		}

		/// <summary>
		/// Each image getter builds an avares URI and loads a new Bitmap through ImageHelper on
		/// every access, with nothing cached, so callers that need an image repeatedly should keep
		/// the result.
		/// </summary>
		public Bitmap ImgOCRText
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/OCRTextDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/OCRText.png"));
				}
			}
		}

		public Bitmap ImgWindow
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Unicons-WindowDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Unicons-Window.png"));
				}
			}
		}

		public Bitmap ImgNavigateNext
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/NavigateNextDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/NavigateNext.png"));
				}
			}
		}

		public Bitmap ImgProperty
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/PropertyDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Property.png"));
				}
			}
		}

		public Bitmap ImgMethod
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/MethodDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Method.png"));
				}
			}
		}

		public Bitmap ImgClass
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/ClassDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Class.png"));
				}
			}
		}

		/// <summary>
		/// ImgPropertyUri, ImgMethodUri and ImgClassUri load the same resource files as
		/// ImgProperty, ImgMethod and ImgClass.
		/// </summary>
		public Bitmap ImgPropertyUri
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/PropertyDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Property.png"));
				}
			}
		}

		public Bitmap ImgMethodUri
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/MethodDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Method.png"));
				}
			}
		}

		public Bitmap ImgClassUri
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/ClassDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Class.png"));
				}
			}
		}

		/// <summary>
		/// Icon of the console's watch (variables) button.
		/// </summary>
		public Bitmap ImgWatch => ImageHelper.LoadFromResource(new Uri(IsDarkTheme
			? "avares://diagram-designer/Resources/Images/WatchDark.png"
			: "avares://diagram-designer/Resources/Images/Watch.png"));

		public Bitmap ImgMyBlocksEdit
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/MyBlocksEditDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/MyBlocksEdit.png"));
				}
			}
		}

		public Bitmap ImgScriptGenerator
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/ScriptGeneratorDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/ScriptGenerator.png"));
				}
			}
		}

		/// <summary>
		/// ImgStatusGreen and ImgFavorite use one image for both themes.
		/// </summary>
		public Bitmap ImgStatusGreen
		{
			get
			{
				return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/StatusGreen.png"));
			}
		}

		public Bitmap ImgFavorite
		{
			get
			{
				return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Favorite.png"));
			}
		}

		public Bitmap ImgAutoScroll
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/AutoScrollDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/AutoScroll.png"));
				}
			}
		}

		public Bitmap ImgWorkModeWindow
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/WorkModeWindowDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/WorkModeWindow.png"));
				}
			}
		}

		public Bitmap ImgWorkModeLinux
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/WorkModeLinuxDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/WorkModeLinux.png"));
				}
			}
		}

		public Bitmap ImgSave
		{
			get
			{
				if (IsDarkTheme)
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/SaveDark.png"));
				}
				else
				{
					return ImageHelper.LoadFromResource(new Uri("avares://diagram-designer/Resources/Images/Save.png"));
				}
			}
		}

		/// <summary>
		/// In the light theme the color comes back unchanged. In the dark theme a table entry wins;
		/// otherwise XOR with 0xFFFFFF flips the low 24 bits, which hold red, green and blue, and
		/// keeps alpha: for example 0xFF102030 becomes 0xFFEFDFCF.
		/// </summary>
		internal Color Apply(Color color)
		{
			if (!IsDarkTheme)
			{
				return color;
			}
			int num = color.ToArgb();
			// The table is checked before inverting, so colors listed there get their fixed
			// replacement rather than the plain inversion.
			if (StaticColors.ContainsKey(num))
			{
				return Color.FromArgb(StaticColors[num]);
			}
			return Color.FromArgb(num ^ 0xFFFFFF);
		}

		/// <summary>
		/// Same rule as the System.Drawing overload; the color is turned into an int through
		/// ClassSystem so the same StaticColors table is consulted, and the inverted fallback is
		/// built as a System.Drawing color and then converted back.
		/// </summary>
		internal Avalonia.Media.Color Apply(Avalonia.Media.Color color)
		{
			if (!IsDarkTheme)
			{
				return color;
			}
			int num = ClassSystem.ToArgb(color);
			if (StaticColors.ContainsKey(num))
			{
				return ClassSystem.FromArgb(StaticColors[num]);
			}
			return ClassSystem.ToColor(Color.FromArgb(num ^ 0xFFFFFF));
		}

		/// <summary>
		/// In the light theme the string comes back as given, in whatever format. In the dark theme
		/// Color.Parse throws on text it cannot read, and the result is always eight uppercase hex
		/// digits in #AARRGGBB order: "#FF102030" becomes "#FFEFDFCF" through the inversion in
		/// Apply.
		/// </summary>
		internal string ApplyColorHex(string colorhex)
		{
			if (!IsDarkTheme)
			{
				return colorhex;
			}
			Avalonia.Media.Color color = Avalonia.Media.Color.Parse(colorhex);
			Avalonia.Media.Color color2 = Apply(color);
			return $"#{color2.A:X2}{color2.R:X2}{color2.G:X2}{color2.B:X2}";
		}

		internal void Apply(ref ToolboxItemSettings toolbox)
		{
			// Stripping the suffix first makes the method repeatable: a style already ending in
			// "_Black" matches the list again and is not suffixed twice. Replace removes every
			// occurrence, and the stripped name is kept even when the style is not listed.
			toolbox.PathStyle = toolbox.PathStyle.Replace("_Black", "");
			toolbox.PathStyle = toolbox.PathStyle.Trim();
			// For example, "GreenRectangle_Black" in the light theme ends as "GreenRectangle" with
			// black text, and in the dark theme as "GreenRectangle_Black" with "#FFDADADA" text.
			if (!BlackNeedPathStyles.Contains(toolbox.PathStyle))
			{
				return;
			}
			if (IsDarkTheme)
			{
				toolbox.PathStyle += "_Black";
				toolbox.TextColor = "#FFDADADA";
			}
			else
			{
				toolbox.TextColor = "#FF000000";
			}
		}
	}
}
