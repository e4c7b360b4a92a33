using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Styling;
using Avalonia.Media;
using AvaloniaEdit;
using AvaloniaEdit.CodeCompletion;
using AvaloniaEdit.Editing;
using AvaloniaEdit.Rendering;

namespace Sherpa_Regex.Views;

public partial class MainWindow : Window
{
	internal static ClassOpenAI cOpenAI { get; set; }

	/// <summary>
	/// Colorizer highlighting matching substrings directly in the editor text.
	/// It uses live match results and paints their backgrounds.
	/// </summary>
	private readonly RegexColorizer _colorizer = new RegexColorizer();

	/// <summary>Cached red brush passed to the colorizer for highlighted matches.</summary>
	private readonly IBrush _redText = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));

	/// <summary>Palette of backgrounds cycled through for successive matches.</summary>
	private readonly IBrush[] _matchBackgrounds = new IBrush[]
	{
		new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0xFF)),
		new SolidColorBrush(Color.FromRgb(0x6B, 0x5B, 0x00)),
		new SolidColorBrush(Color.FromRgb(0x00, 0x80, 0x00))
	};


	public MainWindow()
    {
			// The UI culture is aligned with the formatting culture before any control is created.
			System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;

			InitializeComponent();
			// The designer stops here, so it never parses arguments, adds the colorizer or creates
			// the client.
			if (Design.IsDesignMode) return;

			// Any argument containing "BlackTheme" in any case selects the dark variant for this
			// window.
			bool likeBlackTheme = Environment.GetCommandLineArgs()
				.Any(a => a.IndexOf("BlackTheme", StringComparison.OrdinalIgnoreCase) >= 0);

			// Apply initial theme to the entire window, chosen by the command line
			RequestedThemeVariant = likeBlackTheme ? ThemeVariant.Dark : ThemeVariant.Light;

			// The colorizer is registered once, and OnTestClicked only replaces its spans.
			InputEditor.TextArea.TextView.LineTransformers.Add(_colorizer);
			// Wire the test button
			BtnTest.Click += OnTestClicked;

		// Center the window on screen
		WindowStartupLocation = WindowStartupLocation.CenterScreen;

		cOpenAI = new ClassOpenAI();
	}

	private async void OnBtnSendPromptClick(object sender, RoutedEventArgs e)
	{
		string strPrompt = PromptTextBox.Text;
		AiResultPatternTextBox.Text = "";
		if (!string.IsNullOrWhiteSpace(strPrompt))
		{
			try
			{
				bool bChkD = RadioDescribeTask.IsChecked == true;
				bool bChkM = RadioMatchAll.IsChecked == true;
				if (bChkD == true)
				{
					// The prompt is wrapped in a fixed instruction matching the selected mode;
					// with neither radio checked, the raw text is sent.
					strPrompt = $"Write a one-line regular expression in C# for the following task: {strPrompt}";
				}
				else if (bChkM == true)
				{
					strPrompt = $"Write a single-line C# Regex expression for the following task. Match all of the following samples:{Environment.NewLine}{strPrompt}";
				}
				// The result box is cleared first, so a failed request leaves it empty rather than
				// stale.
				string answer = await cOpenAI.SendRequestOneLine(strPrompt, "2000", "0", 240);
				if (string.IsNullOrWhiteSpace(answer))
				{
					answer = "The answer to the question has not been received";
				}
				AiResultPatternTextBox.Text = answer;
			}
			catch
			{
				// Swallow errors to keep UI responsive
			}
		}
	}
	private void PatternTextBoxTextChanged(object sender, TextChangedEventArgs e)
	{
		// Each pattern edit reruns the match, and a null event argument is accepted because
		// OnTestClicked never reads it.
		OnTestClicked(sender, null);
	}
	private void InsertAndSelectToken(string token)
	{ // Ensure pattern box has focus so the change is visible
		if (string.IsNullOrEmpty(token)) return;
		PatternTextBox.Focus();
		// Using the smaller end keeps the start correct when the selection was made backwards.
		var start = Math.Min(PatternTextBox.SelectionStart, PatternTextBox.SelectionEnd);
		PatternTextBox.SelectedText = token;
		PatternTextBox.SelectionStart = start;
		// The inserted token stays selected, so a second click replaces it instead of appending.
		PatternTextBox.SelectionEnd = start + token.Length;
	}
	private void OnRibbonTokenClick(object sender, RoutedEventArgs e)
	{
		if (sender is Button btn)
		{
			// Tag wins over Content, so buttons can show a label but insert different text.
			var token = (btn.Tag as string) ?? (btn.Content as string) ?? string.Empty;
			if (!string.IsNullOrEmpty(token))
				InsertAndSelectToken(token);
		}
	}

	private void OnCircleBtnClicked(object sender, RoutedEventArgs e)
	{
		string str0 = "Match email address";
		string str1 = $"№ Ж-1865-21 от 24.11.2021{Environment.NewLine}" +
						$"№ Ж - 1863 - 21 от 24.11.2021{Environment.NewLine}" +
						$"№ Ж - 1864 - 21 от 24.11.2021{Environment.NewLine}" +
						$"№ Ж - 1897 - 21 от 24.11.2021{Environment.NewLine}" +
						$"№ Ж - 2864 - 22 от 23.09.2022{Environment.NewLine}" +
						$"№ Ж - 3030 - 22 от 10.10.2022{Environment.NewLine}" +
						$"№ СИ - 49 - 20 от 14.02.2020{Environment.NewLine}" +
						$"СИ - 48 - 20 от 14.02.2020{Environment.NewLine}" +
						$"СИ - 74 - 20 от 18.03.2020";
		if (sender is Button circle)
		{
			string tag = circle.Tag as string ?? "";
			if (tag == "0")
			{
				// The samples are only filled into an empty prompt and never overwrite user text.
				if (string.IsNullOrEmpty(this.PromptTextBox.Text))
				{
					RadioDescribeTask.IsChecked = true;
					this.PromptTextBox.Text = str0;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(this.PromptTextBox.Text))
				{
					RadioMatchAll.IsChecked= true;
					this.PromptTextBox.Text = str1;
				}
			}
		}
	}
	private void OnTestClicked(object sender, RoutedEventArgs e)
	{
		string pattern = PatternTextBox.Text ?? string.Empty;
		string input = InputEditor.Text ?? string.Empty;

		// Clear previous highlighting
		_colorizer.Spans.Clear();

		var groups = new List<string>();

		// An empty pattern or input skips matching, which still clears the highlights and the
		// groups list.
		if (!string.IsNullOrEmpty(pattern) && !string.IsNullOrEmpty(input))
		{
			var options = RegexOptions.None;
			if (IgnoreCaseCheckBox.IsChecked == true) options |= RegexOptions.IgnoreCase;
			if (MultilineCheckBox.IsChecked == true) options |= RegexOptions.Multiline;

			try
			{
				var matches = Regex.Matches(input, pattern, options);
				int placed = 0;

				foreach (Match m in matches)
				{
					// Backgrounds cycle by match order; the fourth match reuses the first colour
					// (3 % 3 = 0).
					var bg = _matchBackgrounds[placed % _matchBackgrounds.Length];
					_colorizer.Spans.Add(new RegexColorizer.HighlightSpan(m.Index, m.Length, bg, _redText));
					placed++;

					// Summarize successful groups of the match
					foreach (Group g in m.Groups)
					{
						if (!g.Success) continue;
						// Each successful group is listed with its own captured text.
						groups.Add($"{g.Name} : {g.Value}");
					}
				}
			}
			catch
			{
				// Ignore invalid regex while typing
			}
		}

		// Update groups list UI (multi-line via newline joins)
		GroupsListBox.Text = string.Join(Environment.NewLine, groups);

		// Ensure the editor redraws with new colors immediately
		InputEditor.TextArea.TextView.Redraw();
	}
}
