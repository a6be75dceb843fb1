// Stand-in for TextMesh Pro (namespace TMPro): a TextMeshPro component holds its text, font, size,
// colour and alignment, measures its preferred size by a plain rule (a character is half the font
// size wide, a line the font size high) and keeps one quad, four vertices, per character in
// textInfo, rebuilt when the text is set. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
    }

    public enum TextAlignmentOptions
    {
        Center
    }

    public enum TMP_VertexDataUpdateFlags
    {
        Colors32 = 16
    }

    public struct TMP_CharacterInfo
    {
        public int vertexIndex;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { colors32 = new Color32[0] } };
    }

    public class TextMeshPro : MonoBehaviour
    {
        private string m_text = "";

        public TMP_FontAsset font;
        public float fontSize = 36f;
        public Color color = Color.white;
        public TextAlignmentOptions alignment;
        public int maxVisibleCharacters = 99999;
        public readonly TMP_TextInfo textInfo = new TMP_TextInfo();

        public string text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? "";
                int count = m_text.Length;
                textInfo.characterCount = count;
                textInfo.characterInfo = new TMP_CharacterInfo[count];
                textInfo.meshInfo[0].colors32 = new Color32[count * 4];
                for (int i = 0; i < count; i++)
                {
                    textInfo.characterInfo[i].vertexIndex = i * 4;
                    for (int v = 0; v < 4; v++)
                        textInfo.meshInfo[0].colors32[i * 4 + v] = color;
                }
            }
        }

        public void SetText(string text)
        {
            this.text = text;
        }

        public float alpha
        {
            get { return color.a; }
            set { color.a = value; }
        }

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_text.Split('\n'))
                    longest = Mathf.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }

        public float preferredHeight
        {
            get { return m_text.Split('\n').Length * fontSize; }
        }

        /// <summary>Hands the edited vertex data to the mesh; nothing is drawn, so it stays in textInfo.</summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags)
        {
        }
    }
}
