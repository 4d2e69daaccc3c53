using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Presentation;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Raids.Presentation;
using ElleLia.VF.UI.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using static ElleLia.VF.Raids.Example.Inspector;

namespace ElleLia.VF.Raids.Example
{
    /// <summary>
    /// The raids scene's UI, built in code as the scene holds it: a main camera, the HUD with the
    /// interaction prompt, and the expedition table panel with its elements [1] tabs, [2] the
    /// expeditions tab with its "Expedition" and "Settlement" references, [3] the warriors tab with
    /// its information, list and equipment picker, and the panel's two tooltips, under the input
    /// and UI scene managers. Serialized references of the expeditions tab left empty get new
    /// child objects, as the prefab wires them; sub-panels start hidden. Clicks, hovers and escape
    /// go through the UI's own buttons and entry points, as the player's input would.
    /// </summary>
    public class ExpeditionTablePanel
    {
        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private readonly RaidsScene _scene;
        private readonly UiSceneManager _ui;

        public InputSceneManager Input { get; }
        public TMP_Text[] Prompt { get; }
        internal ExpeditionTableUiTab[] Tabs { get; }
        internal ExpeditionTableUiExpedition Expedition { get; }
        internal ExpeditionTableUiSettlement Settlement { get; }
        internal ExpeditionTableUiWarriorsList List { get; }
        internal ExpeditionTableUiWarriorEquipmentSelection Picker { get; }
        internal ExpeditionTableUiWarriorEquipment[] Slots { get; }
        public TMP_Text Power { get; }
        public Button Promote { get; }
        public ItemsListTooltip PromoteItems { get; }

        internal ExpeditionTableUIController Panel => _ui.GetPanel<ExpeditionTableUIController>();
        public HUDPanelController Hud => _ui.GetPanel<HUDPanelController>();

        public ExpeditionTablePanel(RaidsScene p_scene)
        {
            _scene = p_scene;
            new GameObject("Main Camera", typeof(Camera));
            var root = new GameObject("Expedition Table Panel", typeof(PanelReferences));

            // The warriors tab: its information, the list and the equipment picker.
            RaidsSceneConfigSO config = p_scene.Raids.Config;
            var warriorsTab = Ui<ExpeditionTableUiWarriorsTab>(root.transform);
            var information = Ui<ExpeditionTableUiWarriorInformation>(warriorsTab);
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
            {
                Set(warrior, image, Ui<Image>(warrior));
            }
            Set(warrior, "_button", Ui<Button>(warrior));
            _prefabs["_warriorPrefab"] = warrior.gameObject;
            List = Ui<ExpeditionTableUiWarriorsList>(warriorsTab);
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
            Picker = Ui<ExpeditionTableUiWarriorEquipmentSelection>(warriorsTab);
            Set(Picker, "_content", Ui<RectTransform>(Picker), "_itemPrefab", entry.gameObject);

            // The tooltips: the item info's statistic texts sit two levels below their rows.
            var info = Ui<RectTransform>(null);
            info.name = "Hovered_Item_Info (Tooltip)";
            var infoReferences = Set(new TooltipReferences(), "_transform", info, "_texts",
                new[] { "Name", "Value", "Amount", "Statistics", "Power", "Defence" }.Select(name =>
                    Set(new TooltipText(), "_name", name, "_text", Ui<TextMeshProUGUI>(Ui<RectTransform>(Ui<RectTransform>(info))))).ToArray());
            var row = Ui<ItemsListTooltipElement>(null);
            Set(row, "_amount", Ui<TextMeshProUGUI>(row), "_icon", Ui<Image>(row), "_name", Ui<TextMeshProUGUI>(row));
            PromoteItems = Ui<ItemsListTooltip>(null);
            PromoteItems.name = "Items_List (Tooltip)";
            Set(PromoteItems, "_title", Ui<TextMeshProUGUI>(PromoteItems), "_content", Ui<RectTransform>(PromoteItems), "_elementPrefab", row);

            // The expeditions tab: the pawns' views and the settlement summary.
            var reward = new GameObject("Reward", typeof(ItemInfoTooltipRefs), typeof(TooltipEventPublisher));
            Child("Frame", reward.transform);
            Child("Icon", reward.transform).AddComponent<Image>();
            _prefabs["_rewardPrefab"] = reward;
            var expeditionsTab = Child("Expeditions Tab", root.transform).AddComponent<ExpeditionTableUiExpeditionsTab>();
            Expedition = Fill(Child("Expedition", expeditionsTab.transform).AddComponent<ExpeditionTableUiExpedition>());
            Settlement = Child("Settlement", expeditionsTab.transform).AddComponent<ExpeditionTableUiSettlement>();
            var summaryRow = Fill(new GameObject("Row").AddComponent<ExpeditionTableUiSettlementExpedition>());
            Fill(Set(Settlement, "_expeditions", Set(Element(Child("List", Settlement.transform).transform), "_runtimeElementTemplate", summaryRow.gameObject)));

            GameObject tabs = Child("Tabs", root.transform);
            Tabs = new ExpeditionTableUiTabContent[] { expeditionsTab, warriorsTab }
                .Select(content => Fill(Set(Child("Tab", tabs.transform).AddComponent<ExpeditionTableUiTab>(), "_content", content))).ToArray();
            Set(root.GetComponent<PanelReferences>(), "_panelElements", new[]
            {
                new UiElement(), Element(tabs.transform),
                Element(expeditionsTab.transform, "Expedition", Expedition.gameObject, "Settlement", Settlement.gameObject),
                Element(warriorsTab.transform, UiKeysExpedition.ROOT_WARRIOR_INFORMATION, information.gameObject,
                    UiKeysExpedition.ROOT_WARRIORS_LIST, List.gameObject, UiKeysExpedition.ROOT_EQUIPMENT, Picker.gameObject)
            });

            // The HUD holds the interaction prompt.
            string[] promptTexts = { "Object Name", "Input Text", "Action Text" };
            GameObject prompt = Child("Interaction Prompt", new GameObject("HUD", typeof(PanelReferences)).transform);
            Prompt = promptTexts.Select(name => Child(name, prompt.transform).AddComponent<TextMeshProUGUI>()).ToArray();
            Set(prompt.transform.parent.GetComponent<PanelReferences>(), "_panelElements",
                new[] { Element(prompt.transform, promptTexts.Zip(Prompt, (name, text) => new object[] { name, text.gameObject }).SelectMany(x => x).ToArray()) });

            Input = new InputSceneManager(p_scene.Scene);
            _ui = new UiSceneManager(p_scene.Scene, new[]
            {
                Set(new UiPanelData(), "_scheme", p_scene.Assets.Get<PanelControllerSchemeSO>("HUD_Controller_Scheme"), "_panelReferences", prompt.transform.parent.GetComponent<PanelReferences>(), "_tooltips", new TooltipReferences[0], "_showOnStart", true),
                Set(new UiPanelData(), "_scheme", p_scene.Assets.Get<PanelControllerSchemeSO>("ExpeditionTable_Controller_Scheme"), "_panelReferences", root.GetComponent<PanelReferences>(),
                    "_tooltips", new[] { infoReferences, Set(new TooltipReferences(), "_transform", PromoteItems.transform, "_texts", new TooltipText[0]) })
            });
        }

        internal ExpeditionTableUiExpeditionInformationWaiting Waiting => View<ExpeditionTableUiExpeditionInformationWaiting>();
        internal ExpeditionTableUiExpeditionWarriorSelection Selection => Get<ExpeditionTableUiExpeditionWarriorSelection>(Waiting, "_warriorSelection");

        internal T View<T>() where T : Component
        {
            return Expedition.GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// The player interacts with the Military_Building's expedition table.
        /// </summary>
        public bool Open()
        {
            return _scene.Get<InteractionPlayerManager>().StartInteraction(_scene.MilitaryBuilding.Manager, new RaycastHit());
        }

        /// <summary>
        /// Clicks the table pawn with the name: an expedition's asset name, or "Settlement".
        /// </summary>
        public void Click(string p_pawn)
        {
            _scene.MilitaryBuilding.Table.GetComponentsInChildren<ExpeditionTablePawn>().First(x => x.name == p_pawn).gameObject.SendMessage("OnMouseDown");
        }

        public void ClickFreeSlot()
        {
            Get<List<ExpeditionTableUiWarrior>>(Waiting, "_warriorsElements").First(x => x.WarriorController == null && x.Button.interactable).Button.onClick.Invoke();
        }

        /// <summary>
        /// Clicks the waiting view's free slot and picks the warrior from the selection it opens.
        /// </summary>
        public void Draft(WarriorController p_warrior)
        {
            ClickFreeSlot();
            Selection.GetComponentsInChildren<ExpeditionTableUiWarrior>().Last(x => x.WarriorController == p_warrior).Button.onClick.Invoke();
        }

        /// <summary>
        /// Clicks the warrior's entry in the warriors tab's list (after the frame that drops replaced entries).
        /// </summary>
        public void Select(WarriorController p_warrior)
        {
            PlayerLoop.Frame();
            List.GetComponentsInChildren<ExpeditionTableUiWarrior>().Single(x => x.WarriorController == p_warrior).Button.onClick.Invoke();
        }

        /// <summary>
        /// Clicks an equipment slot; the frame drops the picker's entries of an earlier opening.
        /// </summary>
        public void ClickSlot(int p_slot)
        {
            Slots[p_slot].Button.onClick.Invoke();
            PlayerLoop.Frame();
        }

        public string[] Offered => Picker.GetComponentsInChildren<ExpeditionTableUiWarriorEquipmentSelectionItem>().Select(x => x.Name).ToArray();

        public void Pick(string p_name)
        {
            Picker.GetComponentsInChildren<ExpeditionTableUiWarriorEquipmentSelectionItem>().Single(x => x.Name == p_name).Button.onClick.Invoke();
        }

        /// <summary>
        /// Presses the view's main button: send in the waiting view, call back in the running one.
        /// </summary>
        public static void PressMainButton(Component p_view)
        {
            Get<Button>(p_view, "_mainButton").onClick.Invoke();
        }

        public static string Text(Component p_view, string p_field)
        {
            return Get<TMP_Text>(p_view, p_field).text;
        }

        /// <summary>
        /// The children of the view's group, after the frame that drops replaced ones.
        /// </summary>
        public static int Count(Component p_view, string p_group)
        {
            PlayerLoop.Frame();
            return Get<Transform>(p_view, p_group).childCount;
        }

        /// <summary>
        /// Wires every empty serialized reference of the component to a new child object (filled
        /// the same way), or to the prefab kept under the field's name.
        /// </summary>
        private T Fill<T>(T p_target) where T : Component
        {
            for (System.Type type = p_target.GetType(); type.Assembly == typeof(ExpeditionTablePawn).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    System.Type fieldType = field.FieldType;
                    if (field.GetValue(p_target) != null || !field.IsDefined(typeof(SerializeField)))
                    {
                        continue;
                    }
                    if (_prefabs.TryGetValue(field.Name, out GameObject prefab))
                    {
                        field.SetValue(p_target, prefab);
                    }
                    else if (fieldType == typeof(GameObject))
                    {
                        field.SetValue(p_target, Child(field.Name, p_target.transform));
                    }
                    else if (fieldType == typeof(Transform))
                    {
                        field.SetValue(p_target, Child(field.Name, p_target.transform).transform);
                    }
                    else if (typeof(Component).IsAssignableFrom(fieldType))
                    {
                        GameObject child = Child(field.Name, p_target.transform);
                        child.SetActive(fieldType.Assembly != type.Assembly);
                        field.SetValue(p_target, Fill(child.AddComponent(fieldType)));
                    }
                }
            }
            return p_target;
        }

        /// <summary>
        /// A UI object with a RectTransform and the component T, under p_parent.
        /// </summary>
        private static T Ui<T>(Component p_parent) where T : Component
        {
            var gameObject = new GameObject(typeof(T).Name, typeof(RectTransform));
            if (p_parent != null)
            {
                gameObject.transform.SetParent(p_parent.transform);
            }
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }
    }
}
