/*
 * Holds the bindable state for one anchor-editing card: two selection lists with their selected
 * indexes, the texts copied from them, two flags, X/Y offsets and an ID. Text and flag setters
 * store the value and then raise change notification, so bound controls refresh. The two index
 * setters instead route through SelectIndex, which turns the stored indexes into the matching
 * entries of ArraySelectBinding and ArrayBindingPoint. The lists should therefore be filled before
 * an index is set, because an index out of range copies nothing.
 */
#region Библиотеки

using Avalonia.Controls;
using Avalonia.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Controls.Selection;
using Avalonia.Markup.Xaml;
using PatternGenerator.Properties;

#endregion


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
                // The field is assigned before SelectIndex runs, because SelectIndex reads the
                // index back through the property rather than using its argument.
                SelectIndex(_ElementKey_Binding_Index);
            }
        }
        /// <summary>
        /// The -1 default means nothing is selected, so SelectIndex leaves ElementKey_Binding at
        /// its empty default.
        /// </summary>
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
                // The property name is passed with nameof, so it stays in step with bindings if
                // the property is renamed.
                OnPropertyChanged(nameof(ElementKey_Binding));
            }
        }
        private string _ElementKey_Binding = "";

        /// <summary>
        /// Список привязок.
        /// </summary>
        public ObservableCollection<string> ArraySelectBinding
        {
            get => _ArraySelectBinding;
            // The setter swaps the whole instance. SelectIndex reads whichever instance is current
            // at the moment an index is assigned.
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
                // This calls the same SelectIndex as the binding index, so both texts are
                // re-evaluated whenever either index changes.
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
            // The backing field's name differs from the property's, but this is the list
            // SelectIndex reads for the binding point.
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
                // The offset is kept as text, so no numeric parsing or range check happens here.
                _ElementKey_OffsetX = value;
                OnPropertyChanged(nameof(ElementKey_OffsetX));
            }
        }
        /// <summary>
        /// The offsets start as "0" rather than empty, giving a bound text field a zero shift by
        /// default.
        /// </summary>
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

                // A "" assignment has already been turned into two spaces here, so setting ""
                // stores "  ". A null value is not equal to "" and is stored as null.
                _ElementKey_Null_Text = value;
                OnPropertyChanged(nameof(ElementKey_Null_Text));
            }
        }
        /// <summary>
        /// The initial "" is not replaced, because the substitution happens only inside the setter.
        /// </summary>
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
                _ElementKey_ID = value;
                OnPropertyChanged(nameof(ElementKey_ID));
            }
        }
        /// <summary>
        /// The ID is text with default "0", and nothing here checks that it stays numeric.
        /// </summary>
        private string _ElementKey_ID = "0";
        #endregion

        /// <summary>
        /// The combo boxes of the limiting-anchor card give indexes; the binding and binding point
        /// texts follow the selected entries.
        /// </summary>
        private void SelectIndex(int index)
        {
            // Example: with ArraySelectBinding ["A", "B"] and index 1, ElementKey_Binding becomes
            // "B" and raises its notification. An index of -1 or 2 fails the range check, leaving
            // the text unchanged.
            if (ElementKey_Binding_Index >= 0 && ElementKey_Binding_Index < ArraySelectBinding.Count)
                ElementKey_Binding = ArraySelectBinding[ElementKey_Binding_Index];
            // This check is independent of the first, so a valid binding-point index is copied
            // even when the binding index is out of range. Both lists are checked on every call,
            // whichever index changed.
            if (ElementKey_AbsorptionPoint_Index >= 0 && ElementKey_AbsorptionPoint_Index < ArrayBindingPoint.Count)
                ElementKey_BindingPoint = ArrayBindingPoint[ElementKey_AbsorptionPoint_Index];
        }

        #endregion

    }

    #endregion
}
