/*
 * Shows a text prompt whose window is its own binding source, exposing LabelText and InputText
 * with change notification. Only the OK button records OK in ThisResult before closing, so callers
 * can check it and read InputText once the window closes.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PatternGenerator
{
	public partial class WindowInput : Window, INotifyPropertyChanged
	{

		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangedEventHandler ContextChanged;
		
		/// <summary>
		/// Set to OK only by the OK button; cancelling leaves whatever value it already held.
		/// </summary>
		public MainHelpers.DialogResult ThisResult;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises PropertyChanged before ContextChanged with the same name, so bindings update
		/// before ContextChanged listeners run.
		/// </summary>
		protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		private bool Equals<T>(T obj1, T obj2)
		{
			//Used since generic comparison doesn't always work instead.
			return EqualityComparer<T>.Default.Equals(obj1, obj2);
		}
		
		private string _LabelText = "";
		public string LabelText
		{
			get { return _LabelText; }
			// Notifies on every assignment, even when the value is unchanged.
			set { _LabelText = value; OnPropertyChanged(); }
		}
		
		private string _InputText = "";
		public string InputText
		{
			get { return _InputText; }
			set { _InputText = value; OnPropertyChanged(); }
		}
		
		public WindowInput()
		{
			InitializeComponent();
			
			// In the designer no DataContext is set and no Loaded handler is attached.
			if (Design.IsDesignMode)
			{
				return;
			}

			DataContext = this;
			this.Loaded += Window_Loaded;
		}

		private void Window_Loaded(object sender, Avalonia.Interactivity.RoutedEventArgs e)
		{
		}

		private void but_cancel_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
		{
			// ThisResult is left untouched here.
			Close();
		}

		private void but_ok_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
		{
			ThisResult = MainHelpers.DialogResult.OK;
			Close();
		}
	}
}
