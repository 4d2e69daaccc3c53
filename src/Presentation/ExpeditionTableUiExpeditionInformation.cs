/*
 * Base sub-panel for one expedition's details. It fills the icon, name, description, localized
 * difficulty and scaled duration from the pawn's expedition definition, then rebuilds a row of
 * reward icons that show hover tooltips. Initialize stores the localization manager, raids
 * manager, tooltip and sound collection, and must precede UpdateValues. Rewards come from one of
 * two sources. The first is the definition's three assortment lists, shown as min–max ranges. The
 * second is the raids manager's Rewards stacks, summed per item ID. Subclasses override the
 * virtual methods to add behaviour for their state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ElleLia.Core.Localization.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Raids.Presentation
{
    using KeyArray = Dictionary<ExpeditionDifficulty, string>;

    internal class ExpeditionTableUiExpeditionInformation : MonoBehaviour
    {
        #region FIELDS

        [SerializeField] protected Image _icon;
        [SerializeField] protected TextMeshProUGUI _name;
        [SerializeField] protected TextMeshProUGUI _description;

        [Space]
        [SerializeField] protected TextMeshProUGUI _difficulty;
        [SerializeField] protected TextMeshProUGUI _time;

        [SerializeField] protected Transform _rewardsGroup;
        [SerializeField] protected GameObject _rewardPrefab;

        /// <summary>
        /// Maps each difficulty to a key in the "UI" localization table. A difficulty missing here
        /// makes the dictionary lookup in TranslateDifficulty throw KeyNotFoundException.
        /// </summary>
        private KeyArray _difficultyToKey = new KeyArray(5)
        {
            {ExpeditionDifficulty.VeryLow,  "difficulty_very_low" },
            {ExpeditionDifficulty.Low,      "difficulty_low" },
            {ExpeditionDifficulty.Medium,   "difficulty_medium" },
            {ExpeditionDifficulty.High,     "difficulty_high" },
            {ExpeditionDifficulty.VeryHigh, "difficulty_very_high" },
        };

        protected ILocalizationProjectManager _localizationManager;
        protected IRaidsSceneManager _raidsManager;

        protected ExpeditionController _expeditionController;
        protected ExpeditionDefintionSO _expeditionDefinition;
        protected ExpeditionRewardsItemListConfigSO _raidItemsConfig;

        protected ExpeditionTablePawn _currentPawn;

        protected TooltipController _itemInfoTooltip;

        /// <summary>
        /// Key for the label written before the translated difficulty, giving text of the form
        /// "&lt;label&gt;: &lt;level&gt;".
        /// </summary>
        private const string DIFFICULTY_LABEL_KEY = "difficulty";

        protected ExpeditionTableUISFXCollection _sfxCollection;
        
        protected Camera _currentCamera;

        #endregion FIELDS



        #region METHODS

        internal virtual void Initialize(ILocalizationProjectManager p_localizationManager, IRaidsSceneManager p_raidsManager, TooltipController p_itemInfoTooltip, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _localizationManager = p_localizationManager;
            _itemInfoTooltip = p_itemInfoTooltip;
            _raidsManager = p_raidsManager;
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;
        }

        internal virtual void Dispose()
        {
        }

        internal virtual bool TryCloseSubPanels()
        {
            return false;
        }

        internal virtual void Open()
        {
            gameObject.SetActive(true);
        }

        internal virtual void Close()
        {
            gameObject.SetActive(false);
        }

        internal virtual void UpdateValues(ExpeditionTablePawn p_pawn, bool p_isReadingRewardsFromChest)
        {
            _expeditionDefinition = p_pawn.ExpeditionDefiniton;
            _raidItemsConfig = _expeditionDefinition.RewardAssortment;
            // The controller is kept in a protected field so subclasses can read live state from
            // it, such as the resetting panel's progress.
            _expeditionController = _raidsManager.GetExpeditionController(_expeditionDefinition);
            _currentPawn = p_pawn;

            _icon.sprite = _expeditionDefinition.Icon;
            _name.text = _expeditionDefinition.Name;
            _description.text = _expeditionDefinition.Description;

            string difficulty = _localizationManager.GetLocalizedText("UI", DIFFICULTY_LABEL_KEY);
            _difficulty.text = difficulty + ": " + TranslateDifficulty(_expeditionController.Difficulty);

            // The base duration is scaled by the global modifier and rounded to whole minutes, so
            // the minutes part never shows 60. For example, 90 minutes at 1.5 gives 135 minutes,
            // shown as "02:15".
            float time = Mathf.Round(_expeditionDefinition.Time.TotalMinutes * _raidsManager.GetExpeditionTimeModifier());
            _time.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(time / 60f), time % 60f);

            UpdateRewardsGroup(p_isReadingRewardsFromChest);
        }

        private void UpdateRewardsGroup(bool p_isReadingRewardsFromChest)
        {
            // Old reward elements are destroyed before new ones are built, so each update shows
            // only the current expedition's rewards.
            RemoveChildrenFromGroup(_rewardsGroup);

            CreateRewardsElements(p_isReadingRewardsFromChest);
        }

        private void CreateRewardsElements(bool p_isReadingRewardsFromChest)
        {
            Dictionary <UlongID, RewardItem> possibleRewards = new Dictionary<UlongID, RewardItem>();

            // Configured path: the repeatable, additional and limited lists are concatenated in
            // that order. Each entry is keyed by its position, 0 to n-1, so an item that appears
            // in two lists gets two separate elements.
            if (!p_isReadingRewardsFromChest)
            {
                List<ExpeditionRewardItem> unfilteredRewards = new List<ExpeditionRewardItem>();
                unfilteredRewards.AddRange(_raidItemsConfig.RepeatableAssortment.Items);
                unfilteredRewards.AddRange(_raidItemsConfig.AdditionalAssortment.Items);
                unfilteredRewards.AddRange(_raidItemsConfig.LimitedAssortment.Items);
                for (int i = 0; i < unfilteredRewards.Count; i++)
                {
                    ExpeditionRewardItem item = unfilteredRewards[i];
                    // The range stores the configured minimum in x and the maximum in y, which the
                    // tooltip later shows as "min-max".
                    possibleRewards.Add(new UlongID((ulong)i), new RewardItem(item.ItemScheme.Data.LocalizedName, 
                                                                              item.ItemScheme.Data.Icon, 
                                                                              new Vector2(item.MinAmount, item.MaxAmount)));
                }
            }
            else
            {
                foreach (Items.Data.ItemStack stack in _raidsManager.Rewards)
                {
                    // Stacks with zero or negative amounts are skipped entirely and get no
                    // element.
                    if (stack.Amount > 0)
                    {
                        if (!possibleRewards.ContainsKey(stack.Item.ID))
                        {
                            possibleRewards.Add(stack.Item.ID, new RewardItem(stack.Item.LocalizedName, stack.Item.Icon, new Vector2(stack.Amount, stack.Amount)));
                        }
                        else
                        {
                            // RewardItem is a class, so the indexer returns the stored object and
                            // this adds to its range in place. For example, two stacks of 3 and 4
                            // of one item give (7,7), shown as "7".
                            possibleRewards[stack.Item.ID].ItemAmountRange += new Vector2(stack.Amount, stack.Amount);
                        }
                    }
                }
            }

            foreach (KeyValuePair<UlongID, RewardItem> reward in possibleRewards)
            {
                // One prefab instance is created per dictionary entry, parented under the rewards
                // group.
                GameObject obj = Instantiate(_rewardPrefab, _rewardsGroup);
                // The prefab must have at least two children, and the second child must carry the
                // Image that shows the icon.
                obj.transform.GetChild(1).GetComponent<Image>().sprite = reward.Value.ItemIcon;

                ItemInfoTooltipRefs info = obj.GetComponent<ItemInfoTooltipRefs>();
                info.Item = reward.Value;

                // Both hover events route to ToggleTooltip with the flag the publisher passes.
                // Each lambda captures that element's own info, so the tooltip shows the reward
                // under the pointer.
                obj.GetComponent<ElleLia.VF.UI.Presentation.TooltipEventPublisher>().OnMouseOver += (flag) => { ToggleTooltip(flag, info); };
                obj.GetComponent<ElleLia.VF.UI.Presentation.TooltipEventPublisher>().OnMouseExit += (flag) => { ToggleTooltip(flag, info); };
            }
        }

        protected void RemoveChildrenFromGroup(Transform p_group)
        {
            // Destroy only takes effect at the end of the frame, so childCount does not shrink
            // during the loop and every child gets visited.
            for (int i = 0; i < p_group.childCount; i++)
            {
                Destroy(p_group.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// On true, the method fills the shared tooltip's "Name" and "Amount" texts and hides
        /// "Statistics" before showing it at the mouse; on false, it only hides the tooltip. The
        /// amount shows one number when min equals max, for example "5", and otherwise "min-max",
        /// for example "1-3".
        /// </summary>
        protected void ToggleTooltip(bool p_mode, ItemInfoTooltipRefs p_refs)
        {
            if (p_mode)
            {
                _itemInfoTooltip.TooltipReferences.Texts["Name"].text = p_refs.Item.ItemName.GetLocalizedString();

                _itemInfoTooltip.TooltipReferences.Texts["Amount"].gameObject.SetActive(true);
                string rewardsAmount = p_refs.Item.ItemAmountRange.x == p_refs.Item.ItemAmountRange.y ? p_refs.Item.ItemAmountRange.y.ToString() : string.Format("{0}-{1}", p_refs.Item.ItemAmountRange.x, p_refs.Item.ItemAmountRange.y);
                _itemInfoTooltip.TooltipReferences.Texts["Amount"].text = rewardsAmount;

                _itemInfoTooltip.TooltipReferences.Texts["Statistics"].gameObject.SetActive(false);

                _itemInfoTooltip.ShowTooltipAndSnapToMouse();
            }
            else
            {
                _itemInfoTooltip.HideTooltip();
            }
        }

        protected string TranslateDifficulty(ExpeditionDifficulty p_difficulty)
        {
            string key = _difficultyToKey[p_difficulty];
            // The translated word comes from the same "UI" table as the difficulty label.
            return _localizationManager.GetLocalizedText("UI", key);
        }
        #endregion METHODS
    }
}
