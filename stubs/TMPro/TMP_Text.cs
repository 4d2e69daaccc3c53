// Stand-in for TextMesh Pro's TMP_Text: a UI component showing a text (nothing is drawn).
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] private string _text = string.Empty;

        public string text
        {
            get => _text;
            set => _text = value;
        }
    }
}
