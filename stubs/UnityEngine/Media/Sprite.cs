// Stand-in for Unity's Sprite (UnityEngine): a texture area.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // Pivot and pixelsPerUnit are dropped; Unity keeps both.
            return new Sprite { m_Texture = texture, m_Rect = rect };
        }
    }
}
