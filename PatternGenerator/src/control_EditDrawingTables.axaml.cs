/*
 * Exposes a pattern's table-drawing settings as bindable properties on a work item nested in the
 * drawing-tables editor. Each getter reads from Data and falls back to an empty string or false
 * when Data is null. Each setter writes to Data.Main, does nothing when Data is null or the value
 * is unchanged, and otherwise calls OnContextChanged after the write. UpdateData announces every
 * public property by name and then passes the refresh on to the four corner items and to each
 * column.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Avalonia.Controls;

using OCRModules;
using static OCRModules.JsonPattern;

namespace PatternGenerator
{
	public partial class ControlEditDrawingTables : UserControl, INotifyPropertyChanged
	{
		public partial class DrawingTableWorkItem
			: INotifyPropertyChanged
		{
			/// <summary>
			/// Column widths are edited as one semicolon-separated string. The setter splits on ';'
			/// and drops empty pieces, so "10;;20;" is stored as the list ["10", "20"].
			/// </summary>
			public string ColumnWidths
			{
				get => Data?.ColumnWidths.toString (";") ?? "";
				set
				{
					// Without a Data object there is nothing to write to, so the edit is dropped
					// silently. Every setter below opens with the same guard.
					if (Data == null)
						return;
					if (Equals (Data.Main.ColumnWidths, value))
						return;

					Data.Main.ColumnWidths = value.Split (";", StringSplitOptions.RemoveEmptyEntries).ToList ();

					OnContextChanged ();
				}
			}

			public bool ColumnsFilter
			{
				get => Data?.ColumnsFilter ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data.Main.ColumnsFilter == value)
						return;

					Data.Main.ColumnsFilter = value;

					OnContextChanged ();
				}
			}
			public bool RowsFilter
			{
				get => Data?.RowsFilter ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data.Main.RowsFilter == value)
						return;

					Data.Main.RowsFilter = value;

					OnContextChanged ();
				}
			}

			/// <summary>
			/// The four frame flags follow one pattern: they read Data.Frames but write
			/// Data.Main.Frames. Assigning dereferences Data.Main.Frames, so it must exist whenever
			/// Data is set.
			/// </summary>
			public bool FramesLeft
			{
				get => Data?.Frames?.Left ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data?.Main?.Frames?.Left == value)
						return;

					Data.Main.Frames.Left = value;

					OnContextChanged ();
				}
			}
			public bool FramesTop
			{
				get => Data?.Frames?.Top ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data?.Main?.Frames?.Top == value)
						return;

					Data.Main.Frames.Top = value;

					OnContextChanged ();
				}
			}
			public bool FramesRight
			{
				get => Data?.Frames?.Right ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data?.Main?.Frames?.Right == value)
						return;

					Data.Main.Frames.Right = value;

					OnContextChanged ();
				}
			}
			public bool FramesBottom
			{
				get => Data?.Frames?.Bottom ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data.Main.Frames.Bottom == value)
						return;

					Data.Main.Frames.Bottom = value;

					OnContextChanged ();
				}
			}

			public string FrameThickness
			{
				// The thickness is shown as text. The setter converts the typed string with
				// toInt32 and, unlike the other setters, passes the property name to
				// OnContextChanged explicitly.
				get => Data?.FrameThickness.ToString () ?? "";
				set
				{
					if (Data == null)
						return;
					if (Data.Main.FrameThickness.Equals (value))
						return;

					Data.Main.FrameThickness = value.toInt32 ();

					OnContextChanged ("FrameThickness");
				}
			}

			public string FrameColor
			{
				get => Data?.FrameColor ?? "";
				set
				{
					if (Data == null)
						return;
					if (Equals (Data.Main.FrameColor, value))
						return;

					Data.Main.FrameColor = value;

					OnContextChanged ();
				}
			}

			public bool DrawColumns
			{
				get => Data?.DrawColumns ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data.Main.DrawColumns == value)
						return;

					Data.Main.DrawColumns = value;

					OnContextChanged ();
				}
			}
			public bool DrawRows
			{
				get => Data?.DrawRows ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data.Main.DrawRows == value)
						return;

					Data.Main.DrawRows = value;

					OnContextChanged ();
				}
			}
			public bool DrawCaption
			{
				get => Data?.DrawCaption ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data.Main.DrawCaption == value)
						return;

					Data.Main.DrawCaption = value;

					OnContextChanged ();
				}
			}

			/// <summary>
			/// The four row settings are held as raw strings, and nothing here parses or validates
			/// them before they are stored.
			/// </summary>
			public string ColumnForRows
			{
				get => Data?.ColumnForRows ?? "";
				set
				{
					if (Data == null)
						return;
					if (Equals (Data.Main.ColumnForRows, value))
						return;

					Data.Main.ColumnForRows = value;

					OnContextChanged ();
				}
			}
			public string BindingForRows
			{
				// The getter converts the stored value with ToString, while the setter stores the
				// incoming string as it is.
				get => Data?.BindingForRows.ToString () ?? "";
				set
				{
					if (Data == null)
						return;
					if (Equals (Data.Main.BindingForRows, value))
						return;

					Data.Main.BindingForRows = value;

					OnContextChanged ();
				}
			}
			public string OffsetForRows
			{
				get => Data?.OffsetForRows ?? "";
				set
				{
					if (Data == null)
						return;
					if (Equals (Data.Main.OffsetForRows, value))
						return;

					Data.Main.OffsetForRows = value;

					OnContextChanged ();
				}
			}
			public string CriterionForRows
			{
				get => Data?.CriterionForRows ?? "";
				set
				{
					if (Data == null)
						return;
					if (Equals (Data.Main.CriterionForRows, value))
						return;

					Data.Main.CriterionForRows = value;

					OnContextChanged ();
				}
			}

			public bool StretchTable
			{
				get => Data?.StretchTable ?? false;
				set
				{
					if (Data == null)
						return;
					if (Data.Main.StretchTable == value)
						return;

					Data.Main.StretchTable = value;

					OnContextChanged ();
				}
			}

			#region Update

			/// <summary>
			/// Passes the name of every public property of the runtime type, found by reflection,
			/// to OnPropertyChanged. This lets bound views re-read all values in one pass,
			/// including values changed without going through these setters.
			/// </summary>
			public void UpdateData ()
			{
				foreach (var prop in GetType ().GetProperties ())
				{
					OnPropertyChanged (prop.Name);
				}

				// The four corners and every entry of Columns must be non-null here, because each
				// is called without a null check.
				TopLeft.UpdateData ();
				TopRight.UpdateData ();
				BottomRight.UpdateData ();
				BottomLeft.UpdateData ();

				foreach (var column in Columns)
				{
					column.UpdateData ();
				}
			}
			#endregion
		}
	}
}
