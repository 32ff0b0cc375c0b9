// Stand-in for Unity's UnityEngine.UI.Image (not the engine): shows a sprite (kept, not drawn).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;
        public float alphaHitTestMinimumThreshold { get; set; }
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { return m_Sprite == null ? null : m_Sprite.texture; } }
        /// <summary>
        /// Sets only sizeDelta, unlike Unity, which also moves anchorMax onto anchorMin, so with
        /// stretched anchors the size differs.
        /// </summary>
        public virtual void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }
}
