// Stand-in for uGUI's UIBehaviour, Graphic, MaskableGraphic, Image, RawImage, Text, Mask and Unity's Canvas: they keep what they show (nothing is drawn) and take part in pointer hit tests.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = new Color(1, 1, 1, 1);
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// Null here; uGUI's Graphic gives the white texture by default.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }

        // What the graphic shows, for Player.Dump; null when nothing worth naming.
        protected internal virtual string Describe()
        {
            return null;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = System.Math.Clamp(value, 0f, 1f); } }
        /// <summary>
        /// Null when there is no sprite, in this stub and likewise in RawImage when it has no
        /// texture. uGUI falls back to the material's main texture or the white texture.
        /// </summary>
        public override Texture mainTexture { get { return m_Sprite != null ? m_Sprite.texture : null; } }

        protected internal override string Describe()
        {
            return m_Sprite != null ? m_Sprite.name : null;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0, 0, 1, 1);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
        public override Texture mainTexture { get { return m_Texture; } }

        protected internal override string Describe()
        {
            return m_Texture != null ? m_Texture.name : null;
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        protected internal override string Describe()
        {
            return m_Text;
        }
    }

    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
