/*
 * Wraps Ionic.Zlib to compress text into zlib bytes, optionally as Base64, and to reverse both
 * forms, reading the output as UTF-8.
 */
using Ionic.Zlib;
using System;
using System.Text;

namespace Assets.SimpleZip
{

    public static class Zip
    {
        public static byte[] Compress(string text)
        {
            return ZlibStream.CompressString(text);
		}

        public static string CompressToString(string text)
        {
            return Convert.ToBase64String(Compress(text));
        }

        public static string Decompress(byte[] bytes)
        {
            return Encoding.UTF8.GetString(ZlibStream.UncompressBuffer(bytes));
        }

        /// <summary>
        /// Expects the Base64 form from CompressToString; invalid Base64 throws FormatException.
        /// </summary>
        public static string Decompress(string data)
        {
            return Decompress(Convert.FromBase64String(data));
        }
    }

}
