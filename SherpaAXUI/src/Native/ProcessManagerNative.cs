/*
 * Brings an application to the front by process ID through the Process Manager. The ID is first
 * mapped to a process serial number. Activation is then tried with default options, and after a
 * failure it is tried again with the front-window-only option. Both native calls return a status
 * code where zero means success.
 */
using System.Runtime.InteropServices;

namespace SherpaAXUI.Native;

internal static partial class ProcessManagerNative
{
    private const string ApplicationServices =
        "/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices";

    private const uint SetFrontProcessDefault = 0;
    private const uint SetFrontProcessFrontWindowOnly = 1;

    public static bool SetFrontProcess(int processId)
    {
        if (processId <= 0)
        {
            return false;
        }

        var status = GetProcessForPID(processId, out var processSerialNumber);
        if (status != 0)
        {
            return false;
        }

        status = SetFrontProcessWithOptions(
            ref processSerialNumber,
            SetFrontProcessDefault);

        if (status == 0)
        {
            return true;
        }

        // A nonzero status from the default mode gets one more attempt that raises only the front
        // window; its status decides the result.
        status = SetFrontProcessWithOptions(
            ref processSerialNumber,
            SetFrontProcessFrontWindowOnly);

        return status == 0;
    }

    [LibraryImport(ApplicationServices)]
    private static partial int GetProcessForPID(
        int pid,
        out ProcessSerialNumber psn);

    [LibraryImport(ApplicationServices)]
    private static partial int SetFrontProcessWithOptions(
        ref ProcessSerialNumber psn,
        uint options);

    /// <summary>
    /// Two 32-bit fields in declared order match the native struct, since C# lays out structs
    /// sequentially by default.
    /// </summary>
    private struct ProcessSerialNumber
    {
        public uint HighLongOfPSN;
        public uint LowLongOfPSN;
    }
}
