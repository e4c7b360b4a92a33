/*
 * Turns a string attached property into a style class: every change clears the element's classes,
 * then adds one class for an arrow or diamond symbol name.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using System;

namespace DiagramDesigner.Functionality
{	public class ConnectionArrowClasses
	{
		public static readonly AttachedProperty<string> ClassesProperty =
			AvaloniaProperty.RegisterAttached<BindableStyleClasses, StyledElement, string>("Classes", defaultBindingMode: BindingMode.OneTime);

		static ConnectionArrowClasses()
		{
			// The static constructor runs once, so every change of this property on any element
			// reaches the handler.
			ClassesProperty.Changed
				.Subscribe(x => HandleClassesChanged(x.Sender, x.NewValue.GetValueOrDefault()));

		}

		private static void HandleClassesChanged(AvaloniaObject element, string classes)
		{
			if (element is StyledElement ctrl)
			{
				// Clearing first also drops classes set elsewhere; null or a string matching
				// neither symbol name leaves the element with no classes.
				ctrl.Classes.Clear();
				if (classes == ArrowSymbol.Arrow.ToString())
				{
					ctrl.Classes.Add("ArrowSymbol");
				}
				if (classes == ArrowSymbol.Diamond.ToString())
				{
					ctrl.Classes.Add("DiamondSymbol");
				}
			}
		}

		public static void SetClasses(AvaloniaObject element, object commandValue)
			=> element.SetValue(ClassesProperty, commandValue);

		public static string GetClasses(AvaloniaObject element)
			=> element.GetValue(ClassesProperty);
	}
}
