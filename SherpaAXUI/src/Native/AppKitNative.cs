/*
 * Queries and controls running macOS applications by sending Objective-C messages to AppKit's
 * NSWorkspace and NSRunningApplication classes through the ObjectiveCNative message-send wrappers.
 * Each public method first touches the AppKit library handle, so the framework is loaded before
 * any class is looked up by name, and then resolves its selectors again on every call. Process IDs
 * go in and come out as ints, and 0, false or an empty list reports that nothing was found.
 */
using System.Runtime.InteropServices;

namespace SherpaAXUI.Native;

internal static class AppKitNative
{
    /// <summary>
    /// Loading AppKit in the static initializer registers its Objective-C classes with the runtime;
    /// without it, objc_getClass for NSWorkspace or NSRunningApplication could find nothing. The
    /// const below is a compile-time value, so declaring it after this field is fine.
    /// </summary>
    private static readonly nint AppKitHandle = NativeLibrary.Load(AppKit);
    private const string AppKit = "/System/Library/Frameworks/AppKit.framework/AppKit";

    // Values from NSApplication activation options.
    private const ulong NSApplicationActivateAllWindows = 1 << 0;
    /// <summary>
    /// The two flags are combined in ActivateApplication: 1 | 2 gives an option mask of 3.
    /// </summary>
    private const ulong NSApplicationActivateIgnoringOtherApps = 1 << 1;

    public static int GetFrontmostApplicationProcessId()
    {
        // Reading the field forces the static initializer to run, so AppKit is loaded before
        // objc_getClass.
        _ = AppKitHandle;
        var workspaceClass = ObjectiveCNative.objc_getClass("NSWorkspace");
        var sharedWorkspace = ObjectiveCNative.sel_registerName("sharedWorkspace");
        var frontmostApplication = ObjectiveCNative.sel_registerName("frontmostApplication");
        var processIdentifier = ObjectiveCNative.sel_registerName("processIdentifier");

        var workspace = ObjectiveCNative.IntPtr_objc_msgSend(workspaceClass, sharedWorkspace);
        var application = ObjectiveCNative.IntPtr_objc_msgSend(workspace, frontmostApplication);
        // A nil frontmost application maps to 0 instead of messaging a null receiver.
        return application == IntPtr.Zero ? 0 : ObjectiveCNative.Int32_objc_msgSend(application, processIdentifier);
    }

    public static IReadOnlyList<int> GetRunningApplicationProcessIds()
    {
        _ = AppKitHandle;
        var workspaceClass = ObjectiveCNative.objc_getClass("NSWorkspace");
        var sharedWorkspace = ObjectiveCNative.sel_registerName("sharedWorkspace");
        var runningApplications = ObjectiveCNative.sel_registerName("runningApplications");
        var countSelector = ObjectiveCNative.sel_registerName("count");
        var objectAtIndex = ObjectiveCNative.sel_registerName("objectAtIndex:");
        var processIdentifierSelector = ObjectiveCNative.sel_registerName("processIdentifier");

        var workspace = ObjectiveCNative.IntPtr_objc_msgSend(workspaceClass, sharedWorkspace);
        var applications = ObjectiveCNative.IntPtr_objc_msgSend(workspace, runningApplications);
        if (applications == IntPtr.Zero)
        {
            // A nil array yields an empty list, not null, so callers can enumerate the result
            // without a check.
            return [];
        }

        var count = ObjectiveCNative.UIntPtr_objc_msgSend(applications, countSelector).ToUInt64();
        // The capacity is clamped because the native count is unsigned 64-bit while List capacity
        // is an int.
        var processIds = new List<int>((int)Math.Min(count, int.MaxValue));
        for (ulong index = 0; index < count; index++)
        {
            var application = ObjectiveCNative.IntPtr_objc_msgSend_UIntPtr(applications, objectAtIndex, (nuint)index);
            if (application == IntPtr.Zero)
            {
                continue;
            }

            var processId = ObjectiveCNative.Int32_objc_msgSend(application, processIdentifierSelector);
            // Only positive process IDs are kept, so entries without a usable process are dropped
            // and the list can be shorter than count.
            if (processId > 0)
            {
                processIds.Add(processId);
            }
        }

        return processIds;
    }

    public static int GetApplicationProcessId(string bundleIdentifier)
    {
        _ = AppKitHandle;
        // The CFString is disposed when the method returns, after the lookup has used its handle.
        using var bundleIdentifierString = CoreFoundationConverter.CreateString(bundleIdentifier);
        var runningApplicationClass = ObjectiveCNative.objc_getClass("NSRunningApplication");
        var runningApplicationsSelector = ObjectiveCNative.sel_registerName("runningApplicationsWithBundleIdentifier:");
        var applications = ObjectiveCNative.IntPtr_objc_msgSend_IntPtr(
            runningApplicationClass, runningApplicationsSelector, bundleIdentifierString.Handle);

        // No match, or an empty array, means no running instance, reported as 0.
        if (applications == IntPtr.Zero ||
            ObjectiveCNative.UIntPtr_objc_msgSend(applications, ObjectiveCNative.sel_registerName("count")) == nuint.Zero)
        {
            return 0;
        }

        // When several instances share the bundle identifier, only the first one in the array is
        // used.
        var application = ObjectiveCNative.IntPtr_objc_msgSend_UIntPtr(
            applications, ObjectiveCNative.sel_registerName("objectAtIndex:"), nuint.Zero);

        return application == IntPtr.Zero
            ? 0
            : ObjectiveCNative.Int32_objc_msgSend(application, ObjectiveCNative.sel_registerName("processIdentifier"));
    }

    public static bool ActivateApplication(int processId)
    {
        _ = AppKitHandle;
        // Non-positive IDs are rejected before any Objective-C message is sent.
        if (processId <= 0)
        {
            return false;
        }

        var runningApplicationClass = ObjectiveCNative.objc_getClass("NSRunningApplication");
        var runningApplicationWithProcessIdentifier =
            ObjectiveCNative.sel_registerName("runningApplicationWithProcessIdentifier:");
        var activateWithOptions = ObjectiveCNative.sel_registerName("activateWithOptions:");

        var application = ObjectiveCNative.IntPtr_objc_msgSend_Int32(
            runningApplicationClass, runningApplicationWithProcessIdentifier, processId);

        if (application == IntPtr.Zero)
        {
            return false;
        }

        // The options mask is 3, asking AppKit to bring forward all windows and to activate even
        // while another app is active.
        var options = (nuint)(NSApplicationActivateAllWindows | NSApplicationActivateIgnoringOtherApps);
        return ObjectiveCNative.Bool_objc_msgSend_UIntPtr(application, activateWithOptions, options);
    }

    public static bool UnhideApplication(int processId)
    {
        _ = AppKitHandle;
        if (processId <= 0)
        {
            return false;
        }

        // The lookup is shared with the helper below, which returns zero when no application has
        // this process ID.
        var application = GetRunningApplication(processId);
        if (application == IntPtr.Zero)
        {
            return false;
        }

        var selector = ObjectiveCNative.sel_registerName("unhide");
        return ObjectiveCNative.Bool_objc_msgSend(application, selector);
    }

    private static nint GetRunningApplication(int processId)
    {
        var runningApplicationClass = ObjectiveCNative.objc_getClass("NSRunningApplication");
        var runningApplicationWithProcessIdentifier =
            ObjectiveCNative.sel_registerName("runningApplicationWithProcessIdentifier:");

        // The result is a raw Objective-C object pointer, and callers must check it for zero
        // before sending messages to it.
        return ObjectiveCNative.IntPtr_objc_msgSend_Int32(
            runningApplicationClass, runningApplicationWithProcessIdentifier, processId);
    }
}
