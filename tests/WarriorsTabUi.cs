using System.Linq;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Items.Presentation;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Presentation;
using ElleLia.VF.UI.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    /// <summary>
    /// The warriors tab's UI built in code, as the panel's prefab holds it, initialized and opened
    /// as the expedition table panel does; clicks and hovers go through the UI's own buttons.
    /// </summary>
    internal class WarriorsTabUi
    {
        private readonly RaidsScene _scene;
        public readonly IInventoryObjectManager Inventory;
        public readonly ExpeditionTableUiWarriorsList List;
        public readonly ExpeditionTableUiWarriorEquipmentSelection Picker;
        public readonly ExpeditionTableUiWarriorEquipment[] Slots;
        public readonly TMP_Text Power;
        public readonly Button Promote;
        public readonly ItemsListTooltip PromoteItems;
        public readonly TooltipController ItemInfo;

        public WarriorsTabUi(RaidsScene p_scene)
        {
            _scene = p_scene;
            Inventory = p_scene.Player.GetElement<IInventoryObjectManager>();
            RaidsSceneConfigSO config = p_scene.Raids.Config;
            var tab = Ui<ExpeditionTableUiWarriorsTab>(null);

            var information = Ui<ExpeditionTableUiWarriorInformation>(tab);
            Power = Ui<TextMeshProUGUI>(information);
            Promote = Ui<Button>(information);
            Promote.gameObject.AddComponent<TooltipEventPublisher>();
            // Slots in the order the information panel fills them: main weapon, second weapon, armour, shield.
            Slots = new[] { config.MainWeaponGroup, config.SecondWeaponGroup, config.ArmorGroup, config.ShieldGroup }.Select(group =>
            {
                var slot = Ui<ExpeditionTableUiWarriorEquipment>(information);
                Button button = Ui<Button>(slot);
                button.gameObject.AddComponent<TooltipEventPublisher>();
                return Set(slot, "_icon", Ui<Image>(slot), "_backgrounIcon", Ui<Image>(slot), "_button", button, "_categoryGroup", group);
            }).ToArray();
            Set(information, "_icon", Ui<Image>(information), "_name", Ui<TextMeshProUGUI>(information), "_powerPoints", Power,
                "_defencePoints", Ui<TextMeshProUGUI>(information), "_level", Ui<TextMeshProUGUI>(information), "_experienceValue", Ui<TextMeshProUGUI>(information),
                "_experienceSlider", Ui<Slider>(information), "_promoteButton", Promote, "_equipment", Slots, "_titleString", new LocalizedString("Raids", "promote_items"));

            // The list: a category per rank; the warrior entry prefab lies outside the tab.
            var warrior = Ui<ExpeditionTableUiWarrior>(null);
            foreach (string image in new[] { "_disabledFrame", "_emptyFrame", "_emptyFrameSelected", "_fullFrame", "_fullFrameSelected", "_icon" })
                Set(warrior, image, Ui<Image>(warrior));
            Set(warrior, "_button", Ui<Button>(warrior));
            List = Ui<ExpeditionTableUiWarriorsList>(tab);
            Set(List, "_warriorPrefab", warrior.gameObject, "_content", List.transform);
            foreach (WarriorRankSO rank in p_scene.Assets.GetAll<WarriorRankDatabaseSO>().Single().Elements)
            {
                var category = Ui<ExpeditionTableUiWarriorsCategory>(List);
                Set(category, "_rank", rank, "_content", Ui<RectTransform>(category), "_sizeFitter", Ui<ContentSizeFitter>(category));
            }

            // The picker: its window (first child) holds the entries.
            var entry = Ui<ExpeditionTableUiWarriorEquipmentSelectionItem>(null);
            entry.gameObject.AddComponent<TooltipEventPublisher>();
            Set(entry, "_icon", Ui<Image>(entry), "_button", Ui<Button>(entry));
            Picker = Ui<ExpeditionTableUiWarriorEquipmentSelection>(tab);
            Set(Picker, "_content", Ui<RectTransform>(Picker), "_itemPrefab", entry.gameObject);

            // The tooltips: the item info's statistic texts sit two levels below their rows.
            var info = Ui<RectTransform>(null);
            ItemInfo = new TooltipController(Set(new TooltipReferences(), "_transform", info, "_texts",
                new[] { "Name", "Value", "Amount", "Statistics", "Power", "Defence" }.Select(name =>
                    Set(new TooltipText(), "_name", name, "_text", Ui<TextMeshProUGUI>(Ui<RectTransform>(Ui<RectTransform>(info))))).ToArray()));
            var row = Ui<ItemsListTooltipElement>(null);
            Set(row, "_amount", Ui<TextMeshProUGUI>(row), "_icon", Ui<Image>(row), "_name", Ui<TextMeshProUGUI>(row));
            PromoteItems = Ui<ItemsListTooltip>(null);
            Set(PromoteItems, "_title", Ui<TextMeshProUGUI>(PromoteItems), "_content", Ui<RectTransform>(PromoteItems), "_elementPrefab", row);
            var itemsList = new TooltipController(Set(new TooltipReferences(), "_transform", PromoteItems.transform, "_texts", new TooltipText[0]));

            UiElement element = Element(tab.transform, UiKeysExpedition.ROOT_WARRIOR_INFORMATION, information.gameObject,
                UiKeysExpedition.ROOT_WARRIORS_LIST, List.gameObject, UiKeysExpedition.ROOT_EQUIPMENT, Picker.gameObject);
            tab.Initialize(element, p_scene.Scene, ItemInfo, itemsList, new ExpeditionTableUISFXCollection());
            tab.Open();
        }

        public Item Give(string p_scheme, int p_amount = 1)
        {
            Item item = _scene.Assets.Get<ItemSchemeSO>(p_scheme).CreateEntityInstance(_scene.Scene);
            Inventory.Add(item, p_amount);
            return item;
        }

        public int Amount(string p_scheme) => Inventory.GetItemAmount(_scene.Assets.Get<ItemSchemeSO>(p_scheme));

        /// <summary>
        /// Clicks the warrior's entry in the list (after the frame that drops replaced entries).
        /// </summary>
        public void Select(Logic.WarriorController p_warrior)
        {
            PlayerLoop.Frame();
            List.GetComponentsInChildren<ExpeditionTableUiWarrior>().Single(x => x.WarriorController == p_warrior).Button.onClick.Invoke();
        }

        /// <summary>
        /// Clicks an equipment slot; the frame drops the picker's entries of an earlier opening.
        /// </summary>
        public void Click(int p_slot)
        {
            Slots[p_slot].Button.onClick.Invoke();
            PlayerLoop.Frame();
        }

        public string[] Offered => Picker.GetComponentsInChildren<ExpeditionTableUiWarriorEquipmentSelectionItem>().Select(x => x.Name).ToArray();

        public void Pick(string p_name) =>
            Picker.GetComponentsInChildren<ExpeditionTableUiWarriorEquipmentSelectionItem>().Single(x => x.Name == p_name).Button.onClick.Invoke();

        /// <summary>
        /// A UI object with a RectTransform and the component T, under p_parent.
        /// </summary>
        private static T Ui<T>(Component p_parent) where T : Component
        {
            var gameObject = new GameObject(typeof(T).Name, typeof(RectTransform));
            if (p_parent != null) gameObject.transform.SetParent(p_parent.transform);
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }
    }
}
