// This file was automatically generated.
// Do not edit.
#pragma warning disable CS0108 // hides inherited member
#pragma warning disable CS0169 // The field is never used
#pragma warning disable CS0649 // Field is never assigned to
#pragma warning disable CS0737 // does not implement interface accessor
#pragma warning disable CS0915 // The modifier has no effect
#pragma warning disable CS0946 // implements inherited abstract member

using __IntPtr = System.IntPtr;
#pragma warning restore CS0108 // hides inherited member
#pragma warning restore CS0169 // The field is never used
#pragma warning restore CS0649 // Field is never assigned to
#pragma warning restore CS0737 // does not implement interface accessor
#pragma warning restore CS0915 // The modifier has no effect
#pragma warning restore CS0946 // implements inherited abstract member
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using __CallingConvention = System.Runtime.InteropServices.CallingConvention;

namespace GarroNo
{
/// <summary>
///  <p>An interface that represents a set of parameters that drive image-
///  processing operations.</p>
/// </summary>
#if __CS_8__
#nullable enable
#endif
unsafe public abstract partial class IImageProcessingParams : global::System.IDisposable
{
    private protected int __PointerAdjustment;
    private protected unsafe void*[] __OriginalVTables;
    private protected bool __ownsNativeInstance;
    #region Virtual table function delegates
    
    private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetMirrorImageDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutMirrorImageDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetInvertImageDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutInvertImageDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnumPtr _GetRotationTypeDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnum _PutRotationTypeDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
    
    private static void*[] __ManagedVTables;
    
    private static void*[] _Thunks;
    #endregion
    #region Abstract methods
    
    public abstract IEngine GetApplication();
    
    public abstract bool GetMirrorImage();
    
    public abstract void PutMirrorImage(bool Value);
    
    public abstract bool GetInvertImage();
    
    public abstract void PutInvertImage(bool Value);
    
    public abstract RotationTypeEnum GetRotationType();
    
    public abstract void PutRotationType(RotationTypeEnum Value);
    
    public abstract void CopyFrom(ImageProcessingParams From);
    
    public abstract void SaveToFile(string Path);
    
    public abstract void LoadFromFile(string Path);
    
    public abstract IHandle SaveToMemory();
    
    public abstract void LoadFromMemory(long HGlobal);
    #endregion
    #region Producer methods
    internal System.IntPtr __Instance { get; private protected set; }
    internal static IImageProcessingParams __CreateInstanceNoHook(System.IntPtr native, bool skipVTables = false)
    {
        return new IImageProcessingParamsInternal((void*) native, skipVTables, false);
    }
    internal static IImageProcessingParams __CreateInstanceFromHook(System.IntPtr native, bool skipVTables = false)
    {
        return new IImageProcessingParamsInternal((void*) native, skipVTables, true);
    }
    
    internal static readonly ConcurrentDictionary<System.IntPtr, WeakReference<IImageProcessingParams>> NativeToManagedMap = new ConcurrentDictionary<System.IntPtr, WeakReference<IImageProcessingParams>>();
    
    internal static IImageProcessingParams __GetOrCreateInstance(System.IntPtr native, bool calledFromHook = false)
    {
        if (native == System.IntPtr.Zero)
            return null;
        WeakReference<IImageProcessingParams> wr;
        if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out var managed))
        {
            if (!calledFromHook)
            managed.__AddrefCallsCount++;
            return managed;
        }
        
        if (calledFromHook)
            managed = IImageProcessingParams.__CreateInstanceFromHook(native);
        else
            managed = IImageProcessingParams.__CreateInstanceNoHook(native);
        managed.__AddrefCallsCount++;
        __RegisterManagedInstance(native, managed);
        return managed;
    }
    
    internal static void __RegisterManagedInstance(System.IntPtr native, IImageProcessingParams managed)
    {
        NativeToManagedMap[native] = new WeakReference<IImageProcessingParams>(managed);
    }
    
    internal void __UnregisterManagedInstance(System.IntPtr native)
    {
        WeakReference<IImageProcessingParams> wr;
        NativeToManagedMap.TryRemove(__Instance, out wr);
    }
    #endregion
    protected volatile uint __AddrefCallsCount = 0;
    // The actual native layout. We only use its size and alignment to allocate memory where we keep our data.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    internal partial struct __Internal
    {
        [SuppressUnmanagedCodeSecurity]
        [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl, EntryPoint="??0IImageProcessingParams@@QEAA@XZ")]
        internal static extern System.IntPtr ctor(System.IntPtr __instance);
        
        [SuppressUnmanagedCodeSecurity]
        [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl, EntryPoint="??0IImageProcessingParams@@QEAA@AEBU0@@Z")]
        internal static extern System.IntPtr cctor(System.IntPtr __instance, System.IntPtr _0);
        
        [FieldOffset(0)]
        internal System.IntPtr vfptr_IUnknown;
    }
    
    #region Destructor
    ~IImageProcessingParams()
    {
        Dispose(disposing: false);
    }
    #endregion
    #region IDispose
    public void Dispose()
    {
        Dispose(disposing: true);
        global::System.GC.SuppressFinalize(this);
    }
    #endregion
    #region Properties
    public IEngine Application
    {
        get
        {
            return GetApplication();
        }
    }
    
    public bool MirrorImage
    {
        get
        {
            return GetMirrorImage();
        }
        set
        {
            PutMirrorImage(value);
        }
    }
    
    public bool InvertImage
    {
        get
        {
            return GetInvertImage();
        }
        set
        {
            PutInvertImage(value);
        }
    }
    
    public RotationTypeEnum RotationType
    {
        get
        {
            return GetRotationType();
        }
        set
        {
            PutRotationType(value);
        }
    }
    #endregion
    #region Virtual table function hooks
    
    private static int _GetApplicationDelegateHook(System.IntPtr __instance, System.IntPtr Result)
    {
        return -2147467263;
    }
    
    private static int _GetMirrorImageDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutMirrorImageDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetInvertImageDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutInvertImageDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetRotationTypeDelegateHook(System.IntPtr __instance, GarroNo.RotationTypeEnum* Result)
    {
        return -2147467263;
    }
    
    private static int _PutRotationTypeDelegateHook(System.IntPtr __instance, GarroNo.RotationTypeEnum Value)
    {
        return -2147467263;
    }
    
    private static int _CopyFromDelegateHook(System.IntPtr __instance, System.IntPtr From)
    {
        return -2147467263;
    }
    
    private static int _SaveToFileDelegateHook(System.IntPtr __instance, string Path)
    {
        return -2147467263;
    }
    
    private static int _LoadFromFileDelegateHook(System.IntPtr __instance, string Path)
    {
        return -2147467263;
    }
    
    private static int _SaveToMemoryDelegateHook(System.IntPtr __instance, System.IntPtr Result)
    {
        return -2147467263;
    }
    
    private static int _LoadFromMemoryDelegateHook(System.IntPtr __instance, long HGlobal)
    {
        return -2147467263;
    }
    #endregion

    #region Comparison operators
    public static bool operator ==(IImageProcessingParams obj1, IImageProcessingParams obj2)
    {
        if ((object)obj1 == null && (object)obj2 == null)
        {
            return true;
        }

        if ((object)obj1 == null != ((object)obj2 == null))
        {
            return false;
        }

        return (obj1.__Instance == obj2.__Instance);
    }

    public static bool operator !=(IImageProcessingParams obj1, IImageProcessingParams obj2)
    {
        return !(obj1 == obj2);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        IImageProcessingParams comparing = obj as IImageProcessingParams;
        return comparing != null && this == comparing;
    }


    public override int GetHashCode()
    {
        return __Instance.GetHashCode();
    }

    #endregion
}
/// <summary>
///  <p>An interface that represents a set of parameters that drive document-
///  structure detection operations.</p>
/// </summary>
#if __CS_8__
#nullable enable
#endif
unsafe public abstract partial class IDocumentStructureDetectionParams : global::System.IDisposable
{
    private protected int __PointerAdjustment;
    private protected unsafe void*[] __OriginalVTables;
    private protected bool __ownsNativeInstance;
    #region Virtual table function delegates
    
    private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectRunningTitlesDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectRunningTitlesDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectFootnotesDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectFootnotesDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectCaptionsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectCaptionsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectColumnsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectColumnsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectTableOfContentsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectTableOfContentsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectOverflowingParagraphsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectOverflowingParagraphsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectListsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectListsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetDetectHeadlinesDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutDetectHeadlinesDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_shortPtr _GetClassifySeparatorsDelegateInstance;
    
    private static Delegates.Func_int_IntPtr_short _PutClassifySeparatorsDelegateInstance;
    
    private static void*[] __ManagedVTables;
    
    private static void*[] _Thunks;
    #endregion
    #region Virtual methods
    
    public abstract IEngine GetApplication();
    
    public abstract void CopyFrom(DocumentStructureDetectionParams From);
    
    public abstract void SaveToFile(string Path);
    
    public abstract void LoadFromFile(string Path);
    
    public abstract IHandle SaveToMemory();
    
    public abstract void LoadFromMemory(long HGlobal);
    
    public abstract bool GetDetectRunningTitles();
    
    public abstract void PutDetectRunningTitles(bool Value);
    
    public abstract bool GetDetectFootnotes();
    
    public abstract void PutDetectFootnotes(bool Value);
    
    public abstract bool GetDetectCaptions();
    
    public abstract void PutDetectCaptions(bool Value);
    
    public abstract bool GetDetectColumns();
    
    public abstract void PutDetectColumns(bool Value);
    
    public abstract bool GetDetectTableOfContents();
    
    public abstract void PutDetectTableOfContents(bool Value);
    
    public abstract bool GetDetectOverflowingParagraphs();
    
    public abstract void PutDetectOverflowingParagraphs(bool Value);
    
    public abstract bool GetDetectLists();
    
    public abstract void PutDetectLists(bool Value);
    
    public abstract bool GetDetectHeadlines();
    
    public abstract void PutDetectHeadlines(bool Value);
    
    public abstract bool GetClassifySeparators();
    
    public abstract void PutClassifySeparators(bool Value);
    #endregion
    #region Producer methods
    internal System.IntPtr __Instance { get; private protected set; }
    internal static IDocumentStructureDetectionParams __CreateInstanceNoHook(System.IntPtr native, bool skipVTables = false)
    {
        return new IDocumentStructureDetectionParamsInternal((void*) native, skipVTables, false);
    }
    internal static IDocumentStructureDetectionParams __CreateInstanceFromHook(System.IntPtr native, bool skipVTables = false)
    {
        return new IDocumentStructureDetectionParamsInternal((void*) native, skipVTables, true);
    }
    
    internal static readonly ConcurrentDictionary<System.IntPtr, WeakReference<IDocumentStructureDetectionParams>> NativeToManagedMap = new ConcurrentDictionary<System.IntPtr, WeakReference<IDocumentStructureDetectionParams>>();
    
    internal static IDocumentStructureDetectionParams __GetOrCreateInstance(System.IntPtr native, bool calledFromHook = false)
    {
        if (native == System.IntPtr.Zero)
            return null;
        WeakReference<IDocumentStructureDetectionParams> wr;
        if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out var managed))
        {
            if (!calledFromHook)
            managed.__AddrefCallsCount++;
            return managed;
        }
        
        if (calledFromHook)
            managed = IDocumentStructureDetectionParams.__CreateInstanceFromHook(native);
        else
            managed = IDocumentStructureDetectionParams.__CreateInstanceNoHook(native);
        managed.__AddrefCallsCount++;
        __RegisterManagedInstance(native, managed);
        return managed;
    }
    
    internal static void __RegisterManagedInstance(System.IntPtr native, IDocumentStructureDetectionParams managed)
    {
        NativeToManagedMap[native] = new WeakReference<IDocumentStructureDetectionParams>(managed);
    }
    
    internal void __UnregisterManagedInstance(System.IntPtr native)
    {
        WeakReference<IDocumentStructureDetectionParams> wr;
        NativeToManagedMap.TryRemove(__Instance, out wr);
    }
    #endregion
    protected volatile uint __AddrefCallsCount = 0;
    // The actual native layout. We only use its size and alignment to allocate memory where we keep our data.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    internal partial struct __Internal
    {
        [SuppressUnmanagedCodeSecurity]
        [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl, EntryPoint="??0IDocumentStructureDetectionParams@@QEAA@XZ")]
        internal static extern System.IntPtr ctor(System.IntPtr __instance);
        
        [SuppressUnmanagedCodeSecurity]
        [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl, EntryPoint="??0IDocumentStructureDetectionParams@@QEAA@AEBU0@@Z")]
        internal static extern System.IntPtr cctor(System.IntPtr __instance, System.IntPtr _0);
        
        [FieldOffset(0)]
        internal System.IntPtr vfptr_IUnknown;
    }
    
    #region Destructor
    ~IDocumentStructureDetectionParams()
    {
        Dispose(disposing: false);
    }
    #endregion
    #region IDispose
    public void Dispose()
    {
        Dispose(disposing: true);
        global::System.GC.SuppressFinalize(this);
    }
    #endregion
    #region Properties
    public IEngine Application
    {
        get
        {
            return GetApplication();
        }
    }
    
    public bool DetectRunningTitles
    {
        get
        {
            return GetDetectRunningTitles();
        }
        set
        {
            PutDetectRunningTitles(value);
        }
    }
    
    public bool DetectFootnotes
    {
        get
        {
            return GetDetectFootnotes();
        }
        set
        {
            PutDetectFootnotes(value);
        }
    }
    
    public bool DetectCaptions
    {
        get
        {
            return GetDetectCaptions();
        }
        set
        {
            PutDetectCaptions(value);
        }
    }
    
    public bool DetectColumns
    {
        get
        {
            return GetDetectColumns();
        }
        set
        {
            PutDetectColumns(value);
        }
    }
    
    public bool DetectTableOfContents
    {
        get
        {
            return GetDetectTableOfContents();
        }
        set
        {
            PutDetectTableOfContents(value);
        }
    }
    
    public bool DetectOverflowingParagraphs
    {
        get
        {
            return GetDetectOverflowingParagraphs();
        }
        set
        {
            PutDetectOverflowingParagraphs(value);
        }
    }
    
    public bool DetectLists
    {
        get
        {
            return GetDetectLists();
        }
        set
        {
            PutDetectLists(value);
        }
    }
    
    public bool DetectHeadlines
    {
        get
        {
            return GetDetectHeadlines();
        }
        set
        {
            PutDetectHeadlines(value);
        }
    }
    
    public bool ClassifySeparators
    {
        get
        {
            return GetClassifySeparators();
        }
        set
        {
            PutClassifySeparators(value);
        }
    }
    #endregion
    #region Virtual table function hooks
    
    private static int _GetApplicationDelegateHook(System.IntPtr __instance, System.IntPtr Result)
    {
        return -2147467263;
    }
    
    private static int _CopyFromDelegateHook(System.IntPtr __instance, System.IntPtr From)
    {
        return -2147467263;
    }
    
    private static int _SaveToFileDelegateHook(System.IntPtr __instance, string Path)
    {
        return -2147467263;
    }
    
    private static int _LoadFromFileDelegateHook(System.IntPtr __instance, string Path)
    {
        return -2147467263;
    }
    
    private static int _SaveToMemoryDelegateHook(System.IntPtr __instance, System.IntPtr Result)
    {
        return -2147467263;
    }
    
    private static int _LoadFromMemoryDelegateHook(System.IntPtr __instance, long HGlobal)
    {
        return -2147467263;
    }
    
    private static int _GetDetectRunningTitlesDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectRunningTitlesDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetDetectFootnotesDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectFootnotesDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetDetectCaptionsDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectCaptionsDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetDetectColumnsDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectColumnsDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetDetectTableOfContentsDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectTableOfContentsDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetDetectOverflowingParagraphsDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectOverflowingParagraphsDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetDetectListsDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectListsDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetDetectHeadlinesDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutDetectHeadlinesDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    
    private static int _GetClassifySeparatorsDelegateHook(System.IntPtr __instance, short* Result)
    {
        return -2147467263;
    }
    
    private static int _PutClassifySeparatorsDelegateHook(System.IntPtr __instance, short Value)
    {
        return -2147467263;
    }
    #endregion

    #region Comparison operators
    public static bool operator ==(IDocumentStructureDetectionParams obj1, IDocumentStructureDetectionParams obj2)
    {
        if ((object)obj1 == null && (object)obj2 == null)
        {
            return true;
        }

        if ((object)obj1 == null != ((object)obj2 == null))
        {
            return false;
        }

        return (obj1.__Instance == obj2.__Instance);
    }

    public static bool operator !=(IDocumentStructureDetectionParams obj1, IDocumentStructureDetectionParams obj2)
    {
        return !(obj1 == obj2);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        IDocumentStructureDetectionParams comparing = obj as IDocumentStructureDetectionParams;
        return comparing != null && this == comparing;
    }


    public override int GetHashCode()
    {
        return __Instance.GetHashCode();
    }

    #endregion
}
}
