// Stand-in for TextMesh Pro (TMPro): a plain, headless replacement written for this project that
// draws nothing. It keeps the text and the visible character count.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        [UnityEngine.SerializeField] string _text = "";
        [UnityEngine.SerializeField] int _maxVisibleCharacters = 99999;

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int maxVisibleCharacters
        {
            get { return _maxVisibleCharacters; }
            set { _maxVisibleCharacters = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
