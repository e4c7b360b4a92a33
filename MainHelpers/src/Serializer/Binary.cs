/*
 * Turns objects into Base64 text of BinaryFormatter output and back, so values can be stored as
 * strings. Serialize writes any object with no type check. The Deserialize variants decode the
 * Base64 into a memory stream and read it through the AllowedTypes binder, which rejects any type
 * that is not on its list. They differ only in what they return on failure: null, the input
 * string, or the wrapper's Value. Check builds on the null result.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Serializer;

public class Binary
{
    /// <summary>
    /// The types the project stores this way (variable values, block results, cookies, assets,
    /// snapshots); data naming any other type is refused before it is built.
    /// </summary>
    private sealed class AllowedTypes : SerializationBinder
    {
        /// <summary>
        /// Entries are type names with every assembly qualifier removed, which is the form
        /// BindToType compares against; generic arguments keep their double brackets, e.g.
        /// List`1[[System.String]].
        /// </summary>
        private static readonly string[] Names =
        {
            "System.Collections.Hashtable", "System.Data.DataTable", "System.Version", "System.Drawing.Rectangle",
            "System.Collections.Generic.List`1[[System.Object]]", "System.Collections.Generic.List`1[[System.String]]",
            "System.Collections.Generic.Dictionary`2[[System.Object],[System.Object]]",
            "System.Collections.Generic.KeyValuePair`2[[System.Object],[System.Object]]",
            "System.Collections.Generic.ObjectEqualityComparer`1[[System.Object]]",
            "System.Collections.Generic.Dictionary`2[[System.String],[System.String]]",
            "System.Collections.Generic.KeyValuePair`2[[System.String],[System.String]]",
            "System.Collections.Generic.GenericEqualityComparer`1[[System.String]]",
            "System.Collections.Generic.List`1[[System.Net.Cookie]]", "System.Net.Cookie", "System.Net.CookieVariant",
            "MainHelpers.ClassOrchestrator+AssetItem",
        };

        // Assembly names are left out of the match (the data names mscorlib, System, ...); an allowed
        // type is then bound as before.
        public override Type? BindToType(string assemblyName, string typeName) =>
            Array.IndexOf(Names, Regex.Replace(typeName, @", [^\[\]]*", "")) >= 0
                ? null
                : throw new SerializationException($"Type {typeName} is not allowed");
    }

    public static object? Deserialize(string input)
    {
        object? ret = null;
        try
        {
            using (var ms = new MemoryStream())
            {
                // Text that is not valid Base64 throws FormatException here, and the catch below
                // turns that into a null result.
                byte[] inputBytes = Convert.FromBase64String(input);
                ms.Write(inputBytes, 0, inputBytes.Length);
                // Rewind after writing, or Deserialize would start reading at the end of the
                // stream and fail.
                ms.Position = 0;
                var bf = new BinaryFormatter { Binder = new AllowedTypes() };

                // A type not on the list makes the binder throw SerializationException, which also
                // ends in null.
                ret = bf.Deserialize(ms);
            }
        }
        catch (Exception ex) { }
        return ret;
    }

    public static object? Deserialize2(string input)
    {
        try
        {
            using (var ms = new MemoryStream())
            {
                byte[] inputBytes = Convert.FromBase64String(input);
                ms.Write(inputBytes, 0, inputBytes.Length);
                ms.Position = 0;
                var bf = new BinaryFormatter { Binder = new AllowedTypes() };

                return bf.Deserialize(ms);
            }
        }
        catch
        {
            // Any failure, including text that is not Base64, hands the original string back, so
            // plain text values pass through unchanged.
            return input;
        }
    }

    public static string Serialize(object ObjectToSerialize)
    {
        string binaryString = "";
        try
        {
            using (var ms = new MemoryStream())
            {
                // No binder is set when writing, so any serializable object is written, but types
                // not on the allow-list will fail to read back.
                var bf = new BinaryFormatter();
                bf.Serialize(ms, ObjectToSerialize);
                binaryString = Convert.ToBase64String(ms.ToArray());
            }
        }
        catch (Exception ex)
        {
            // On failure the caller receives the exception's message text instead of Base64 and no
            // exception is raised.
            return ex.Message;
        }

        return binaryString;
    }

    public static bool Check(string s)
    {
        // Returns false both for text that cannot be decoded and for data that decodes to null.
        if(Deserialize(s) == null) return false;
        return true;
    }

    /// <summary>
    /// For the Designer's DiagramDesigner.Models.Var (its Value); dynamic, as this library can't see
    /// that type.
    /// </summary>
    public static object? Deserialize(dynamic var)
    {
        try
        {
            // A null wrapper gives null before Value is touched.
            if (var == null) return null;
            // The cast binds this call statically to the string overload; a non-string Value
            // throws here and falls through to the catch, which returns it.
            var d = Deserialize((string)var.Value);
            // A Value that does not hold allowed serialized data is returned as it is.
            if (d == null) return var.Value;
            return d;
        }
        catch
        {
            return var.Value;
        }
    }
}
