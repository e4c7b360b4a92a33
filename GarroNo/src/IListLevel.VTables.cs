/*
 * Holds IListLevel's static native-callback members. There is one hook per Get or Put method, each
 * with a native-style signature that ignores its arguments and returns the same constant.
 * Alongside them are a static delegate field per hook and static vtable and thunk arrays shared by
 * every IListLevel wrapper. Numeric and enum results come back through pointers, strings through
 * ref string.
 */
namespace GarroNo
{
    using System;

    public unsafe abstract partial class IListLevel
    {
        /// <summary>
        /// The unchecked cast is required because 0x80004001 exceeds int.MaxValue; the value wraps
        /// to a negative int. Nothing is written through Result, so whatever it pointed to before
        /// is left as it was.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetLevelIndexDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetNumberingStyleDelegateHook(global::System.IntPtr __instance, global::GarroNo.NumberingStyleEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutNumberingStyleDelegateHook(global::System.IntPtr __instance, global::GarroNo.NumberingStyleEnum Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetStartNumberDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutStartNumberDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// String hooks take ref string for results and string for inputs, instead of raw pointers
        /// like the numeric and enum hooks.
        /// </summary>
        private static int _GetBulletSymbolDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutBulletSymbolDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetRestartNumberingOnUpperListLevelOccurrenceDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutRestartNumberingOnUpperListLevelOccurrenceDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetTemplateTextDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutTemplateTextDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Each delegate field is typed with the Delegates signature that matches the same-named
        /// hook. Being static, one set serves every wrapper.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetLevelIndexDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_NumberingStyleEnumPtr _GetNumberingStyleDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_NumberingStyleEnum _PutNumberingStyleDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetStartNumberDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutStartNumberDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetBulletSymbolDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _PutBulletSymbolDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetRestartNumberingOnUpperListLevelOccurrenceDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutRestartNumberingOnUpperListLevelOccurrenceDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTemplateTextDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _PutTemplateTextDelegateInstance;
        /// <summary>
        /// Shared static pointer arrays, distinct from the per-instance __OriginalVTables that each
        /// IListLevel wrapper carries.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }
}
