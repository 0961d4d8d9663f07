// Stand-in for Unity's webcam access: the devices are those the host lists in WebCamTexture.hostDevices.
// A WebCamTexture plays only on a listed device (the first one when it names none), at the size asked
// (640x480 by default); its frames are blank.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        public WebCamDevice(string name, bool isFrontFacing = false) { this.name = name; this.isFrontFacing = isFrontFacing; }
        public string name { get; private set; }
        public bool isFrontFacing { get; private set; }
    }

    public sealed class WebCamTexture : Texture
    {
        /// The host's part: the cameras attached to the machine; none by default.
        public static readonly List<WebCamDevice> hostDevices = new List<WebCamDevice>();

        public static WebCamDevice[] devices { get { return hostDevices.ToArray(); } }

        public WebCamTexture() : this("", 0, 0, 0) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            var found = hostDevices.FindIndex(d => string.IsNullOrEmpty(deviceName) || d.name == deviceName);
            if (found < 0) { Debug.LogError("Couldn't find a supported mode for the webcam " + deviceName); return; }
            deviceName = hostDevices[found].name;
            m_Width = requestedWidth > 0 ? requestedWidth : 640;
            m_Height = requestedHeight > 0 ? requestedHeight : 480;
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }

        public Color32[] GetPixels32(Color32[] colors = null)
        {
            if (colors == null || colors.Length != width * height) colors = new Color32[width * height];
            return colors;
        }
    }
}
