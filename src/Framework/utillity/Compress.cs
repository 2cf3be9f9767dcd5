/*
 * Compression writes a byte array through a GZipStream into memory, and unCompression reads one
 * back the same way. The string pair wraps these with UTF-8 encoding and base64 so the result can
 * be kept as text. DecompressionFromString only reverses compressionFromString: text that is not
 * base64 makes Convert throw, and data that is not gzip makes the GZipStream read throw.
 */
using System.IO;
using System.IO.Compression;

namespace utillity
{
    // The game's compressed format: gzip; as text, base64 of the gzip of the UTF-8 bytes.
    public static class Compress
    {
        //-------------------------------------------------------------------
        private static byte[] compression(byte[] _buffer)
        {
            using (MemoryStream kOut = new MemoryStream())
            {
                using (GZipStream kZip = new GZipStream(kOut, CompressionLevel.Optimal))
                {
                    kZip.Write(_buffer, 0, _buffer.Length);
                }
                // ToArray runs after the inner using has disposed the GZipStream, which writes the
                // last compressed block and the gzip footer; reading kOut inside that block would
                // give cut-off data.
                return kOut.ToArray();
            }
        }

        //-------------------------------------------------------------------
        public static byte[] unCompression(byte[] _buffer)
        {
            using (GZipStream kZip = new GZipStream(new MemoryStream(_buffer), CompressionMode.Decompress))
            using (MemoryStream kOut = new MemoryStream())
            {
                kZip.CopyTo(kOut);
                return kOut.ToArray();
            }
        }

        //-------------------------------------------------------------------
        public static string compressionFromString(string _value)
        {
            return System.Convert.ToBase64String(compression(System.Text.Encoding.UTF8.GetBytes(_value)));
        }

        //-------------------------------------------------------------------
        public static string decompressionFromString(string _value)
        {
            return System.Text.Encoding.UTF8.GetString(unCompression(System.Convert.FromBase64String(_value)));
        }
    }
}
