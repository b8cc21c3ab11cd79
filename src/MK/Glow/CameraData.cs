/*
 * Abstract holder of camera width, height, stereo flag, aspect and world-to-camera matrix.
 */
using UnityEngine;

namespace MK.Glow
{
    internal abstract class CameraData
    {
        internal int width = default;
        internal int height = default;
        internal bool stereoEnabled = default;
        internal float aspect = default;
        internal Matrix4x4 worldToCameraMatrix = default;
    }
}
