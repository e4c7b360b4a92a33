/*
 * Wraps the pattern's Setting object so OCR and page-processing options can be edited as typed
 * properties. Every property reads from and writes to Main directly, so the class holds no state
 * of its own and needs no call order beyond setting Main first. OCRModule and OCRGetText are
 * stored as enum names and parsed on each read, while numeric, boolean and string options are
 * copied as they are. _SettingWork is a second view over the same Setting object.
 */
using OCRModules;
using static OCRModules.JsonPattern;
using System;
using System.ComponentModel;

namespace PatternGenerator
{
    public class SettingWork : BindableBase, IBaseWork
    {
        public Setting Main;

        [Browsable(false)]
        public object _Main { get { return Main; } }

        /// <summary>
        /// The setter stores the enum member name, and the getter passes whatever name Main holds
        /// to ClassSystem.Parse.
        /// </summary>
        public OCRModuleEnum OCRModule
        {
            get { return ClassSystem.Parse<OCRModuleEnum>(Main.OCRModule); }
            set { Main.OCRModule = value.ToString(); }
        }

        public float OCRScale { get { return Main.OCRScale; } set { Main.OCRScale = value; } }

        /// <summary>
        /// The value is already a String, so ToString returns the same text. Assigning null raises
        /// NullReferenceException from value.ToString(), so clear it with an empty string.
        /// </summary>
        public String OCRLanguages
        {
            get { return Main.OCRLanguages; }
            set { Main.OCRLanguages = value.ToString(); }
        }

        /// <summary>
        /// Follows the same rule as OCRLanguages: a null assignment throws at value.ToString().
        /// </summary>
        public String OCRLanguagesForAnchors
        {
            get { return Main.OCRLanguagesForAnchors; }
            set { Main.OCRLanguagesForAnchors = value.ToString(); }
        }

        public OCRGetTextEnum OCRGetText
        {
            get { return ClassSystem.Parse<OCRGetTextEnum>(Main.OCRGetText); }
            set { Main.OCRGetText = value.ToString(); }
        }

        /// <summary>
        /// The horizontal and vertical cell scales are ints passed through unchanged, with no range
        /// enforced here.
        /// </summary>
        public int OCRHorizCellScale
        {
            get { return Main.OCRHorizCellScale; }
            set { Main.OCRHorizCellScale = value; }
        }

        public int OCRVertCellScale
        {
            get { return Main.OCRVertCellScale; }
            set { Main.OCRVertCellScale = value; }
        }

        public int HorizLineFilter
        {
            get { return Main.HorizLineFilter; }
            set { Main.HorizLineFilter = value; }
        }

        public bool AutoRotatedPage
        {
            get { return Main.AutoRotatedPage; }
            set { Main.AutoRotatedPage = value; }
        }

        public bool AutoAlignmentPage
        {
            get { return Main.AutoAlignmentPage; }
            set { Main.AutoAlignmentPage = value; }
        }

        public int AutoAlignmentPageValue
        {
            get { return Main.AutoAlignmentPageValue; }
            set { Main.AutoAlignmentPageValue = value; }
        }

        public bool ProcessPdfAnnotation
        {
            get { return Main.ProcessPdfAnnotation; }
            set { Main.ProcessPdfAnnotation = value; }
        }

        public bool ProcesssingAllPages
        {
            get { return Main.ProcesssingAllPages; }
            set { Main.ProcesssingAllPages = value; }
        }

        public bool GluingBlocks
        {
            get { return Main.GluingBlocks; }
            set { Main.GluingBlocks = value; }
        }

        public bool SplitBlocks
        {
            get { return Main.SplitBlocks; }
            set { Main.SplitBlocks = value; }
        }

        public bool IgnoreAnchorErrors
        {
            get { return Main.IgnoreAnchorErrors; }
            set { Main.IgnoreAnchorErrors = value; }
        }

        /// <summary>
        /// Kept as a string, like OCRImageCropPercent below; no parsing or check of the content
        /// happens here.
        /// </summary>
        public String RemoveBlockGreaterSize
        {
            get { return Main.RemoveBlockGreaterSize; }
            set { Main.RemoveBlockGreaterSize = value; }
        }

        public String OCRImageCropPercent
        {
            get { return Main.OCRImageCropPercent; }
            set { Main.OCRImageCropPercent = value; }
        }

        public bool FindStamp
        {
            get { return Main.FindStamp; }
            set { Main.FindStamp = value; }
        }

        public bool IgnoreWatermark
        {
            get { return Main.IgnoreWatermark; }
            set { Main.IgnoreWatermark = value; }
        }

        public bool ReturnTablesAsDictionary
        {
            get { return Main.ReturnTablesAsDictionary; }
            set { Main.ReturnTablesAsDictionary = value; }
        }

        /// <summary>
        /// This class never sets WorkData; _SettingWork.Get builds one that shares Main.
        /// </summary>
        public _SettingWork WorkData { get; set; }
        public event EventHandler UpdateData;
        public void OnUpdateData()
        {
            UpdateData?.Invoke(this, EventArgs.Empty);
        }
    }

    public class _SettingWork : BindableBase
    {
        public Setting Main;
        internal static _SettingWork Get(SettingWork item)
        {
            return new _SettingWork() { Main = item.Main };
        }
    }
}
