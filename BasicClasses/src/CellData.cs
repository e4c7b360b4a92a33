using System;

namespace BasicClasses
{
    /// <summary>
    /// Класс описывающий ячейку данных
    /// </summary>
    [Serializable()]
    public class CellData
    {
        /// <summary>
        /// Значение данных
        /// </summary>
        public string Text { get; set; } = "";
        /// <summary>
        /// Оценка результата распознавания
        /// </summary>
        public double Confidence { get; set; }
        /// <summary>
        /// Конструктор
        /// </summary>
        public CellData ()
        {
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public CellData (string text, double confidence)
        {
            // The text is stored as passed, so a null argument replaces the empty-string default
            // with null.
            this.Text = text;
            this.Confidence = confidence;
        }
        /// <summary>
        /// Возвращает строковое представление объекта
        /// </summary>
        public override string ToString ()
        {
            // Only the text is shown, so two cells with equal text but different confidence print
            // the same.
            return this.Text;
        }
    }
}
