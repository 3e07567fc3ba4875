// Stand-in for Unity (UnityEngine): WebCamTexture, the device camera; a device: plain, it plays and stops and
// every picture it gives is a blank 640 x 480 frame.
namespace UnityEngine
{
    public partial class WebCamTexture : Texture
    {
        public WebCamTexture() { width = 640; height = 480; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public Color GetPixel(int x, int y) => Color.black;
    }
}
