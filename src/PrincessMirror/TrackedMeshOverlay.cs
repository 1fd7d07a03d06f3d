using UnityEngine;

namespace PrincessMirror
{
    /// <summary>
    /// Parent for the tracked meshes drawn over the camera picture; the camera scene only holds a
    /// reference to it.
    /// </summary>
    public class TrackedMeshOverlay : MonoBehaviour
    {
    }
}
