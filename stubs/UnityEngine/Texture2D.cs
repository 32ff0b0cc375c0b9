// Stand-in for Unity's UnityEngine.Texture2D (not the engine): keeps the image file's bytes and reads its size from the PNG/JPEG header.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        byte[] m_Data = new byte[0];
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            else if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) return false;
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC3) { m_Height = (data[i + 5] << 8) | data[i + 6]; m_Width = (data[i + 7] << 8) | data[i + 8]; break; }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            else return false;
            m_Data = data;
            return true;
        }
        /// <summary>
        /// Returns the loaded file's bytes unchanged, a JPEG as JPEG and an empty array if nothing
        /// was loaded, unlike Unity, which encodes the pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Data; }
        public void Apply() { }
        Color[] m_Pixels;
        public void SetPixel(int x, int y, Color color) { if (m_Pixels == null) m_Pixels = new Color[m_Width * m_Height]; m_Pixels[y * m_Width + x] = color; }
        /// <summary>
        /// Never reads the loaded image: Color.clear until SetPixel is called, and out-of-range
        /// coordinates throw instead of wrapping or clamping as in Unity.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_Pixels == null ? Color.clear : m_Pixels[y * m_Width + x]; }
    }
}
