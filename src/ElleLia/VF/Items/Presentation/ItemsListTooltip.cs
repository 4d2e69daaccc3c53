using TMPro;
using UnityEngine;

namespace ElleLia.VF.Items.Presentation
{
    /// <summary>
    /// Tooltip listing items, one element per item, under an optional title.
    /// </summary>
    public class ItemsListTooltip : MonoBehaviour
    {
        [SerializeField] private TMP_Text _title = null;
        [SerializeField] private Transform _content = null;
        [SerializeField] private ItemsListTooltipElement _elementPrefab = null;

        public void SetupTitle(bool p_enabled, string p_title)
        {
            _title.gameObject.SetActive(p_enabled);
            _title.text = p_title;
        }

        /// <summary>
        /// Adds an element from the prefab at the end of the list.
        /// </summary>
        public ItemsListTooltipElement CreateElement()
        {
            return Instantiate(_elementPrefab, _content);
        }

        /// <summary>
        /// Destroys every element; Destroy is deferred, so they leave at the end of the frame.
        /// </summary>
        public void RemoveElements()
        {
            for (int i = 0; i < _content.childCount; i++)
                Destroy(_content.GetChild(i).gameObject);
        }
    }
}
