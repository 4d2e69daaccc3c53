/*
 * UI element holding a warrior status icon image and timer text, both bound in the inspector, with
 * no behaviour of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiWarriorStatus : MonoBehaviour
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private Image _icon = default;
        [SerializeField] private TextMeshProUGUI _timer = default;
        #endregion SERIALIZE_FIELDS
    }
}
