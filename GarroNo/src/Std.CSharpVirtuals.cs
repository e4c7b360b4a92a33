/*
 * Declares static delegate fields for each wrapper class, whose names and shapes pair with the
 * *DelegateHook methods in Std.CSharp.cs. Most classes also get static arrays for managed vtables
 * and thunks, plus per-instance fields for a pointer adjustment, saved original vtables and a
 * native-ownership flag. The abstract methods declared here are what the properties and indexers
 * in Std.CSharp.cs call on every read, so each concrete wrapper must implement them.
 */
namespace GarroNo
{
    using System;

    public unsafe abstract partial class ITrainingData
    {
        /// <summary>
        /// The delegate's int, IntPtr, IntPtr shape matches the signature of
        /// _GetCategoriesDelegateHook.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetCategoriesDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;


        /// <summary>
        /// Per-instance value, visible only to this class and derived classes in the same assembly.
        /// </summary>
        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Per-instance flag; each wrapper has its own value.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static, so one array is shared by every ITrainingData wrapper.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }

    public unsafe partial class ITrainingData
    {
        /// <summary>
        /// Backs the Categories property, which calls it on every read.
        /// </summary>
        public abstract ICategories GetCategories();

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);
    }
}

namespace GarroNo
{
    using System;

    public unsafe abstract partial class IConfusionMatrix
    {
        private static Delegates.Func_int_IntPtr_IntPtr _GetAxisLabelsDelegateInstance;

        /// <summary>
        /// The intPtr suffix lines up with the int* result parameter of _GetSizeDelegateHook.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetSizeDelegateInstance;

        /// <summary>
        /// Its shape (instance, row, column, int result pointer) matches _GetElementDelegateHook.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_int_intPtr _GetElementDelegateInstance;


        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }

    public unsafe partial class IConfusionMatrix
    {
        public abstract IStringsCollection GetAxisLabels();

        public abstract int GetSize();

        /// <summary>
        /// Backs the Element indexer, which passes row and column through unchanged.
        /// </summary>
        public abstract int GetElement(int RowNumber, int ColumnNumber);
    }
}

namespace GarroNo
{
    using System;

    public unsafe abstract partial class IValidationResult
    {
        /// <summary>
        /// All five metric delegates share one type, matching the double* result parameter of their
        /// hooks.
        /// </summary>
        private static Delegates.Func_int_IntPtr_doublePtr _GetAccuracyDelegateInstance;

        private static Delegates.Func_int_IntPtr_doublePtr _GetStandardDeviationDelegateInstance;

        private static Delegates.Func_int_IntPtr_doublePtr _GetPrecisionDelegateInstance;

        private static Delegates.Func_int_IntPtr_doublePtr _GetRecallDelegateInstance;

        private static Delegates.Func_int_IntPtr_doublePtr _GetFMeasureDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetConfusionMatrixDelegateInstance;


        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }

    public unsafe partial class IValidationResult
    {
        /// <summary>
        /// Each abstract metric getter is called by its property on every read.
        /// </summary>
        public abstract double GetAccuracy();

        public abstract double GetStandardDeviation();

        public abstract double GetPrecision();

        public abstract double GetRecall();

        public abstract double GetFMeasure();

        /// <summary>
        /// Backs the ConfusionMatrix property.
        /// </summary>
        public abstract IConfusionMatrix GetConfusionMatrix();
    }
}

namespace GarroNo
{
    using System;

    public unsafe abstract partial class IClassificationResult
    {
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetCategoryLabelDelegateInstance;

        private static Delegates.Func_int_IntPtr_doublePtr _GetProbabilityDelegateInstance;


        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }

    public unsafe partial class IClassificationResult
    {
        /// <summary>
        /// Backs the CategoryLabel property.
        /// </summary>
        public abstract string GetCategoryLabel();

        public abstract double GetProbability();
    }
}

namespace GarroNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public unsafe abstract partial class IClassificationResults : IEnumerable
    {
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// GetElement and Item share one delegate type, matching the (instance, index, result)
        /// shape both hooks take.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;


        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }

    public unsafe partial class IClassificationResults
    {
        /// <summary>
        /// Backs the Element indexer of IClassificationResults.
        /// </summary>
        public abstract IClassificationResult GetElement(int Index);

        /// <summary>
        /// Same signature as GetElement; the indexer in Std.CSharp.cs calls GetElement, not this
        /// method.
        /// </summary>
        public abstract IClassificationResult Item(int Index);

        /// <summary>
        /// Backs Count, which calls it on every read.
        /// </summary>
        public abstract int GetCount();
    }
}

namespace GarroNo
{
    using System;

    public unsafe abstract partial class IModel
    {
        /// <summary>
        /// The three-pointer shape matches _ClassifyDelegateHook's instance, object and result
        /// parameters.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _ClassifyDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetCategoryLabelsDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetLanguagesDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_ClassifierTypeEnumPtr _GetClassifierTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;


        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }

    public unsafe partial class IModel
    {
        /// <summary>
        /// Classifies one IClassificationObject and returns its results as an
        /// IClassificationResults collection.
        /// </summary>
        public abstract IClassificationResults Classify(IClassificationObject Object);

        public abstract IStringsCollection GetCategoryLabels();

        public abstract IStringsCollection GetLanguages();

        /// <summary>
        /// Backs the ClassifierType property.
        /// </summary>
        public abstract ClassifierTypeEnum GetClassifierType();

        public abstract void SaveToFile(string FilePath);
    }
}
