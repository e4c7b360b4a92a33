/*
 * Exposes an attribute's context values to data binding by reading them from Data and writing them
 * to Data.Main, raising OnContextChanged after each real change. UpdateData re-raises property
 * notifications for this item and then asks every place item in Places and AreaPlaces to refresh
 * in turn.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Threading;
using System;
using System.ComponentModel;
using System.Reflection;
using OCRModules;
using Avalonia.Interactivity;
using System.ComponentModel.DataAnnotations;
using Material.Icons;
using Helpers;
using Newtonsoft.Json.Linq;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Primitives;

namespace PatternGenerator
{
    public partial class ControlEditAttributes : UserControl, INotifyPropertyChanged
    {

        public partial class AttributeWorkItem : INotifyPropertyChanged
        {
            #region Свойства контекста
            /// <summary>
            /// The getter returns false when Data is null. The setter does nothing when Data is
            /// null or the new value equals the stored one, so no change notification fires in
            /// those cases.
            /// </summary>
            public bool ErrorIsEmpty
            {
                get
                {
                    return Data?.ErrorIsEmpty ?? false; ;
                }
                set
                {
                    if (Data == null || Data.Main.ErrorIsEmpty.Equals(value)) return;
                    Data.Main.ErrorIsEmpty = value;
                    OnContextChanged("ErrorIsEmpty");
                }
            }
            public bool CheckPlacesSuccess
            {
                get
                {
                    return Data?.CheckPlacesSuccess ?? false; ;
                }
                set
                {
                    if (Data == null || Data.Main.CheckPlacesSuccess.Equals(value)) return;
                    Data.Main.CheckPlacesSuccess = value;
                    OnContextChanged("CheckPlacesSuccess");
                }
            }
            /// <summary>
            /// The getter converts Data.Mode with ToString and yields an empty string when Data is
            /// null.
            /// </summary>
            public string Mode
            {
                get
                {
                    return Data?.Mode.ToString() ?? "";
                }
                set
                {
                    if (Data == null || this.Equals<string>(Data.Main.Mode, value)) return;
                    Data.Main.Mode = value;
                    OnContextChanged("Mode");
                }
            }
            public string Description
            {
                get
                {
                    return Data?.Description ?? "";
                }
                set
                {
                    if (Data == null || this.Equals<string>(Data.Main.Description, value)) return;
                    Data.Main.Description = value;
                    OnContextChanged("Description");
                }
            }
            public void UpdateData()
            {
                // Reflection on the runtime type raises a notification for every public property,
                // including any declared in other parts of the class, so bound views re-read all
                // values.
                foreach (PropertyInfo prop in this.GetType().GetProperties())
                {
                    OnPropertyChanged(prop.Name);
                }
                // After its own properties, each nested place item refreshes too, so their
                // bindings also pick up new data.
                foreach (ControlEditAnchors.AnchorPlaceWorkItem item in Places)
                {
                    item.UpdateData();
                }
                foreach (ControlEditAnchors.AnchorPlaceWorkItem item in AreaPlaces)
                {
                    item.UpdateData();
                }
            }
            #endregion
        }
    }
}
