using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Helpers;

/// <summary>
/// The members of ClassSystem that the parts call and no copy of it held.
/// </summary>
public static partial class ClassSystem
{
    /// <summary>
    /// The client certificate for the orchestrator: the first certificate of the user's personal
    /// store ("My") that has a private key and is valid now and for client authentication; null
    /// when there is none (the request then goes without one).
    /// </summary>
    public static X509Certificate2 FindCertificate()
    {
        try
        {
            using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            var now = DateTime.Now;
            return store.Certificates.OfType<X509Certificate2>().FirstOrDefault(c =>
                c.HasPrivateKey && c.NotBefore <= now && now <= c.NotAfter &&
                c.Extensions.OfType<X509EnhancedKeyUsageExtension>().Any(e => e.EnhancedKeyUsages.OfType<System.Security.Cryptography.Oid>().Any(o => o.Value == "1.3.6.1.5.5.7.3.2")));
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Unix time in seconds of <paramref name="dateTime"/> (taken as local time).</summary>
    public static long ToUnixTime(DateTime dateTime)
    {
        return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
    }

    /// <summary>The local time of Unix time <paramref name="unixTimeStamp"/> (seconds).</summary>
    public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).LocalDateTime;
    }
}
