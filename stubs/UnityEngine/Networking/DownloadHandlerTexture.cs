// Stands in for the Unity engine: DownloadHandlerTexture, turning the answer's body (a PNG or JPEG) into a texture.
namespace UnityEngine.Networking
{
    public class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D textureValue;

        // Made from the body on first use; null when the body is not an image.
        public Texture2D texture
        {
            get
            {
                if (textureValue == null && received != null)
                {
                    Texture2D t = new Texture2D();
                    if (t.LoadEncoded(received))
                    {
                        textureValue = t;
                    }
                }
                return textureValue;
            }
        }
    }
}
