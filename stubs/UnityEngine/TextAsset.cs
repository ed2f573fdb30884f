// Stands in for the Unity engine: TextAsset, a text file loaded from Resources.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        // The file's text, decoded as UTF-8 (or as its byte order mark says).
        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
