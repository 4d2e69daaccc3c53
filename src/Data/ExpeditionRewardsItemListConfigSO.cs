/*
 * Groups three reward lists for one trader type into an asset and draws a full reward set from
 * them. DrawItems runs the limited list, then the repeatable one, then the additional one. The
 * additional list sees the stacks built so far and shortens its own total by them, so this order
 * matters. GetAllAvailableItems joins the lists' schemes, with the limited list optional and
 * duplicates kept.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Trade.Data;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.VF.Raids.Data {
    [CreateAssetMenu(menuName = "Configs/Trade/Trade Items Tier Config")]
    public class ExpeditionRewardsItemListConfigSO : ScriptableObject {
        [SerializeField, InlineEditor(InlineEditorModes.SmallPreview), OnValueChanged("Editor_OnUpdateTraderType"), OnInspectorGUI("Editor_OnTraderTypeSet")]
        private TraderTypeConfigSO _traderType;

        [SerializeField]
        private ExpeditionRewardLimited _limitedAssortment;

        [SerializeField]
        private ExpeditionRewardRepeatable _repeatableAssortment;

        [SerializeField]
        private ExpeditionRewardAdditional _additionalAssortment;

        public ExpeditionRewardLimited LimitedAssortment => _limitedAssortment;
        public ExpeditionRewardRepeatable RepeatableAssortment => _repeatableAssortment;
        public ExpeditionRewardAdditional AdditionalAssortment => _additionalAssortment;
        public TraderTypeConfigSO TraderType => _traderType;

        public List<ItemSchemeSO> GetAllAvailableItems(bool p_includeLimited) {
            List<ItemSchemeSO> l_result = new List<ItemSchemeSO>();

            if (p_includeLimited)
                l_result.AddRange(_limitedAssortment.GetAllItemsSchemes());

            l_result.AddRange(_repeatableAssortment.GetAllItemsSchemes());
            l_result.AddRange(_additionalAssortment.GetAllItemsSchemes());

            return l_result;
        }

        public List<(ItemSchemeSO, int)> DrawItems(HashSet<ItemSchemeSO> p_allDrawedItems, HashSet<ItemSchemeSO> p_lockedItems) {
            List<(ItemSchemeSO, int)> l_result = new List<(ItemSchemeSO, int)>();

            // A null locked set becomes empty, so each list can call Contains without a null
            // check.
            if (p_lockedItems == null)
                p_lockedItems = new HashSet<ItemSchemeSO>();

            l_result.AddRange(_limitedAssortment.CreateItems(p_lockedItems, p_allDrawedItems));
            l_result.AddRange(_repeatableAssortment.CreateItems(p_lockedItems));
            // The additional list only counts l_result and returns a new list, so adding its
            // output to l_result afterwards does not change the collection while it is being read.
            l_result.AddRange(_additionalAssortment.CreateItems(p_lockedItems, l_result));

            return l_result;
        }

        private void Editor_OnTraderTypeSet() {
        }
        private void Editor_OnUpdateTraderType(TraderTypeConfigSO p_traderType) { }
        private void Editor_RevalidateLists() { }
    }
}
