/*
 * Turns a string into Base64 text of its Brotli-compressed UTF-8 bytes, and back again.
 * DecompressedData undoes the steps in reverse order, so its input must be output of
 * CompressedData. Text that isn't valid Base64 makes Convert.FromBase64String throw.
 */
using BrotliSharpLib;
using System;
using System.Text;

namespace MATS.Classes
{
    public static class TradelinksCompression
    {
        public static string CompressedData(string inputData)  //it compress your data..
        {
            byte[] inputBuffer = Encoding.UTF8.GetBytes(inputData);
            byte[] compressedBuffer = Brotli.CompressBuffer(inputBuffer, 0, inputBuffer.Length, -1, -1);

            return Convert.ToBase64String(compressedBuffer);
        }

        public static string DecompressedData(string base64String)     // if you want to decompress client data..
        {
            byte[] compressedBuffer = Convert.FromBase64String(base64String);
            byte[] outputBuffer = Brotli.DecompressBuffer(compressedBuffer, 0, compressedBuffer.Length, null);

            return Encoding.UTF8.GetString(outputBuffer);

        }
    }
}
