using System.IO;
using System.IO.Compression;
using System.Text;

namespace FT.GenericBL
{
    /// <summary>
    /// Helpers shared by every module.
    /// </summary>
    public static class GenericMethods
    {
        /// <summary>
        /// GZip-compresses the UTF-8 bytes of a string.
        /// </summary>
        public static byte[] Compress(string strText)
        {
            MemoryStream objStream = new MemoryStream();
            using (GZipStream objZip = new GZipStream(objStream, CompressionMode.Compress))
            {
                byte[] byText = Encoding.UTF8.GetBytes(strText);
                objZip.Write(byText, 0, byText.Length);
            }
            return objStream.ToArray();
        }
        /// <summary>
        /// Returns the string that Compress compressed.
        /// </summary>
        public static string Decompress(byte[] byData)
        {
            using (StreamReader objReader = new StreamReader(new GZipStream(new MemoryStream(byData), CompressionMode.Decompress), Encoding.UTF8))
                return objReader.ReadToEnd();
        }
    }
}
