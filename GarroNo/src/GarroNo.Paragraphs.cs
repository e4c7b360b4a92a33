/*
 * Wraps native paragraph objects, a collection of paragraphs, word recognition variants and lists
 * in abstract managed classes. Each native method gets three pieces: an abstract managed method, a
 * static delegate field of a matching type, and a static hook with the native shape (an int
 * status, with results written through pointer or ref arguments). Every hook here returns the same
 * fixed failure code. Each wrapper keeps its native address in __Instance, and
 * __GetOrCreateInstance looks that address up in a weak-reference map so one native object yields
 * one live wrapper, creating and registering a new one otherwise. Equality and hashing go by
 * native address, and every property forwards each read or write to its abstract method.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace GarroNo
{

    /// <summary>
    /// <para>Paragraph starts/ends with char.LineBreak (65535) or char.ParagraphBreak (65534)."</para>
    /// <para>Allows to obtain all necessary information about the paragraph the TextLine belongs to.</para>
    /// <para>Symbols marked as numbers (i.e. Numbered lists, Footnotes, etc) is not included in this collection / words count and so on.</para>
    /// </summary>
    public unsafe abstract partial class IParagraph : IDisposable
    {
        /// <summary>
        /// <para>Offset for cast to base interface or pointers adjustment to override virtual methods</para>
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// <para>Initial vtables in a native instance</para>
        /// </summary>
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// <para>Indicates that the native instance is owned by this managed instance.</para>
        /// <para>When the managed instance is created with the constructor from native instance,</para>
        /// <para>__ownsNativeInstance is false;</para>
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Return document object
        /// </summary>
        public abstract /*virtual*/ GarroNo.IEngine GetApplication();
        /// <summary>
        /// Static, so one delegate for the GetApplication slot is shared by every paragraph wrapper
        /// and stays rooted for the life of the process, not of any single wrapper; each other
        /// DelegateInstance field below does the same for its own slot.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// The hook's native shape differs from the managed method: the instance arrives as a raw
        /// pointer, the method returns an int status, and the engine object would be written
        /// through the Result pointer rather than returned.
        /// </summary>
        private static int _GetApplicationDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            // Returns this constant whatever the arguments and writes nothing through Result. The
            // literal is above int.MaxValue, so the unchecked cast is required; it turns
            // 0x80004001 (2147500033) into -2147467263, and under the HRESULT convention a
            // negative value means failure. Every hook in this document returns this same value.
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns an object with extended paragraph params.
        /// </summary>
        public abstract /*virtual*/ GarroNo.ParagraphParams GetExtendedParams();
        /// <summary>
        /// Same delegate type as GetApplication: the type name lists only argument types, so one
        /// delegate type serves every slot that takes an instance pointer plus one pointer.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetExtendedParamsDelegateInstance;
        private static int _GetExtendedParamsDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Set an object with extended paragraph params. Set to NULL if you want to remove custom extended params from paragraph.
        /// </summary>
        public abstract /*virtual*/ void PutExtendedParams(GarroNo.ParagraphParams Value);
        /// <summary>
        /// Reuses Func_int_IntPtr_IntPtr even though the second pointer is the input Value rather
        /// than an output, because direction is not part of the delegate type.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutExtendedParamsDelegateInstance;
        private static int _PutExtendedParamsDelegateHook(System.IntPtr __instance, System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns a collection of lines the paragraph consists of.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IParagraphLines GetLines();
        /// <summary>
        /// The lines collection comes back as an object pointer through Result, with the same shape
        /// as the other object getters.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetLinesDelegateInstance;
        private static int _GetLinesDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns a collection of paragraph words.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IWords GetWords();
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetWordsDelegateInstance;
        private static int _GetWordsDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// The managed getter returns the int directly, while its hook below reports it through an
        /// int pointer alongside the status.
        /// </summary>
        public abstract /*virtual*/ int GetLeft();
        /// <summary>
        /// Func_int_IntPtr_intPtr is the shared shape for every integer getter with no inputs:
        /// GetTop, GetRight, GetBottom, GetLength, GetDropCapCharsCount, GetBookmarkCount and
        /// GetUserBookmarkCount all use it.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetLeftDelegateInstance;
        /// <summary>
        /// Declared unsafe because Result is a raw int pointer; the hooks that take only IntPtr
        /// arguments need no unsafe modifier.
        /// </summary>
        private static unsafe int _GetLeftDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        public abstract /*virtual*/ int GetTop();
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetTopDelegateInstance;
        private static unsafe int _GetTopDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        public abstract /*virtual*/ int GetRight();
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetRightDelegateInstance;
        private static unsafe int _GetRightDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        public abstract /*virtual*/ int GetBottom();
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBottomDelegateInstance;
        private static unsafe int _GetBottomDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Text is returned as a managed string, with no character count or buffer passed by the
        /// caller.
        /// </summary>
        public abstract /*virtual*/ string GetText();
        private static GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetTextDelegateInstance;
        /// <summary>
        /// Unlike the integer getters, the string output travels through a ref string parameter, so
        /// the delegate marshals the string instead of the hook writing through a raw pointer.
        /// </summary>
        private static int _GetTextDelegateHook(System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns the paragraph characters count.
        /// </summary>
        public abstract /*virtual*/ int GetLength();
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetLengthDelegateInstance;
        private static unsafe int _GetLengthDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Get properties of a character with the specified position.
        /// </summary>
        public abstract /*virtual*/ void GetCharParams(int Position, GarroNo.ICharParams Result);
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetCharParamsDelegateInstance;
        /// <summary>
        /// Position comes first and the caller's ICharParams arrives as a raw pointer after it,
        /// matching the managed argument order.
        /// </summary>
        private static int _GetCharParamsDelegateHook(System.IntPtr __instance, int Position, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Set specified character params for the specified characters range.
        /// </summary>
        public abstract /*virtual*/ void SetCharParams(int Position, int Count, GarroNo.ICharParams Params, int CharFlagMask, int StyleFlagMask);
        /// <summary>
        /// Five arguments in managed order: the two ints of the range, the params object as a
        /// pointer, then both masks passed as plain ints.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_IntPtr_int_int _SetCharParamsDelegateInstance;
        private static int _SetCharParamsDelegateHook(System.IntPtr __instance, int Position, int Count, System.IntPtr Params, int CharFlagMask, int StyleFlagMask)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Get group position for char params
        /// </summary>
        public abstract /*virtual*/ int NextGroup(int Position, int CharFlagMask, int StyleFlagMask);
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_int_intPtr _NextGroupDelegateInstance;
        /// <summary>
        /// The three int inputs are passed by value and the resulting position comes back through
        /// the trailing int pointer.
        /// </summary>
        private static unsafe int _NextGroupDelegateHook(System.IntPtr __instance, int Position, int CharFlagMask, int StyleFlagMask, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Insert graphics characters sequence into a paragraph. Specify the CharParams for text attributes.
        /// </summary>
        public abstract /*virtual*/ void Insert(int Position, string String, GarroNo.ICharParams Params);
        private static GarroNo.Delegates.Func_int_IntPtr_int_charPtr_IntPtr _InsertDelegateInstance;
        /// <summary>
        /// The inserted text is passed as a managed string parameter and marshalled by the
        /// delegate; the params object follows as a raw pointer.
        /// </summary>
        private static int _InsertDelegateHook(System.IntPtr __instance, int Position, string String, System.IntPtr Params)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns char params customization which was applied to drop cap chars.
        /// </summary>
        public abstract /*virtual*/ GarroNo.ICharParams GetDropCapCharParams(int Pos);
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetDropCapCharParamsDelegateInstance;
        /// <summary>
        /// Pos is passed by value and the ICharParams result comes back through the trailing
        /// pointer.
        /// </summary>
        private static int _GetDropCapCharParamsDelegateHook(System.IntPtr __instance, int Pos, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns the number of symbols the drop cap consists of. If zero, no drop cap found and DropCapCharParams property will return NULL.
        /// </summary>
        public abstract /*virtual*/ int GetDropCapCharsCount();
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetDropCapCharsCountDelegateInstance;
        private static unsafe int _GetDropCapCharsCountDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Allows to specify the number of letters the drop cap consists of (gives ability to convert normal paragraph to drop cap or to turn drop cap into normal paragraph).
        /// </summary>
        public abstract /*virtual*/ void PutDropCapCharsCount(int Value);
        /// <summary>
        /// A setter slot: the single int goes in by value and nothing is written back, so the
        /// delegate type carries only the instance pointer and one int.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_int _PutDropCapCharsCountDelegateInstance;
        private static int _PutDropCapCharsCountDelegateHook(System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// ToPos defaults to -1. C# copies that default into each call site at compile time, and a
        /// call through an IParagraph reference uses this declaration's default even if an override
        /// declares a different one.
        /// </summary>
        public abstract /*virtual*/ void Remove(int FromPos, int ToPos = -1);
        private static GarroNo.Delegates.Func_int_IntPtr_int_int _RemoveDelegateInstance;
        /// <summary>
        /// Both ints reach the hook exactly as given, so a default -1 arrives as -1.
        /// </summary>
        private static int _RemoveDelegateHook(System.IntPtr __instance, int FromPos, int ToPos)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns paragraph text from FromPos to ToPos.
        /// </summary>
        public abstract /*virtual*/ string Range(int FromPos, int ToPos);
        /// <summary>
        /// Both bounds are required here; unlike Remove, Range gives ToPos no default.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_charPtrPtr _RangeDelegateInstance;
        /// <summary>
        /// The extracted text comes back through ref string String after the two position ints.
        /// </summary>
        private static int _RangeDelegateHook(System.IntPtr __instance, int FromPos, int ToPos, ref string String)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// The tab positions collection is read-only here: there is no put slot for it.
        /// </summary>
        public abstract /*virtual*/ GarroNo.ITabPositions GetTabPositions();
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetTabPositionsDelegateInstance;
        private static int _GetTabPositionsDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Get hyperlink to the specified char position
        /// </summary>
        public abstract /*virtual*/ GarroNo.IHyperlink get_Hyperlink(int Position);
        /// <summary>
        /// Uses the get_ prefix but is an ordinary method taking a position, not a C# property or
        /// indexer; its delegate field drops the underscore.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetHyperlinkDelegateInstance;
        private static int _GetHyperlinkDelegateHook(System.IntPtr __instance, int Position, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Set hyperlink for specified character range
        /// </summary>
        public abstract /*virtual*/ void SetHyperlink(int Position, int Count, GarroNo.IHyperlink Value);
        /// <summary>
        /// Position and Count select the range and the hyperlink object arrives as a pointer; the
        /// status code is the only output.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_IntPtr _SetHyperlinkDelegateInstance;
        private static int _SetHyperlinkDelegateHook(System.IntPtr __instance, int Position, int Count, System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Get hyperlink range corresponding to the specified character position. Use the Count to specify the hyperlink completeness.
        /// </summary>
        public abstract /*virtual*/ void GetHyperlinkRange(int Position, ref int StartPos, ref int Count);
        private static GarroNo.Delegates.Func_int_IntPtr_int_intPtr_intPtr _GetHyperlinkRangeDelegateInstance;
        /// <summary>
        /// The two ref ints become two int pointers in the hook, one per output, after the by-value
        /// Position.
        /// </summary>
        private static unsafe int _GetHyperlinkRangeDelegateHook(System.IntPtr __instance, int Position, int* StartPos, int* Count)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Bookmarks are looked up by integer Index here, while SetBookmark, DeleteBookmark and
        /// GetBookmarkRange identify a bookmark by its string.
        /// </summary>
        public abstract /*virtual*/ string get_Bookmark(int Index);
        private static GarroNo.Delegates.Func_int_IntPtr_int_charPtrPtr _GetBookmarkDelegateInstance;
        /// <summary>
        /// The bookmark text is the output, returned through ref string after the Index.
        /// </summary>
        private static int _GetBookmarkDelegateHook(System.IntPtr __instance, int Index, ref string Bookmark)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Provides the count for get_Bookmark through the BookmarkCount property below.
        /// </summary>
        public abstract /*virtual*/ int GetBookmarkCount();
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBookmarkCountDelegateInstance;
        private static unsafe int _GetBookmarkCountDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Takes a character range plus the bookmark string as input; nothing is written back apart
        /// from the status.
        /// </summary>
        public abstract /*virtual*/ void SetBookmark(int Position, int Count, string Bookmark);
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_charPtr _SetBookmarkDelegateInstance;
        private static int _SetBookmarkDelegateHook(System.IntPtr __instance, int Position, int Count, string Bookmark)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Identifies the bookmark only by its string, with no position.
        /// </summary>
        public abstract /*virtual*/ void DeleteBookmark(string Bookmark);
        private static GarroNo.Delegates.Func_int_IntPtr_charPtr _DeleteBookmarkDelegateInstance;
        private static int _DeleteBookmarkDelegateHook(System.IntPtr __instance, string Bookmark)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// The same two ref outputs as GetHyperlinkRange, but keyed by bookmark string instead of a
        /// character position.
        /// </summary>
        public abstract /*virtual*/ void GetBookmarkRange(string Bookmark, ref int StartPos, ref int Count);
        private static GarroNo.Delegates.Func_int_IntPtr_charPtr_intPtr_intPtr _GetBookmarkRangeDelegateInstance;
        /// <summary>
        /// The string input comes first, then one int pointer per ref output.
        /// </summary>
        private static unsafe int _GetBookmarkRangeDelegateHook(System.IntPtr __instance, string Bookmark, int* StartPos, int* Count)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Takes a character position and returns the variants collection as an object pointer.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IWordRecognitionVariants GetWordRecognitionVariants(int Position);
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetWordRecognitionVariantsDelegateInstance;
        private static int _GetWordRecognitionVariantsDelegateHook(System.IntPtr __instance, int Position, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// The break is inserted at Position using the CharParams passed in, both handed to the
        /// hook as a position int and a pointer.
        /// </summary>
        public abstract /*virtual*/ void InsertParagraphBreak(int Position, GarroNo.ICharParams CharParams);
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _InsertParagraphBreakDelegateInstance;
        private static int _InsertParagraphBreakDelegateHook(System.IntPtr __instance, int Position, System.IntPtr CharParams)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Inserts an IText object rather than a plain string, unlike Insert, so it has no separate
        /// ICharParams argument.
        /// </summary>
        public abstract /*virtual*/ void InsertText(int Pos, GarroNo.IText Text);
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _InsertTextDelegateInstance;
        private static int _InsertTextDelegateHook(System.IntPtr __instance, int Pos, System.IntPtr Text)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Read half of the ParagraphStyle property; PutParagraphStyle below is the write half,
        /// with the same delegate shape.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IParagraphStyle GetParagraphStyle();
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetParagraphStyleDelegateInstance;
        private static int _GetParagraphStyleDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        public abstract /*virtual*/ void PutParagraphStyle(GarroNo.IParagraphStyle Value);
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutParagraphStyleDelegateInstance;
        private static int _PutParagraphStyleDelegateHook(System.IntPtr __instance, System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Read-only: ListParams has a getter but no put slot.
        /// </summary>
        public abstract /*virtual*/ GarroNo.ListParams GetListParams();
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetListParamsDelegateInstance;
        private static int _GetListParamsDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// A get_ method taking a character position, with the column number written through the
        /// trailing int pointer in the hook.
        /// </summary>
        public abstract /*virtual*/ int get_ColumnNumber(int Position);
        private static GarroNo.Delegates.Func_int_IntPtr_int_intPtr _GetColumnNumberDelegateInstance;
        private static unsafe int _GetColumnNumberDelegateHook(System.IntPtr __instance, int Position, int* Result)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Two object arguments, the tab position and the char params, both reach the hook as raw
        /// pointers after Position.
        /// </summary>
        public abstract /*virtual*/ void InsertTab(int Position, GarroNo.ITabPosition Tabulation, GarroNo.ICharParams CharParams);
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr_IntPtr _InsertTabDelegateInstance;
        private static int _InsertTabDelegateHook(System.IntPtr __instance, int Position, System.IntPtr Tabulation, System.IntPtr CharParams)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns the bookmark by index from paragraph bookmarks. To return indexed bookmark of a concrete paragraph.
        /// </summary>
        public abstract /*virtual*/ string get_UserBookmark(int Index);
        /// <summary>
        /// A separate slot from get_Bookmark, with its own count in GetUserBookmarkCount, so the
        /// two bookmark lists are indexed independently.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_int_charPtrPtr _GetUserBookmarkDelegateInstance;
        private static int _GetUserBookmarkDelegateHook(System.IntPtr __instance, int Index, ref string Bookmark)
        {
            return unchecked((int)0x80004001);
        }


        /// <summary>
        /// Returns the number of user bookmarks defined in the paragraph.
        /// </summary>
        public abstract /*virtual*/ int GetUserBookmarkCount();
        /// <summary>
        /// The count comes back through an int pointer, the same shape as GetBookmarkCount.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetUserBookmarkCountDelegateInstance;
        private static unsafe int _GetUserBookmarkCountDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Static, so every IParagraph wrapper shares one managed vtable array, unlike the
        /// per-instance __OriginalVTables.
        /// </summary>
        private static void*[] __ManagedVTables;
        /// <summary>
        /// Also static and shared across all IParagraph wrappers.
        /// </summary>
        private static void*[] _Thunks;

        /// <summary>
        /// Address of the native object. It is the key in NativeToManagedMap and the only value
        /// that equality and GetHashCode read; only this class and derived classes in this assembly
        /// can set it.
        /// </summary>
        internal System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Counts how many times __GetOrCreateInstance handed this wrapper out: once at creation,
        /// then once per later non-hook lookup. Being volatile, each read and write goes straight
        /// to memory.
        /// </summary>
        protected volatile uint __AddrefCallsCount;


        /// <summary>
        /// Mirrors the native object's layout: 8 bytes holding a single pointer at offset 0. That
        /// is exactly one pointer in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// The first and only word of the native object.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports the exported symbol named in EntryPoint from the GarroNo library using
            /// Cdecl; it takes the instance address and returns an IntPtr. On .NET Framework,
            /// SuppressUnmanagedCodeSecurity skips the security stack walk for each call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraph@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// cctor takes a second pointer, _0, in addition to the instance, and is bound to its
            /// own exported symbol.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraph@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Maps a native address to a weak reference, so the map lets callers find an existing
        /// wrapper without keeping it alive; once the wrapper is collected, the entry stays in the
        /// map but its target is gone. ConcurrentDictionary allows lookups and writes from several
        /// threads.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<global::GarroNo.IParagraph>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<global::GarroNo.IParagraph>>();
        /// <summary>
        /// Passes false as the constructor's third argument, for callers outside a hook;
        /// skipVTables is forwarded unchanged.
        /// </summary>
        internal static global::GarroNo.IParagraph __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphInternal(native.ToPointer(), skipVTables, false);
        }
        
        /// <summary>
        /// Identical to __CreateInstanceNoHook except that the third constructor argument is true.
        /// </summary>
        internal static global::GarroNo.IParagraph __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Returns the wrapper for a native address. Example: a first non-hook call for address A
        /// creates a wrapper W with count 1 and registers it; a second non-hook call returns the
        /// same W with count 2; a call from a hook also returns W but leaves the count at 2. If W
        /// has since been collected, a new wrapper is created.
        /// </summary>
        internal static global::GarroNo.IParagraph __GetOrCreateInstance(global::System.IntPtr native
                                                                                , bool calledFromHook = false)
        {
            // A zero address maps to null and never creates a wrapper or a map entry.
            if (native == global::System.IntPtr.Zero)
                return null;
    
            // Both tests must pass: an entry whose weak reference has lost its target counts as a
            // miss and falls through to creating a wrapper.
            if (NativeToManagedMap.TryGetValue(native, out var weakref) &&
                weakref.TryGetTarget(out var gc))
            {
                // Lookups made from a hook do not raise the count; only other callers do.
                if (!calledFromHook)
                    gc.__AddrefCallsCount++;
                return gc;
            }
            IParagraph @managed;
            // Hook callers get the FromHook construction and all others the NoHook one; neither
            // path passes skipVTables, so it stays false.
            if (calledFromHook)
                @managed = __CreateInstanceFromHook(native);
            else
                @managed = __CreateInstanceNoHook(native);
            // A newly created wrapper is counted once even when the call came from a hook, so it
            // never starts at 0.
            @managed.__AddrefCallsCount++;
            // Registering after construction replaces any stale entry left for this address by a
            // collected wrapper.
            __RegisterManagedInstance(native, @managed);
            return @managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IParagraph @managed)
        {
            // Indexer assignment adds or overwrites, so registering an address twice leaves only
            // the newest wrapper reachable through the map.
            NativeToManagedMap[native] = new global::System.WeakReference<global::GarroNo.IParagraph>(@managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry keyed by this wrapper's own __Instance and discards the removed
            // value; a missing key is not an error.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Runs only if Dispose() was not called, since Dispose suppresses finalization; passes
        /// false to Dispose(bool).
        /// </summary>
        ~IParagraph()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // Dispose(bool) must run before SuppressFinalize, so a throw inside it leaves the
            // finalizer registered.
            Dispose(disposing: true);
            // Stops the finalizer from calling Dispose(false) a second time.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each property below adds no state: every read calls its abstract Get method again, so
        /// two reads may return different objects or values.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// The setter passes value, including null, straight to PutExtendedParams.
        /// </summary>
        public GarroNo.ParagraphParams ExtendedParams
        {
            get
            {
                return GetExtendedParams();
            }

            set
            {
                PutExtendedParams(value);
            }
        }

        public GarroNo.IParagraphLines Lines
        {
            get
            {
                return GetLines();
            }
        }

        public GarroNo.IWords Words
        {
            get
            {
                return GetWords();
            }
        }

        public int Left
        {
            get
            {
                return GetLeft();
            }
        }

        public int Top
        {
            get
            {
                return GetTop();
            }
        }

        public int Right
        {
            get
            {
                return GetRight();
            }
        }

        public int Bottom
        {
            get
            {
                return GetBottom();
            }
        }

        /// <summary>
        /// Each read of Text calls GetText again, so repeated reads return fresh strings.
        /// </summary>
        public string Text
        {
            get
            {
                return GetText();
            }
        }

        public int Length
        {
            get
            {
                return GetLength();
            }
        }

        /// <summary>
        /// Read and write map to two separate abstract methods; nothing checks the value here
        /// before PutDropCapCharsCount.
        /// </summary>
        public int DropCapCharsCount
        {
            get
            {
                return GetDropCapCharsCount();
            }

            set
            {
                PutDropCapCharsCount(value);
            }
        }

        public GarroNo.ITabPositions TabPositions
        {
            get
            {
                return GetTabPositions();
            }
        }

        public int BookmarkCount
        {
            get
            {
                return GetBookmarkCount();
            }
        }

        /// <summary>
        /// Assigning the property calls PutParagraphStyle with value unchanged.
        /// </summary>
        public GarroNo.IParagraphStyle ParagraphStyle
        {
            get
            {
                return GetParagraphStyle();
            }

            set
            {
                PutParagraphStyle(value);
            }
        }

        public GarroNo.ListParams ListParams
        {
            get
            {
                return GetListParams();
            }
        }

        /// <summary>
        /// Reports the user bookmark count, which is separate from BookmarkCount.
        /// </summary>
        public int UserBookmarkCount
        {
            get
            {
                return GetUserBookmarkCount();
            }
        }

        /// <summary>
        /// Compares wrappers by native address, not by reference. Two nulls are equal; exactly one
        /// null is unequal; otherwise two distinct wrapper objects for the same address compare
        /// equal.
        /// </summary>
        public static bool operator==(IParagraph obj1, IParagraph obj2)
        {
            // ReferenceEquals is used instead of == so the check does not call this operator
            // recursively.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            // True when exactly one side is null, which rules out dereferencing a null operand on
            // the last line.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Example: wrappers at addresses 0x10 and 0x10 are equal; 0x10 and 0x18 are not.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IParagraph obj1, IParagraph obj2)
        {
            // Defined as the negation of ==, so the two operators always agree.
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            // The as cast yields null for any other type, so an object of a different wrapper
            // class never equals a paragraph, even when both hold the same address.
            var ret = obj as IParagraph;
            return !ReferenceEquals(ret, null) && ret == this;
        }

        public override int GetHashCode()
        {
            // Hashes the native address, the same value operator== compares, so equal wrappers
            // produce equal hash codes.
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Collection of the engine paragraphs</para>
    /// </summary>
    public unsafe abstract partial class IParagraphs : IEnumerable, IDisposable
    {
        /// <summary>
        /// These static delegate fields are shared by every IParagraphs wrapper, one per native
        /// slot.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr_intPtr _IndexOfDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        private static int _GetEnumeratorDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Maps an index to a paragraph wrapper; the indexer below uses this method, not Item.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IParagraph GetElement(int Index);
        private static int _GetElementDelegateHook(System.IntPtr __instance, int Index, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        public abstract /*virtual*/ GarroNo.IEngine GetApplication();
        private static int _GetApplicationDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        public abstract /*virtual*/ int GetCount();
        private static unsafe int _GetCountDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// A second index lookup with its own slot and the same delegate shape as GetElement.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IParagraph Item(int Index);
        private static int _ItemDelegateHook(System.IntPtr __instance, int Index, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The paragraph goes in as a pointer and the index comes back through the int pointer.
        /// </summary>
        public abstract /*virtual*/ int IndexOf(GarroNo.IParagraph Paragraph);
        /// <summary>
        /// Not marked unsafe itself; the int pointer parameter is allowed because the whole class
        /// is declared unsafe.
        /// </summary>
        private static int _IndexOfDelegateHook(System.IntPtr __instance, System.IntPtr Paragraph, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Same single-pointer, 8-byte layout as the paragraph's __Internal.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphs@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphs@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal static global::GarroNo.IParagraphs __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphsInternal(native.ToPointer(), skipVTables, false);
        }
        
        internal static global::GarroNo.IParagraphs __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphsInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Unlike IParagraph, this class keeps no map of its own: it reads and writes the
        /// IEnumerable base map, which other IEnumerable subclasses such as IList also use.
        /// </summary>
        internal static global::GarroNo.IParagraphs __GetOrCreateInstance(global::System.IntPtr native
                                                                                , bool calledFromHook = false)
        {
                if (native == global::System.IntPtr.Zero)
                return null;
    
            // A live entry for this address may belong to a different IEnumerable subclass, so the
            // result is checked before use.
            if (global::GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out var weakref) &&
                weakref.TryGetTarget(out var gc))
            {
                // If the live target is some other subclass, the code falls through and builds a
                // new IParagraphs wrapper for the same address.
                if (gc is IParagraphs)
                {
                    if (!calledFromHook)
                        ((IParagraphs) gc).__AddrefCallsCount++;
                    return (global::GarroNo.IParagraphs) gc;
                }
            }
            
                // Typed as the base so it can be passed to IEnumerable.__RegisterManagedInstance;
                // the casts back to IParagraphs rely on both factory methods returning
                // IParagraphs.
                IEnumerable @managed;
            if (calledFromHook)
                @managed = __CreateInstanceFromHook(native);
            else
                @managed = __CreateInstanceNoHook(native);
                ((global::GarroNo.IParagraphs)@managed).__AddrefCallsCount++;
            // Registering in the shared map replaces whatever wrapper was stored for this address,
            // even a live one of another subclass.
            IEnumerable.__RegisterManagedInstance(native, @managed);
            return (global::GarroNo.IParagraphs)@managed;
        }

        /// <summary>
        /// Makes the indexer appear under the name Element, with a get_Element accessor, to
        /// languages that call indexers by name.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public GarroNo.IParagraph this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Each read calls GetCount again; the value is not cached.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// Same rule as the paragraph operator: equal when both are null or when both hold the same
        /// __Instance.
        /// </summary>
        public static bool operator==(IParagraphs obj1, IParagraphs obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IParagraphs obj1, IParagraphs obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            // The cast filters out any object that is not an IParagraphs before comparing
            // addresses.
            var ret = obj as IParagraphs;
            return !ReferenceEquals(ret, null) && ret == this;
        }

        public override int GetHashCode()
        {
            // Hashes the same native address the equality operators compare.
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Represents a word recognition variant</para>
    /// </summary>
    public abstract partial class IWordRecognitionVariant : IDisposable
    {
        /// <summary>
        /// <para>Offset for cast to base interface or pointers adjustment to override virtual methods</para>
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// <para>Initial vtables in a native instance</para>
        /// </summary>
        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// <para>Indicates that the native instance is owned by this managed instance.</para>
        /// <para>When the managed instance is created with the constructor from native instance,</para>
        /// <para>__ownsNativeInstance is false;</para>
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// <para>Stores delegate instances so that the delegate GC root is in the managed heap</para>
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// The class itself is not unsafe, so hooks taking raw pointers below each carry their own
        /// unsafe modifier; this one needs none.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTextDelegateInstance;

        /// <summary>
        /// The variant's text comes back through ref string, like the paragraph's GetText.
        /// </summary>
        private static int _GetTextDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Takes a character position and the ICharParams to fill, the same shape as the
        /// paragraph's GetCharParams slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetCharParamsDelegateInstance;

        private static int _GetCharParamsDelegateHook(IntPtr __instance, int Position, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The result type is the WordModelTypeEnum itself, written through a pointer to the enum.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_WordModelTypeEnumPtr _GetModelTypeDelegateInstance;

        /// <summary>
        /// Unsafe because it writes through a WordModelTypeEnum pointer.
        /// </summary>
        private static unsafe int _GetModelTypeDelegateHook(IntPtr __instance, WordModelTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetWordConfidenceDelegateInstance;

        private static unsafe int _GetWordConfidenceDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The only hook in this document that writes a double.
        /// </summary>
        private static Delegates.Func_int_IntPtr_doublePtr _GetMeanStrokeWidthDelegateInstance;

        private static unsafe int _GetMeanStrokeWidthDelegateHook(IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The result slot is a short pointer, while the managed GetIsWordFromDictionary returns
        /// bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsWordFromDictionaryDelegateInstance;

        private static unsafe int _GetIsWordFromDictionaryDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Static, like the other classes' vtable arrays, but marked unsafe field by field because
        /// the class is not.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        /// <summary>
        /// The managed methods return their values directly; each property below calls one of them.
        /// </summary>
        public abstract IEngine GetApplication();
        public abstract string GetText();
        public abstract void GetCharParams(int Position, ICharParams Result);
        public abstract WordModelTypeEnum GetModelType();
        public abstract int GetWordConfidence();
        public abstract double GetMeanStrokeWidth();
        /// <summary>
        /// Returns bool, while its hook writes a 16-bit short.
        /// </summary>
        public abstract bool GetIsWordFromDictionary();

        /// <summary>
        /// Native address; it keys NativeToManagedMap and is the only input to equality and
        /// hashing.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// The explicit 0 matches the default value the field would have anyway.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// One pointer at offset 0 in 8 bytes, the same layout as the other classes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint = "??0IWordRecognitionVariant@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint = "??0IWordRecognitionVariant@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance,
                global::System.IntPtr _0);
        }

        /// <summary>
        /// This class keeps its own weak-reference map, so its wrappers never collide with entries
        /// in the IEnumerable map.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr,
                global::System.WeakReference<global::GarroNo.IWordRecognitionVariant>> NativeToManagedMap =
            new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr,
                global::System.WeakReference<global::GarroNo.IWordRecognitionVariant>>();

        internal static unsafe global::GarroNo.IWordRecognitionVariant __CreateInstanceNoHook(
            global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IWordRecognitionVariantInternal(
                native.ToPointer(), skipVTables, false);
        }

        internal static unsafe global::GarroNo.IWordRecognitionVariant __CreateInstanceFromHook(
            global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IWordRecognitionVariantInternal(
                native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Same flow as IParagraph.__GetOrCreateInstance: zero gives null, a live hit is reused and
        /// counted unless called from a hook, and a miss is created, counted once and registered.
        /// </summary>
        internal static global::GarroNo.IWordRecognitionVariant __GetOrCreateInstance(global::System.IntPtr native,
            bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            // A collected target counts as a miss.
            if (NativeToManagedMap.TryGetValue(native, out var weakref) &&
                weakref.TryGetTarget(out var gc))
            {
                if (!calledFromHook)
                    gc.__AddrefCallsCount++;
                return gc;
            }

            IWordRecognitionVariant @managed;
            if (calledFromHook)
                @managed = __CreateInstanceFromHook(native);
            else
                @managed = __CreateInstanceNoHook(native);
            // Counted once at creation even on the hook path.
            @managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, @managed);
            return @managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native,
            global::GarroNo.IWordRecognitionVariant @managed)
        {
            // Overwrites any existing entry for this address.
            NativeToManagedMap[native] =
                new global::System.WeakReference<global::GarroNo.IWordRecognitionVariant>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Keys the removal on __Instance and ignores a missing entry.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        ~IWordRecognitionVariant()
        {
            // Reached only when Dispose() was not called first.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressed after Dispose(true) so the finalizer does not dispose a second time.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each property forwards every read to its abstract method, with no caching.
        /// </summary>
        public IEngine Application
        {
            get { return GetApplication(); }
        }

        public string Text
        {
            get { return GetText(); }
        }

        public GarroNo.WordModelTypeEnum ModelType
        {
            get { return GetModelType(); }
        }

        public int WordConfidence
        {
            get { return GetWordConfidence(); }
        }

        public double MeanStrokeWidth
        {
            get { return GetMeanStrokeWidth(); }
        }

        public bool IsWordFromDictionary
        {
            get { return GetIsWordFromDictionary(); }
        }

        /// <summary>
        /// Equal when both are null or both wrap the same native address; exactly one null gives
        /// false.
        /// </summary>
        public static bool operator ==(IWordRecognitionVariant obj1, IWordRecognitionVariant obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IWordRecognitionVariant obj1, IWordRecognitionVariant obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            // A wrapper of another class with the same address is unequal because this cast fails.
            var ret = obj as IWordRecognitionVariant;
            return !ReferenceEquals(ret, null) && ret == this;
        }

        public override int GetHashCode()
        {
            // Hashes the native address, which keeps the hash consistent with Equals.
            return __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IList : IEnumerable, IDisposable
    {
        /// <summary>
        /// Shares the IEnumerable base map and its wrapper bookkeeping, like IParagraphs; the
        /// elements are list levels rather than paragraphs.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _AddNewDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        private static int _GetEnumeratorDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The indexer below reads through this method.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IListLevel GetElement(int Index);
        private static int _GetElementDelegateHook(System.IntPtr __instance, int Index, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        public abstract /*virtual*/ GarroNo.IEngine GetApplication();
        private static int _GetApplicationDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        public abstract /*virtual*/ int GetCount();
        private static unsafe int _GetCountDelegateHook(System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// A separate slot with the same shape as GetElement.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IListLevel Item(int Index);
        private static int _ItemDelegateHook(System.IntPtr __instance, int Index, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Takes only the instance pointer, so its delegate type has no other arguments.
        /// </summary>
        public abstract /*virtual*/ void DeleteAll();
        private static int _DeleteAllDelegateHook(System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Returns the new level through the Result pointer.
        /// </summary>
        public abstract /*virtual*/ GarroNo.IListLevel AddNew();
        private static int _AddNewDelegateHook(System.IntPtr __instance, System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IList@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IList@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal static global::GarroNo.IList __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IListInternal(native.ToPointer(), skipVTables, false);
        }
        
        internal static global::GarroNo.IList __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IListInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Looks up the shared IEnumerable map; a live entry of another subclass for this address
        /// is passed over and replaced by a new IList wrapper.
        /// </summary>
        internal static global::GarroNo.IList __GetOrCreateInstance(global::System.IntPtr native
                                                                                , bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
    
            if (global::GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out var weakref) &&
                weakref.TryGetTarget(out var gc))
            {
                // Only an IList target is reused and counted.
                if (gc is IList)
                {
                    if (!calledFromHook)
                        ((IList) gc).__AddrefCallsCount++;
                    return (global::GarroNo.IList) gc;
                }
            }
            
                // Typed as IEnumerable to fit the shared registration call and cast back to IList
                // on return.
                IEnumerable @managed;
            if (calledFromHook)
                @managed = __CreateInstanceFromHook(native);
            else
                @managed = __CreateInstanceNoHook(native);
                ((global::GarroNo.IList)@managed).__AddrefCallsCount++;
            // Registration in the shared map overwrites the previous wrapper for this address,
            // whatever its subclass.
            IEnumerable.__RegisterManagedInstance(native, @managed);
            return (global::GarroNo.IList)@managed;
        }

        /// <summary>
        /// Exposed as Element to languages that name indexers; each access calls GetElement.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public GarroNo.IListLevel this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// Compares native addresses; both null gives true, exactly one null gives false.
        /// </summary>
        public static bool operator==(IList obj1, IList obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IList obj1, IList obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            // A non-IList object gives null here and therefore false.
            var ret = obj as IList;
            return !ReferenceEquals(ret, null) && ret == this;
        }

        public override int GetHashCode()
        {
            // Same address as operator==, so equal lists share a hash code.
            return __Instance.GetHashCode();
        }
    }
}
