/*
 * Holds the bindable row models and the request-body state for the main window. MyData and
 * ProxyData are grid rows that raise change notifications for bound controls. QueBody turns a
 * selected body-type index into three things: which editor is visible, the Content-Type string,
 * and the body content. It reads headers from MainWindow.DataItemsParam[1], form rows from
 * DataItemsParam[2] and raw text from txtPram2.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia.Controls;
using Newtonsoft.Json;
using Request_Constructor.Services;

namespace Request_Constructor.Views
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Each setter raises PropertyChanged with its own property name, so bound grid cells
        /// refresh when code changes a row.
        /// </summary>
        public class MyData : INotifyPropertyChanged
        {
            private bool _switch;
            private string _key;
            private string _value;

            /// <summary>
            /// Marked JsonIgnore so serialized rows carry only Key and Value, not the checkbox
            /// state.
            /// </summary>
            [JsonIgnore]
            public bool Switch
            {
                get { return _switch; }
                set
                {
                    _switch = value;
                    OnPropertyChanged("Switch");
                }
            }
            public string Key
            {
                get { return _key; }
                set
                {
                    _key = value;
                    OnPropertyChanged("Key");
                }
            }
            public string Value
            {
                get { return _value; }
                set
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The null-conditional invoke makes raising with no subscribers do nothing.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only Switch raises a change event. Address, Type, Username and Password are plain
        /// auto-properties, so bound views do not see changes made to them from code.
        /// </summary>
        public class ProxyData : INotifyPropertyChanged
        {
            private bool _switch;

            [JsonIgnore]
            public bool Switch
            {
                get { return _switch; }
                set
                {
                    _switch = value;
                    OnPropertyChanged("Switch");
                }
            }
            public string Address { get; set; }
            public string Type { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public class QueBody
        {
            /// <summary>
            /// Either control may be null; the SelContType setter checks both before touching
            /// visibility.
            /// </summary>
            private TextBox _txtBox;
            private DataGrid _dbGreed;
            private int _SelContType;
            private string _conType = "";

            public bool isBodyExist { get; set; }

            public string conType
            {
                get { return _conType; }
            }

            /// <summary>
            /// Rebuilt from DataItemsParam[1] on every read, so it reflects the current rows rather
            /// than a cached copy.
            /// </summary>
            private Dictionary<string, string> Heads
            {
                get { return Service_methods.MyDataToDictionary(MainWindow.DataItemsParam[1]); }
            }

            /// <summary>
            /// A value outside 0–3 is still stored. It leaves isBodyExist, editor visibility and
            /// _conType as the previous selection set them, and Content then returns "".
            /// </summary>
            public int SelContType
            {
                get { return _SelContType; }
                set
                {
                    _SelContType = value;
                    switch (value)
                    {
                        case 0:
                            isBodyExist = false;
                            if (_txtBox != null) _txtBox.IsVisible = false;
                            if (_dbGreed != null) _dbGreed.IsVisible = false;
                            _conType = "";
                            break;
                        // Both form encodings show the key/value grid and hide the text box; only
                        // the Content-Type string differs.
                        case 1:
                            isBodyExist = true;
                            if (_txtBox != null) _txtBox.IsVisible = false;
                            if (_dbGreed != null) _dbGreed.IsVisible = true;
                            _conType = "multipart/form-data";
                            break;
                        case 2:
                            isBodyExist = true;
                            if (_txtBox != null) _txtBox.IsVisible = false;
                            if (_dbGreed != null) _dbGreed.IsVisible = true;
                            _conType = "application/x-www-form-urlencoded";
                            break;
                        // A Content-Type header defined by the user wins, matched
                        // case-insensitively. For example, a header row "content-type" =
                        // "text/xml" gives "text/xml"; with no such row the result is
                        // "application/json". The value is captured when this runs, so later
                        // header edits take effect only when the setter runs again.
                        case 3:
                            isBodyExist = true;
                            if (_txtBox != null) _txtBox.IsVisible = true;
                            if (_dbGreed != null) _dbGreed.IsVisible = false;
                            string contentTypeKey = Heads.Keys.FirstOrDefault(k => string.Equals(k, "Content-Type", System.StringComparison.OrdinalIgnoreCase));
                            if (contentTypeKey != null)
                            {
                                _conType = Heads[contentTypeKey];
                                break;
                            }
                            _conType = "application/json";
                            break;
                    }
                }
            }

            /// <summary>
            /// Returns the form dictionary for cases 1 and 2, a string for 3 and "" otherwise, so
            /// callers must check the runtime type. The data is read live on each access.
            /// </summary>
            public object Content
            {
                get
                {
                    switch (_SelContType)
                    {
                        case 1:
                        case 2:
                            return Service_methods.MyDataToDictionary(MainWindow.DataItemsParam[2]);
                        case 3:
                            return MainWindow.txtPram2?.Text ?? "";
                        default:
                            return "";
                    }
                }
            }

            /// <summary>
            /// The controls are stored before SelContType is set to 0, so that first call can hide
            /// both editors and clear isBodyExist.
            /// </summary>
            public QueBody(TextBox txtBox, DataGrid dbGreed)
            {
                _txtBox = txtBox;
                _dbGreed = dbGreed;
                SelContType = 0;
            }
        }
    }
}
