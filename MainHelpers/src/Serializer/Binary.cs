using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Xml.Serialization;

namespace Serializer;

public class Binary
{
    /// <summary>
    /// Any failure, whether bad Base64 or an unreadable payload, returns null, so null also means
    /// "not a serialized object".
    /// </summary>
    public static object? Deserialize(string input)
    {
        object? ret = null;
        try
        {
            using (var ms = new MemoryStream())
            {
                byte[] inputBytes = Convert.FromBase64String(input);
                ms.Write(inputBytes, 0, inputBytes.Length);
                ms.Position = 0;
                var bf = new BinaryFormatter();

                ret = bf.Deserialize(ms);
            }
        }
        catch (Exception ex) { }
        return ret;
    }

    /// <summary>
    /// On failure the input string itself is returned, so the caller gets either the object or the
    /// original text.
    /// </summary>
    public static object? Deserialize2(string input)
    {
        try
        {
            using (var ms = new MemoryStream())
            {
                byte[] inputBytes = Convert.FromBase64String(input);
                ms.Write(inputBytes, 0, inputBytes.Length);
                ms.Position = 0;
                var bf = new BinaryFormatter();

                return bf.Deserialize(ms);
            }
        }
        catch
        {
            return input;
        }
    }

    /// <summary>
    /// On failure the exception message is returned in place of Base64 text.
    /// </summary>
    public static string Serialize(object ObjectToSerialize)
    {
        string binaryString = "";
        try
        {
            using (var ms = new MemoryStream())
            {
                var bf = new BinaryFormatter();
                bf.Serialize(ms, ObjectToSerialize);
                binaryString = Convert.ToBase64String(ms.ToArray());
            }
        }
        catch (Exception ex)
        {
            return ex.Message;
        }

        return binaryString;
    }

    /// <summary>
    /// True only when Deserialize yields a non-null object.
    /// </summary>
    public static bool Check(string s)
    {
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
            if (var == null) return null;
            // Value must be a string; otherwise the cast throws and the raw Value is returned.
            var d = Deserialize((string)var.Value);
            // Values that do not decode are passed through unchanged.
            if (d == null) return var.Value;
            return d;
        }
        catch
        {
            return var.Value;
        }
    }
}
