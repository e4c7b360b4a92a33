#region Библиотеки

using PatternGenerator.Service;
using Avalonia.Controls;
using Avalonia.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;
using static PatternGenerator.Commons;
using static PatternGenerator.PatternGen;
using static PatternGenerator.UDS.UDSUtils;
using Avalonia.Interactivity;
using static PatternGenerator.FileUtils;
using static PatternGenerator.UDS.UDSGeneratorWrapper;
using static PatternGenerator.XmlControlEdit;
using static PatternGenerator.GetData;
using static PatternGenerator.ManageLibData;
using Avalonia.Media;
using static PatternGenerator.View_functions;
using Avalonia.Controls.Selection;
using Avalonia.Markup.Xaml;
using PatternGenerator.Properties;
using static PatternGenerator.Service.Algorithms.UI_simulation_algorithms.LimitingPlacementAlgorithms;
using static PatternGenerator.Service.Algorithms.UI_simulation_algorithms.LimitingPlacementAlgorithms_service;

#endregion

using static PatternGenerator.EditActions;

namespace PatternGenerator
{
    #region Пользовательский класс

    /// <summary>
    /// Класс, характеризующий таблицу редактирования фрагментов рисунка.
    /// </summary>
    public partial class ControlEditTables : UserControl, INotifyPropertyChanged
    {
        #region Свойства

        #region Свойства привязки

        #region Геометрия граней

        /// <summary>
        /// Выбранная привязка.
        /// </summary>
        public int ElementKey_Binding_Index
        {
            get => _ElementKey_Binding_Index;
            set
            {
                _ElementKey_Binding_Index = value;
                // The selected index is passed straight to SelectIndex without raising
                // PropertyChanged, so the ComboBox two-way binding is not notified back from here.
                // It starts at -1, which means no item is selected.
                SelectIndex(_ElementKey_Binding_Index);
            }
        }
        private int _ElementKey_Binding_Index = -1;


        /// <summary>
        /// Привязка.
        /// </summary>
        public string ElementKey_Binding
        {
            get
            {
                return _ElementKey_Binding;
            }
            set
            {
                _ElementKey_Binding = value;
                OnPropertyChanged(nameof(ElementKey_Binding));
            }
        }
        /// <summary>
        /// The binding text starts empty. The ComboBox binds to the index property, not to this
        /// string.
        /// </summary>
        private string _ElementKey_Binding = "";

        /// <summary>
        /// Список привязок.
        /// </summary>
        public ObservableCollection<string> ArraySelectBinding
        {
            get => _ArraySelectBinding;
            // The setter swaps the collection without raising PropertyChanged, so a ComboBox
            // already bound to ArraySelectBinding keeps showing the old instance. Change its
            // contents in place instead.
            set => _ArraySelectBinding = value;
        }
        ObservableCollection<string> _ArraySelectBinding
            = new ObservableCollection<string>();
        #endregion

        #region Точки привязки
        /// <summary>
        /// Выбранная точка привязки.
        /// </summary>
        public int ElementKey_AbsorptionPoint_Index
        {
            get => _ElementKey_AbsorptionPoint_Index;
            set
            {
                _ElementKey_AbsorptionPoint_Index = value;
                // Handled the same way as the binding index: it starts at -1 for no selection and
                // is handed to SelectIndex without a change notification.
                SelectIndex(_ElementKey_AbsorptionPoint_Index);
            }
        }
        private int _ElementKey_AbsorptionPoint_Index = -1;


        /// <summary>
        /// Точка привязки.
        /// </summary>
        public string ElementKey_BindingPoint
        {
            get
            {
                return _ElementKey_BindingPoint;
            }
            set
            {
                _ElementKey_BindingPoint = value;
                OnPropertyChanged(nameof(ElementKey_BindingPoint));
            }
        }
        private string _ElementKey_BindingPoint = "";

        /// <summary>
        /// Список точек привязок.
        /// </summary>
        public ObservableCollection<string> ArrayBindingPoint
        {
            get => _ArrayBindingObservableCollection;
            // Same as ArraySelectBinding: replacing the collection is not announced to the
            // ComboBox bound to ArrayBindingPoint.
            set => _ArrayBindingObservableCollection = value;
        }
        ObservableCollection<string> _ArrayBindingObservableCollection
            = new ObservableCollection<string>();

        #endregion

        #region Принудительная привязка
        /// <summary>
        /// Принудительная привязка.
        /// </summary>
        public bool ElementKey_IsForced
        {
            get
            {
                return _ElementKey_IsForced;
            }
            set
            {
                _ElementKey_IsForced = value;
                OnPropertyChanged(nameof(ElementKey_IsForced));
            }
        }
        private bool _ElementKey_IsForced = false;
        #endregion

        #region Обязательная привязка
        /// <summary>
        /// Обязательная привязка.
        /// </summary>
        public bool ElementKey_IsNecessarily
        {
            get
            {
                return _ElementKey_IsNecessarily;
            }
            set
            {
                _ElementKey_IsNecessarily = value;
                OnPropertyChanged(nameof(ElementKey_IsNecessarily));
            }
        }
        private bool _ElementKey_IsNecessarily = false;
        #endregion

        #region Сдвиг после привязки Vertical
        /// <summary>
        /// Смещение по X.
        /// </summary>
        public string ElementKey_OffsetX
        {
            get
            {
                return _ElementKey_OffsetX;
            }
            set
            {
                // The offset is kept as the raw text from the TextBox, with no number check here.
                // It starts at "0".
                _ElementKey_OffsetX = value;
                OnPropertyChanged(nameof(ElementKey_OffsetX));
            }
        }
        private string _ElementKey_OffsetX = "0";
        #endregion

        #region Сдвиг после привязки Horizontal
        /// <summary>
        /// Смещение по Y.
        /// </summary>
        public string ElementKey_OffsetY
        {
            get
            {
                return _ElementKey_OffsetY;
            }
            set
            {
                // Like OffsetX, this stays as unparsed text and starts at "0".
                _ElementKey_OffsetY = value;
                OnPropertyChanged(nameof(ElementKey_OffsetY));
            }
        }
        private string _ElementKey_OffsetY = "0";
        #endregion

        #endregion

        #region Общие свойства

        /// <summary>
        /// На текущий момент в текстовом поле появился текст.
        /// </summary>
        public string ElementKey_Null_Text
        {
            get => _ElementKey_Null_Text;
            set
            {
                //Если ставится пустая строка
                if (value == "")
                {
                    //Заглушка
                    value = "  ";
                }

                // An empty string is replaced with two spaces before it is stored, so the header
                // TextBlock never gets empty text. The initial value is still "" until the setter
                // is called.
                _ElementKey_Null_Text = value;
                OnPropertyChanged(nameof(ElementKey_Null_Text));
            }
        }
        private string _ElementKey_Null_Text = "";

        /// <summary>
        /// ID привязки.
        /// </summary>
        public string ElementKey_ID
        {
            get
            {
                return _ElementKey_ID;
            }
            set
            {
                // The ID starts at "0" and is passed to the binding-list update each time the
                // expander opens, so it must already be set before expanding.
                _ElementKey_ID = value;
                OnPropertyChanged(nameof(ElementKey_ID));
            }
        }
        private string _ElementKey_ID = "0";
        #endregion

        #endregion

        #region Конструкторы
        #region Открыть область
        /// <summary>
        /// Открыть область.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Событие.</param>
        void placeExpander_Expanded(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            //Рекурсионный флаг
            fRecurrence_Fragment = true;

            //Если есть новый рисунок
            if (SelectAddedFragment.Key != null)
            {
                //Попытка
                try
                {
                    //Перебираем все элементы привязки
                    foreach (System.Collections.DictionaryEntry DE
                        in SelectAddedFragment.Value.ListBinding)
                    {
                        //Формируем условие с наличием этой привязки в текущей таблице
                        bool fExist = false;
                        // For each binding in the selected added fragment, every entry in the
                        // target list with the same key is overwritten, so duplicate keys in the
                        // target list all get replaced. The entry is appended only when no key
                        // matched.
                        for (int Ind = 0;
                            Ind < SelectAddedFragment.Key.
                            XmlPatternAreaFragment.ListBinding.Count;
                            Ind++)
                        {
                            //Если такая привязка уже была
                            if (((System.Collections.DictionaryEntry)
                                SelectAddedFragment.Key.XmlPatternAreaFragment.
                                ListBinding[Ind]).Key.ToString() == DE.Key.ToString())
                            {
                                // Matching compares Key.ToString() on both sides, so keys of
                                // different types with the same text count as the same binding.
                                fExist = true;

                                //Она пересоздается
                                SelectAddedFragment.Key.
                                    XmlPatternAreaFragment.ListBinding[Ind] = DE;
                            }
                        }

                        //Если её не было
                        if (fExist == false)
                        {
                            //Создаем новую запись
                            SelectAddedFragment.Key.
                                    XmlPatternAreaFragment.ListBinding.Add(DE);
                        }
                    }
                }
                catch { }
            }

            //Обновляем массив привязки
            if (SelectAddedFragment.Key != null)
            {
                // When a fragment is selected, the binding list is updated from its area fragment.
                // Otherwise it is rebuilt from a new, empty XmlPatternAreaFragment, so the lists
                // still get refreshed while nothing is selected.
                UpdateLibBinding(
                    SelectAddedFragment.Key.
                    XmlPatternAreaFragment, ElementKey_ID);
            }
            else
            {
                //Обновляем привязки
                rebuildingLibBinding(
                    new XmlPatternAreaFragment(), ElementKey_ID);
            }

            //Выравниваем раскрывающегося список, чтобы он попадал в стиль
            //календарей
            expanderAlign(areaPlaceExpander);

            //Рекурсионный флаг
            fRecurrence_Fragment = false;
        }
        #endregion
        #endregion
    }

    #endregion
}
