using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Dalsaza.Compress.String
{
    /// <summary>
    /// GZip + Base64: any text becomes an ASCII string that is safe inside JSON and PlayerPrefs.
    /// </summary>
    public static class StringCompressor
    {
        public static string CompressString(string _text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(_text ?? string.Empty);
            using MemoryStream output = new MemoryStream();
            using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
                gzip.Write(bytes, 0, bytes.Length);
            return Convert.ToBase64String(output.ToArray());
        }

        /// <summary>
        /// Null, empty or damaged input gives string.Empty, which Data reads as "keep the current values".
        /// </summary>
        public static string DecompressString(string _compressed)
        {
            if (string.IsNullOrEmpty(_compressed))
                return string.Empty;
            try
            {
                using MemoryStream input = new MemoryStream(Convert.FromBase64String(_compressed));
                using GZipStream gzip = new GZipStream(input, CompressionMode.Decompress);
                using StreamReader reader = new StreamReader(gzip, Encoding.UTF8);
                return reader.ReadToEnd();
            }
            catch (Exception e) when (e is FormatException || e is InvalidDataException || e is IOException)
            {
                return string.Empty;
            }
        }
    }
}
