// Stand-in for Unity's Space (UnityEngine): the frame Transform.Rotate works in.
namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }
}
