// Stand-in for Unity's Camera (UnityEngine): main camera lookup and orthographic screen-to-world mapping; Render draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// Camera.main returns the first enabled Camera on an active object tagged MainCamera;
    /// ScreenToWorldPoint never reads the orthographic flag, so perspective cameras also map
    /// orthographically, unlike Unity.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        RenderTexture m_TargetTexture;

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        public static Camera main
        {
            get
            {
                foreach (var go in Player.ActiveObjects())
                {
                    if (go.tag != "MainCamera")
                        continue;
                    foreach (var cam in go.GetComponents<Camera>())
                        if (cam.enabled)
                            return cam;
                }
                return null;
            }
        }

        // The view is orthographic around the camera's position (its rotation is not applied).
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = Screen.width, h = Screen.height;
            Vector3 p = transform.position;
            float halfH = m_OrthographicSize;
            float halfW = halfH * w / h;
            return new Vector3(p.x + (position.x / w * 2f - 1f) * halfW, p.y + (position.y / h * 2f - 1f) * halfH, p.z + position.z);
        }

        public void Render()
        {
        }
    }
}
