/*
 * Part of an Avalonia main window that builds an HTTP request description from its grids, text
 * boxes and proxy list, and saves or restores it as JSON. GetHeadsParamAndProxyVaue collects
 * proxy, headers, parameters or body, the method and the content type into one tuple.
 * ReadProgramSetting copies that tuple and the remaining option controls into a ProgramSetting.
 * SaveConfiguration serializes that object with Newtonsoft.Json, and LoadConfiguration reads it
 * back. ApplyLoadedSetting pushes a loaded object back into the controls and switches tabs through
 * SelectTab. Errors are shown in a modal dialog built in code.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.IO.Compression;
using System.Net;
using System.Text;
using Avalonia.Interactivity;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Request_Constructor.Properties;
using Avalonia.Platform.Storage;
using System.IO;
using System.Reflection.Emit;
using Program_Setting;

namespace Request_Constructor.Views
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static, so every window instance shares one proxy collection; ApplyLoadedSetting
        /// replaces its contents when a saved proxy address exists.
        /// </summary>
        public static ObservableCollection<ProxyData> ProxyItemsParam;
        /// <summary>
        /// Current settings object; ReadProgramSetting fills it before saving, and a dialog load
        /// replaces it.
        /// </summary>
        private ProgramSetting pSetting;
        public static TextBox txtPram2;
        /// <summary>
        /// Body state read when building the request: whether a body exists, its content, its
        /// content type and the selected body kind.
        /// </summary>
        public QueBody queBody;
        public int cntEvent;
        private static Action<object> callbackAction;

        /// <summary>
        /// Builds a modal, non-resizable 400x160 window centred on this one, holding the message
        /// and an OK button that closes it.
        /// </summary>
        private async void ShowError(string reMess)
        {
            // Кнопка и окно:
            var ok_btn = new Button() { Content = "OK", HorizontalAlignment = HorizontalAlignment.Right, Width = 75 };
            var dialog = new Avalonia.Controls.Window()
            {
                Title = Properties.Resources.ConstrRect,
                Width = 400,
                Height = 160,
                CanResize = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,

                Content = new Avalonia.Controls.StackPanel
                {
                    Margin = new Avalonia.Thickness(15),
                    Spacing = 15,

                    Children =
                    {
                        new Avalonia.Controls.TextBlock { Text = reMess, TextWrapping = TextWrapping.Wrap },
                        ok_btn
                    },
                }
            };
            ok_btn.Click += (_, _) => dialog.Close();
            await dialog.ShowDialog(this);
        }

        /// <summary>
        /// When the header grid is hidden, the text box is the active editor, so its text must be
        /// parsed into the grid's items before they are read. A non-empty return from the parser is
        /// treated as an error message and shown with a "Headers: " prefix.
        /// </summary>
        private void PreparationHeaders()
        {
            // Перенос заголовков из текстового поля в таблицу.
            if (!dbGreedParams1.IsVisible) // заголовок
            {
                var rr2 = Service_methods.TextToMyData(dbGreedParams1.ItemsSource, txtParam1?.Text ?? "");
                if (!string.IsNullOrEmpty(rr2)) { ShowError("Headers: " + rr2); }
            }
        }

        /// <summary>
        /// Same text-to-grid step for the address parameters (grid 0), with errors prefixed
        /// "Parameters: ".
        /// </summary>
        private void PreparationParameters()
        {
            if (!dbGreedParams0.IsVisible) // параметры адреса
            {
                var rr3 = Service_methods.TextToMyData(dbGreedParams0.ItemsSource, txtParam0?.Text ?? "");
                if (!string.IsNullOrEmpty(rr3)) { ShowError("Parameters: " + rr3); }
            }
        }

        /// <summary>
        /// Indices 0 to 3 map to the named grid fields. Any other index is looked up by the name
        /// "dbGreedParams{ind}", which gives null when no such control exists.
        /// </summary>
        private DataGrid GetGridByIndex(int ind)
        {
            switch (ind)
            {
                case 0: return dbGreedParams0;
                case 1: return dbGreedParams1;
                case 2: return dbGreedParams2;
                case 3: return dbGreedParams3;
                default:
                    return this.FindControl<DataGrid>($"dbGreedParams{ind}");
            }
        }

        /// <summary>
        /// Indices 0 to 2 map to the text box fields, and other indices are looked up by name, so
        /// the result can be null.
        /// </summary>
        private TextBox GetTextBoxByIndex(int ind)
        {
            switch (ind)
            {
                case 0: return txtParam0;
                case 1: return txtParam1;
                case 2: return txtParam2;
                default:
                    return this.FindControl<TextBox>($"txtParam{ind}");
            }
        }

        /// <summary>
        /// A hidden grid means text mode for that tab, so the button shows the second caption and
        /// VisRej becomes 1. A visible grid gives the first caption and 0. A null grid leaves both
        /// unchanged.
        /// </summary>
        private void update_btnVisRej_status(int selInd)
        {
            var vrg = GetGridByIndex(selInd);
            if (vrg != null)
            {
                if (!vrg.IsVisible)
                {
                    btnVisRej.Content = Properties.Resources.btnVisRej2;
                    VisRej = 1;
                }
                else
                {
                    btnVisRej.Content = Properties.Resources.btnVisRej;
                    VisRej = 0;
                }
            }
        }

        /// <summary>
        /// Only the first picked file is used. A load exception is shown and stops here. A null
        /// result (file not found) resets pSetting to a fresh object without touching the controls.
        /// </summary>
        private async void LoadFromDialogConfigaration()
        {
            var topLevel = TopLevel.GetTopLevel(this);
            if (topLevel == null)
                return;

            // Получаем файл:
            var storageProvider = topLevel.StorageProvider;
            var files = await storageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = Properties.Resources.LoadConf,
                AllowMultiple = false,
                FileTypeFilter = new[]
                {
                    new FilePickerFileType("Json files (*.jsn)")
                    {
                        Patterns = new[] { "*.jsn", "*.json" },
                    }
                }
            });

            if (files.Count > 0)
            {
                string sfile = files[0].Path.LocalPath;
                ProgramSetting nrParam;
                try
                {
                    nrParam = LoadConfiguration(sfile);
                }
                catch (Exception ex)
                {
                    ShowError(ex.Message);
                    return;
                }
                if (nrParam != null)
                {
                    pSetting = nrParam;
                    ApplyLoadedSetting(pSetting); // Сразу запихиваем считанные параметры
                }
                else
                {
                    pSetting = new ProgramSetting();
                }
            }
        }

        private async void SaveFromDialogConfigaration()
        {
            // A true result means proxy validation failed and the error was already shown, so no
            // save dialog opens.
            if (ReadProgramSetting(pSetting))
            {
                return;
            }

            var topLevel = TopLevel.GetTopLevel(this);
            if (topLevel == null)
                return;

            var storageProvider = topLevel.StorageProvider;
            var file = await storageProvider.SaveFilePickerAsync(new FilePickerSaveOptions
            {
                Title = Properties.Resources.SaveConf,
                DefaultExtension = "jsn",
                SuggestedFileName = "SavedConfiguration.jsn",
                FileTypeChoices = new[]
                {
                    new FilePickerFileType("Json files (*.jsn)")
                    {
                        Patterns = new[] { "*.jsn", "*.json" },
                    }
                }
            });

            if (file != null)
            {
                string sfile = file.Path.LocalPath;
                // SaveConfiguration gathers the settings from the controls again before writing.
                SaveConfiguration(sfile);
            }
        }

        /// <summary>
        /// Tuple order: error flag, headers, parameters or body, method name, proxy address, user,
        /// password, then (proxy type, content type). When validation fails, the error flag is true
        /// and the other items are null or empty.
        /// </summary>
        private (bool, Dictionary<string, string>, object, string, string, string, string, (string, string)) GetHeadsParamAndProxyVaue() // Lets join headers via this function 
        {
            // A non-empty validation message aborts before any grid conversion and clears the
            // previous response text.
            var validationError = ValidateListProxy();
            if (!string.IsNullOrEmpty(validationError))
            {
                txtResponse.Text = "";
                ShowError(validationError);
                return (true, null, null, "", "", "", "", ("",""));
            }

            string proxAddr = null;
            string proxUser = null;
            string proxPass = null;
            string TypePr = null;
            
            (proxAddr, proxUser, proxPass, TypePr) = GetProxyFromList();

            // Headers are always synced from text mode, because both branches below read the
            // header dictionary.
            PreparationHeaders();

            object word;
            var dict = Service_methods.MyDataToDictionary(DataItemsParam[1]);

            string ConType = "";

            // Without a body, the parameters grid becomes the payload and the content type is
            // taken from a "Content-type" header if one exists.
            if (!queBody.isBodyExist)
            {
                PreparationParameters();
                word = Service_methods.MyDataToDictionary(DataItemsParam[0]);

                if (dict.ContainsKey("Content-type"))
                {
                    ConType = dict["Content-type"];
                }
            }
            else
            {
                // With a body, the content type and payload come from queBody instead of the
                // grids.
                ConType = queBody.conType;
                word = queBody.Content;

                if (dict.ContainsKey("Content-type"))
                {
                    // For body kinds 1 and 2, an existing "Content-type" header is overwritten.
                    // For example, a header value "text/plain" with SelContType 2 becomes
                    // queBody.conType, so the header and the body type cannot disagree.
                    if ((queBody.SelContType == 1) || (queBody.SelContType == 2))
                    {
                        dict["Content-type"] = ConType;
                    }
                }
            }

            // The method name is the selected combo item's text, or "Get" when nothing is selected
            // or it has no content.
            string isTypeQue = ((TypeQue.SelectedItem) as ComboBoxItem)?.Content?.ToString() ?? "Get";

            return (false, dict, word, isTypeQue, proxAddr, proxUser, proxPass, (TypePr, ConType));
        }

        /// <summary>
        /// Returns true when validation failed; the setting fields are still overwritten with the
        /// empty values from the tuple.
        /// </summary>
        public bool ReadProgramSetting(ProgramSetting progSet)
        {
            bool err = false;

            Dictionary<string, string> dict = null;
            object parms = null;
             String ConType = "";
            string isTypeQue = "";
            string proxAddr = null;
            string proxUser = null;
            string proxPass = null;
            string TypePr = null;
            
            (err, dict, parms, isTypeQue, proxAddr, proxUser, proxPass, (TypePr, ConType)) = GetHeadsParamAndProxyVaue();

            progSet.Heads = dict;
            progSet.parms = parms;
            progSet.SelQue = isTypeQue;
            progSet.proxyAddr = proxAddr;
            progSet.proxyUser = proxUser;
            progSet.proxyPass = proxPass;
            progSet.proxyType = TypePr;
            progSet.contType = ConType;
            progSet.tbxURL_Text = tbxURL.Text ?? "";
                        
            // A failed parse leaves 0, so non-numeric timeout or redirection text is stored as 0.
            int.TryParse(txtTimeoute.Text,out int tonum);
            int.TryParse(txtMaxAutomaticRedirections.Text, out int maxvalue);
            progSet.Timeout = tonum;
            progSet.MaxAutomaticRedirections = maxvalue;

            progSet.indQueBody = queBody.SelContType;

            progSet.SSL_Verification = chkSSLVer.IsChecked;
            progSet.PreAuthenticate = chkPreAuthenticate.IsChecked;
            progSet.preUser = PreUser?.Text ?? "";
            progSet.prePass = PrePass?.Text ?? "";

            return err;
        }

        public bool SaveConfiguration(string flNm = "")
        {
            if (string.IsNullOrWhiteSpace(flNm))
            {
                // The default path lies under the user's ApplicationData folder, and
                // LoadConfiguration builds the same path, so calls without a file name read back
                // what was written.
                flNm = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Sherpa RPA Data", "Setting", "Request_Constructor.json");
            }
            // Запись параметров в JSON:
            if (pSetting == null) return false;
            // Nothing is written when there is no settings object or when validation failed, and
            // false is returned in both cases.
            if (ReadProgramSetting(pSetting)) return false;

            var directoryDest = Path.GetDirectoryName(flNm);
            // Missing folders along the path are created, because File.WriteAllText does not
            // create directories.
            if (!string.IsNullOrEmpty(directoryDest) && !Directory.Exists(directoryDest))
            {
                Directory.CreateDirectory(directoryDest);
            }

            string json =
                JsonConvert.SerializeObject(pSetting, Newtonsoft.Json.Formatting.Indented);

            File.WriteAllText(flNm, json, System.Text.Encoding.UTF8);
            return true;
        }

        public ProgramSetting LoadConfiguration(string flNm="")
        {
            if (string.IsNullOrWhiteSpace(flNm))
            {
                flNm = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Sherpa RPA Data", "Setting", "Request_Constructor.json");
            }

            // A missing file yields null rather than an exception; unreadable or malformed JSON
            // still throws to the caller.
            if (!File.Exists(flNm)) { return null; }
            string jsonString = File.ReadAllText(flNm, Encoding.UTF8);
            // Because parms is typed object, Newtonsoft.Json gives back a JSON string as a string
            // and a JSON object as a JObject, and ApplyLoadedSetting branches on exactly these two
            // forms.
            var np = JsonConvert.DeserializeObject<ProgramSetting>(jsonString);
            
            return np;
        }

        public void ApplyLoadedSetting(ProgramSetting prSetting)
        {
            Dictionary<string, string> parDicr = new Dictionary<string, string> ();

            if (prSetting != null)
            {
                try
                {
                    // A string payload is raw body text, so the body tab opens in raw mode with
                    // that text.
                    if (prSetting.parms is string)
                    { 
                        SelectTab(tbBody);
                        bdraw.IsChecked = true;
                        txtParam2.Text = prSetting.parms.ToString();
                    }
                    else
                    {
                        // Each JObject pair is copied as key and text value, and a null value
                        // becomes "".
                        if (prSetting.parms is JObject jo) foreach (var pair in jo) { parDicr.Add(pair.Key, pair.Value?.ToString() ?? ""); }

                        DataGrid dtGreed = dbGreedParams0;
                        int indexParam = 0;

                        // indQueBody chooses the target: 0 fills the parameters grid (0), 1 fills
                        // the body grid (2) as form-data, and any other value fills it as
                        // url-encoded. For example, 1 selects the body tab, checks form-data and
                        // writes DataItemsParam[2].
                        if (prSetting.indQueBody == 0)
                        {
                            bdnone.IsChecked = true;
                            SelectTab(tbParam);
                            indexParam = 0;
                            dtGreed = dbGreedParams0; // Parameters Grid
                        }
                        else
                        {
                            SelectTab(tbBody);
                            indexParam = 2;
                            dtGreed = dbGreedParams2; // Body Grid
                            if (prSetting.indQueBody == 1)
                            {
                                bdform_data.IsChecked = true;
                            }
                            else
                            {
                                bdx_www_form_urlencoded.IsChecked = true;
                            }
                        }

                        DataItemsParam[indexParam] = Service_methods.DictionaryToMyData(parDicr);
                        if (DataItemsParam[indexParam] != null)
                        {
                            // An empty, disabled row is appended after the loaded entries, as the
                            // header grid also gets below.
                            DataItemsParam[indexParam].Add(new MyData { Switch = false, Key = "", Value = "" });
                            
                            dtGreed.ItemsSource = DataItemsParam[indexParam];
                        }
                    }

                    // Header rows are rebuilt from pSetting.Heads, or from an empty dictionary
                    // when it is absent. Four disabled template rows for common authorization
                    // headers and a blank row follow.
                    if (DataItemsParam[1] != null)
                    {
                        DataItemsParam[1] = Service_methods.DictionaryToMyData(pSetting?.Heads ?? new Dictionary<string, string>());
                        dbGreedParams1.ItemsSource = DataItemsParam[1];

                        DataItemsParam[1].Add(new MyData { Switch = false, Key = "Authorization", Value = "Basic <base64-encoded-credentials>" });
                            DataItemsParam[1].Add(new MyData { Switch = false, Key = "Authorization", Value = "Bearer <token>" });
                            DataItemsParam[1].Add(new MyData { Switch = false, Key = "x-api-key", Value = "<your-api-key>" });
                            DataItemsParam[1].Add(new MyData { Switch = false, Key = "Authorization", Value = "Digest username=\"user\", realm=\"realm\", nonce=\"server-nonce\", uri=\"/path\", response=\"response-hash\", opaque=\"opaque-value\"" });
                        DataItemsParam[1].Add(new MyData { Switch = false, Key = "", Value = "" });
                    }

                    tbxURL.Text = prSetting.tbxURL_Text;
                    if (!string.IsNullOrWhiteSpace(prSetting.SelQue))
                    {
                        // The saved method is matched to the combo items by their text, ignoring
                        // case; with no match, the current selection stays.
                        foreach (var item in TypeQue.Items)
                        {
                            if (item is ComboBoxItem comboItem)
                            {
                                if (string.Equals(comboItem.Content?.ToString(), prSetting.SelQue, System.StringComparison.OrdinalIgnoreCase))
                                {
                                    TypeQue.SelectedItem = comboItem;
                                    break;
                                }
                            }
                        }
                    }

                    // A saved proxy replaces the whole shared list with one enabled entry. A blank
                    // address keeps the existing list.
                    if ((ProxyItemsParam != null) && (!string.IsNullOrWhiteSpace(prSetting.proxyAddr)))
                    {
                        ProxyItemsParam.Clear();
                        ProxyItemsParam.Add(new ProxyData { Switch = true, Address = prSetting.proxyAddr, Type = prSetting.proxyType, Username = prSetting.proxyUser, Password = prSetting.proxyPass });
                    }

                    txtTimeoute.Text = prSetting.Timeout.ToString();
                    txtMaxAutomaticRedirections.Text = prSetting.MaxAutomaticRedirections.ToString();
                    chkSSLVer.IsChecked = prSetting.SSL_Verification;
                    chkPreAuthenticate.IsChecked = prSetting.PreAuthenticate;
                    // The pre-authentication fields are enabled only when the checkbox is checked,
                    // and an unset state counts as unchecked.
                    brBordPreAth.IsEnabled = chkPreAuthenticate.IsChecked ?? false;
                    PreUser.Text = prSetting.preUser;
                    PrePass.Text = prSetting.prePass;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// A tab's Tag holds its index as text. A missing or non-numeric tag selects nothing;
        /// otherwise the tab opens and the mode button is refreshed for that index.
        /// </summary>
        private void SelectTab(TabItem tbItm)
        {
            if (int.TryParse(tbItm?.Tag?.ToString(), out int ind))
            {
                TabCont1.SelectedIndex = ind;
                update_btnVisRej_status(ind);
            }
        }
    }
}
