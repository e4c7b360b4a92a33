using System.Text;

namespace Utf8Checker
{
    /// <summary>
    /// Tells how a text file is encoded: UTF-8 when its bytes are valid UTF-8 (with or without a
    /// BOM), otherwise the Cyrillic ANSI code page the older templates were saved in.
    /// </summary>
    public static class Utf8Checker
    {
        public static Encoding GetEncoding(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            try
            {
                new UTF8Encoding(false, true).GetString(bytes);
                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                return Encoding.GetEncoding(1251);
            }
        }
    }
}
