// Stand-in for Unity's webcam access: the devices are those the host lists in WebCamTexture.hostDevices.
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
    }
}
