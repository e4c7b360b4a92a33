/*
 * A two-field input dialog: the caller sets the caption and default fields before showing it, the
 * Loaded handler copies them into the controls, and OK copies both text boxes back into
 * InputValue1 and InputValue2 before closing with true. Cancel closes with false and leaves the
 * input values unchanged.
 */
using System;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;

namespace DiagramDesigner
{
	public partial class InputBoxTwoFieldsWindow : Window
	{
		#region Variables

		public String FormCaption = "";
		public String LabelCaption1 = "";
		public String LabelCaption2 = "";
		public String DefaultValue1 = "";
		public String DefaultValue2 = "";
		public String InputValue1 = "";
		public String InputValue2 = "";

		#endregion

		#region Constructor

		public InputBoxTwoFieldsWindow()
		{
			InitializeComponent();

			// The designer preview skips hooking Loaded, so the markup content stays.
			if (Design.IsDesignMode)
			{
				return;
			}

			this.Loaded += InputBoxTwoFieldsWindow_Loaded;
		}

		#endregion

		#region Event handling

		void InputBoxTwoFieldsWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// These fields are read only here, so later changes don't reach the controls.
			this.Title = FormCaption;
			label_caption1.Text = LabelCaption1;
			text_value1.Text = DefaultValue1;
			label_caption2.Text = LabelCaption2;
			text_value2.Text = DefaultValue2;

			text_value1.Focusable = true;
			text_value1.Focus(NavigationMethod.Pointer);
			// Selecting all lets typing replace the default at once.
			text_value1.SelectAll();
		}

		void but_ok_Click(object sender, RoutedEventArgs e)
		{
			InputValue1 = text_value1.Text;
			InputValue2 = text_value2.Text;
			Close(true);
		}

		void but_cancel_Click(object sender, RoutedEventArgs e)
		{
			Close(false);
		}

		#endregion
	}
}
