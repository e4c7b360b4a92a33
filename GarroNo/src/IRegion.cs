using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
	/// <summary>
	/// <para>Do not instantiate directly.</para>
	/// </summary>
	public abstract unsafe partial class IRegion : IDisposable
	{
		/// <summary>
		/// A single vtable pointer at offset 0. Size 8 assumes a 64-bit process.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 8)]
		internal struct __Internal
		{
			[FieldOffset(0)]
			internal global::System.IntPtr vfptr_IUnknown;

			/// <summary>
			/// Native default constructor, bound by its decorated C++ symbol.
			/// </summary>
			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IRegion@@QEAA@XZ")]
			internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

			/// <summary>
			/// Native copy constructor. The second pointer is the region to copy.
			/// </summary>
			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IRegion@@QEAA@AEBU0@@Z")]
			internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
		}

		/// <summary>
		/// <para>Returns a reference to the main engine interface.</para>
		/// </summary>
		public abstract global::GarroNo.IEngine GetApplication();

		/// <summary>
		/// Adds one rectangle to the region, so Count may grow by one. For example, two disjoint
		/// AddRect calls on an empty region give Count 2, if the engine keeps them separate.
		/// </summary>
		public abstract void AddRect(int Left, int Top, int Right, int Bottom);

		/// <summary>
		/// Clears the region. IsEmpty and Count can then be used to confirm the result.
		/// </summary>
		public abstract void MakeEmpty();

		/// <summary>
		/// <para>Gets the number of individual rectangles that make up the combined region.</para>
		/// </summary>
		public abstract int GetCount();

		/// <summary>
		/// <para>Returns the left coordinate of a particular rectangle of the region or the most left
		/// coordinate of all rectangles if the Index is out of bounds.</para>
		/// </summary>
		public abstract int get_Left(int Index);

		/// <summary>
		/// <para>Returns the top coordinate of a particular rectangle of the region or the most top
		/// coordinate of all rectangles if the Index is out of bounds.</para>
		/// </summary>
		public abstract int get_Top(int Index);

		/// <summary>
		/// <para>Returns the right coordinate of a particular rectangle of the region or the most right
		/// coordinate of all rectangles if the Index is out of bounds.</para>
		/// </summary>
		public abstract int get_Right(int Index);

		/// <summary>
		/// <para>Returns the bottom coordinate of a particular rectangle of the region or the most bottom
		/// coordinate of all rectangles if the Index is out of bounds.</para>
		/// </summary>
		public abstract int get_Bottom(int Index);

		/// <summary>
		/// <para>Copies one existing region onto another.</para>
		/// </summary>
		/// <param name="From">[in] A reference to the source region</param>
		public abstract void CopyFrom(GarroNo.IRegion From);

		/// <summary>
		/// <para>Saves a region to a file.</para>
		/// </summary>
		/// <param name="Path">[in] Path to file</param>
		public abstract void SaveToFile(string Path);

		/// <summary>
		/// <para>Loads a region from a file.</para>
		/// </summary>
		/// <param name="Path">[in] Path to file</param>
		public abstract void LoadFromFile(string Path);

		/// <summary>
		/// <para>Serializes the instance into a HGLOBAL.
		/// The return is an handle to a memory block with the serialized data.</para>
		/// </summary>
		/// <returns>
		/// <para>Reference to resulting 'HGLOBAL' as 'IHandle'</para>
		/// </returns>
		public abstract IHandle SaveToMemory();

		/// <summary>
		/// <para>The DLL loads a previously serialized (AKA 'saved to HGLOBAL') memory into the region
		/// implementation.</para>
		/// </summary>
		/// <param name="HGlobal">
		/// <para>[in] 'HGLOBAL' value of the serialized data</para>
		/// </param>
		public abstract void LoadFromMemory(long HGlobal);

		/// <summary>
		/// <para>Gets whether the region is classified as empty or not</para>
		/// </summary>
		public abstract bool GetIsEmpty();

		/// <summary>
		/// <para>Gets whether the other region is equal to 'this' one.</para>
		/// </summary>
		/// <param name="Region">[in] Another regions implementation</param>
		public abstract bool IsEqual(GarroNo.IRegion Region);

		/// <summary>
		/// <para>Identifies if another region is superimposed onto 'this' one or not.</para>
		/// </summary>
		/// <param name="Region">[in] Pointer to another regions implementation</param>
		public abstract bool IsRegionInRegion(GarroNo.IRegion Region);

		/// <summary>
		/// <para>Identifies if the rectangle is superimposed onto 'this' region or not.</para>
		/// </summary>
		public abstract bool IsRectInRegion(int Left, int Top, int Right, int Bottom);

		/// <summary>
		/// <para>Identifies if the point is superimposed onto this region or not</para>
		/// </summary>
		/// <param name="X">[in] Horizontal coordinate of the point we need to check</param>
		/// <param name="Y">[in] Vertical coordinate of the point we need to check</param>
		public abstract bool IsPointInRegion(int X, int Y);

		/// <summary>
		/// <para>Identifies if the region has common parts or not</para>
		/// </summary>
		/// <param name="Region">[in] Pointer to another region</param>
		public abstract bool HasIntersectionWithRegion(GarroNo.IRegion Region);

		/// <summary>
		/// <para>Identifies if a rectangle has common parts with this one or not</para>
		/// </summary>
		public abstract bool HasIntersectionWithRect(int Left, int Top, int Right, int Bottom);

		/// <summary>
		/// <para>Determines and returns the most left, most top, most right and most bottom coordinates
		/// for the region.</para>
		/// </summary>
		/// <returns>Reference to 'ICRRectangle' which specifies bounding
		/// rectangle of region</returns>
		public abstract global::GarroNo.ICRRectangle GetBoundingRectangle();

		/// <summary>
		/// <para>Adds all the pixels (individual rectangles) from another region to this one.</para>
		/// </summary>
		/// <param name="Region">[in] Pointer to source region</param>
		public abstract void AddRegion(GarroNo.IRegion Region);

		/// <summary>
		/// <para>Cuts part of the region</para>
		/// </summary>
		public abstract void CutRect(int Left, int Top, int Right, int Bottom);

		/// <summary>
		/// Maps each native region pointer to at most one live wrapper. Weak values let unused
		/// wrappers be collected, and their dead entries are replaced on the next lookup.
		/// </summary>
		internal readonly static global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr,
			global::System.WeakReference<GarroNo.IRegion>> NativeToManagedMap = new
			global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr,
			global::System.WeakReference<GarroNo.IRegion>>();

		/// <summary>
		/// The identity used by the map, by == and by GetHashCode. Only derived wrappers may set
		/// it.
		/// </summary>
		internal global::System.IntPtr __Instance { get; private protected set; }

		private protected int __PointerAdjustment;
		private protected void*[] __OriginalVTables;

		/// <summary>
		/// Makes an unregistered wrapper, so a second call for the same pointer yields a distinct
		/// object that still compares equal.
		/// </summary>
		internal static global::GarroNo.IRegion __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
		{
			return new IRegionInternal((void*) native, skipVTables, false);
		}

		internal static global::GarroNo.IRegion __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
		{
			return new IRegionInternal((void*) native, skipVTables, true);
		}

		/// <summary>
		/// A zero pointer returns null. A live registered wrapper is returned. Otherwise a new one
		/// is created and registered.
		/// </summary>
		internal static global::GarroNo.IRegion __GetOrCreateInstance(global::System.IntPtr native,
			bool calledFromHook = false)
		{
			if (native == global::System.IntPtr.Zero)
				return null;
	
			// This is IRegion's own map, so a live hit is always an IRegion and no type test is
			// needed.
			var ret = GarroNo.IRegion.NativeToManagedMap.TryGetValue(native, out var result);
			if (ret && result.TryGetTarget(out var result2))
			{
				// A reuse from a hook goes uncounted, and so does a new wrapper made from a hook.
				if (!calledFromHook)
					result2.__AddrefCallsCount++;
				return result2;
			}

			var managed = calledFromHook
				? GarroNo.IRegion.__CreateInstanceFromHook(native)
				: GarroNo.IRegion.__CreateInstanceNoHook(native);
			// The count is set before registration, so another thread never finds an uncounted
			// wrapper.
			if (!calledFromHook)
				managed.__AddrefCallsCount++;
			GarroNo.IRegion.__RegisterManagedInstance(native, managed);
			return managed;
		}

		/// <summary>
		/// Overwrites any existing entry for the pointer, including a dead one.
		/// </summary>
		internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IRegion @managed)
		{
			GarroNo.IRegion.NativeToManagedMap[native] =
				new System.WeakReference<GarroNo.IRegion>(@managed);
		}

		internal void __UnregisterManagedInstance(global::System.IntPtr native)
		{
			GarroNo.IRegion.NativeToManagedMap.TryRemove(__Instance,
				out System.WeakReference<GarroNo.IRegion> r);
		}

		/// <summary>
		/// True when this wrapper is responsible for freeing the native region on dispose.
		/// </summary>
		private protected bool __ownsNativeInstance;

		/// <summary>
		/// Volatile gives visibility across threads but does not make ++ atomic.
		/// </summary>
		protected volatile uint __AddrefCallsCount = 0;
		/// <summary>
		/// The finalizer takes the non-disposing path and must not touch other managed objects.
		/// </summary>
		~IRegion()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose, then suppress finalization so native cleanup is not attempted twice.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			System.GC.SuppressFinalize(this);
		}

		public global::GarroNo.IEngine Application { get => GetApplication(); }

		/// <summary>
		/// Counts the component rectangles, not the area.
		/// </summary>
		public int Count { get => GetCount(); }

		/// <summary>
		/// The native side supplies the result as a short, which is read back as a bool.
		/// </summary>
		public bool IsEmpty { get => GetIsEmpty(); }

		/// <summary>
		/// Computed on each access. Each read calls the native side again.
		/// </summary>
		public global::GarroNo.ICRRectangle BoundingRectangle { get => GetBoundingRectangle(); }

		#region Virtual table managed to native thunk delegates
		/// <summary>
		/// None of these hooks acts on the region. Each returns the same negative HRESULT, so
		/// native callers see failure and out pointers are left unwritten.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
		private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_int_int_int _AddRectDelegateInstance;
		private static int _AddRectDelegateHook(global::System.IntPtr __instance, int Left, int Top, int Right,
			int Bottom)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr _MakeEmptyDelegateInstance;
		private static int _MakeEmptyDelegateHook(global::System.IntPtr __instance)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
		private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
		{
			return -2147467263;
		}

		/// <summary>
		/// The Index argument is passed through unchanged. Out-of-range handling is left to the
		/// native side, as the get_Left summary describes.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_int_intPtr _GetLeftDelegateInstance;
		private static int _GetLeftDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_intPtr _GetTopDelegateInstance;
		private static int _GetTopDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_intPtr _GetRightDelegateInstance;
		private static int _GetRightDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_intPtr _GetBottomDelegateInstance;
		private static int _GetBottomDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
		private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
		{
			return -2147467263;
		}

		/// <summary>
		/// The path travels as a char pointer. No hook here reads or writes the file.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
		private static int _SaveToFileDelegateHook(global::System.IntPtr __instance,
			string Path)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
		private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance,
			string Path)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
		private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
		{
			return -2147467263;
		}

		/// <summary>
		/// The HGLOBAL handle is carried as a 64-bit long, matching a pointer-sized handle in a
		/// 64-bit process.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
		private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
		{
			return -2147467263;
		}

		/// <summary>
		/// Boolean results come back through short pointers throughout this table.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetIsEmptyDelegateInstance;
		private static int _GetIsEmptyDelegateHook(global::System.IntPtr __instance, short* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_shortPtr _IsEqualDelegateInstance;
		private static int _IsEqualDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Region,
			short* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_shortPtr _IsRegionInRegionDelegateInstance;
		private static int _IsRegionInRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Region,
			short* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_int_int_int_shortPtr _IsRectInRegionDelegateInstance;
		private static int _IsRectInRegionDelegateHook(global::System.IntPtr __instance, int Left, int Top,
			int Right, int Bottom, short* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_int_shortPtr _IsPointInRegionDelegateInstance;
		private static int _IsPointInRegionDelegateHook(global::System.IntPtr __instance, int X, int Y, short* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_shortPtr _HasIntersectionWithRegionDelegateInstance;
		private static int _HasIntersectionWithRegionDelegateHook(global::System.IntPtr __instance,
			global::System.IntPtr Region, short* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_int_int_int_shortPtr _HasIntersectionWithRectDelegateInstance;
		private static int _HasIntersectionWithRectDelegateHook(global::System.IntPtr __instance, int Left,
			int Top, int Right, int Bottom, short* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetBoundingRectangleDelegateInstance;
		private static int _GetBoundingRectangleDelegateHook(global::System.IntPtr __instance,
			global::System.IntPtr Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _AddRegionDelegateInstance;
		private static int _AddRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Region)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_int_int_int _CutRectDelegateInstance;
		private static int _CutRectDelegateHook(global::System.IntPtr __instance, int Left, int Top, int Right,
			int Bottom)
		{
			return -2147467263;
		}

		/// <summary>
		/// Static, so shared by every region wrapper. Null until vtables are set up elsewhere.
		/// </summary>
		private static void*[] __ManagedVTables;
		private static void*[] _Thunks;
		#endregion

		#region Equality and hash code members

		/// <summary>
		/// Identity is the native pointer: two wrappers over one region are equal. Null equals only
		/// null.
		/// </summary>
		public static bool operator ==(global::GarroNo.IRegion obj1, global::GarroNo.IRegion obj2)
		{
			if ((object)obj1 == null && (object)obj2 == null)
			{
				return true;
			}

			if ((object)obj1 == null || (object)obj2 == null)
			{
				return false;
			}

			return obj1.__Instance == obj2.__Instance;
		}

		public static bool operator !=(global::GarroNo.IRegion obj1, global::GarroNo.IRegion obj2)
		{
			return !(obj1 == obj2);
		}

		/// <summary>
		/// A non-null object of another type is never equal. Otherwise this matches ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			var result = obj as global::GarroNo.IRegion;
			return result != null && result == this;
		}

		/// <summary>
		/// Uses the native pointer so equal wrappers hash alike. This agrees with ==, not with
		/// IsEqual's geometric comparison.
		/// </summary>
		public override int GetHashCode()
		{
			return __Instance.GetHashCode();
		}

		#endregion
	}
}
