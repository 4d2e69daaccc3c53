using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Raids.Presentation;
using ElleLia.VF.UI.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ElleLia.VF.Raids.Tests.ExpeditionTableScene;

using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    /// <summary>
    /// The expedition table panel as the raids scene holds it, built in code: a main camera, the
    /// HUD, the table with a settlement pawn, the panel root with its elements [1] tabs,
    /// [2] the expeditions tab with its "Expedition" and "Settlement" references, [3] a copy of
    /// WarriorsTabUi's warriors tab, the two tooltips, and the input and UI managers. Serialized
    /// references left empty get new child objects, as the prefab wires them; sub-panels start
    /// hidden, and the panel once started. Clicks, hovers and escape go through the UI's own buttons and entry points.
    /// </summary>
    internal class ExpeditionTablePanelUi
    {
        private readonly Dictionary<string, GameObject> _prefabs = new();
        public readonly RaidsScene Scene;
        public readonly ExpeditionTableScene Table;
        public readonly InputSceneManager Input;
        public readonly ExpeditionTableUIController Panel;
        public readonly HUDPanelController Hud;
        public readonly ExpeditionTableUiTab[] Tabs;
        public readonly ExpeditionTableUiExpedition Expedition;
        public readonly ExpeditionTableUiSettlement Settlement;

        public ExpeditionTablePanelUi(RaidsScene p_scene)
        {
            Scene = p_scene;
            Table = new ExpeditionTableScene(p_scene);
            TestAssets.SetField(Child("Settlement", Table.Table.transform).AddComponent<ExpeditionTablePawn>(), "_type", PawnType.Settlement);
            new GameObject("Main Camera", typeof(Camera));

            var root = new GameObject("Expedition Table Panel", typeof(PanelReferences));
            // WarriorsTabUi initializes its own tab, so the panel gets an uninitialized copy, as a
            // prefab instance; its children are the information, the list and the equipment picker.
            var warriors = new WarriorsTabUi(p_scene);
            GameObject warriorsTab = Object.Instantiate(warriors.List.transform.parent.gameObject, root.transform);

            var reward = new GameObject("Reward", typeof(ItemInfoTooltipRefs), typeof(TooltipEventPublisher));
            Child("Frame", reward.transform);
            Child("Icon", reward.transform).AddComponent<Image>();
            _prefabs["_rewardPrefab"] = reward;
            _prefabs["_warriorPrefab"] = Fill(new GameObject("Warrior").AddComponent<ExpeditionTableUiWarrior>()).gameObject;

            var expeditionsTab = Child("Expeditions Tab", root.transform).AddComponent<ExpeditionTableUiExpeditionsTab>();
            Expedition = Fill(Child("Expedition", expeditionsTab.transform).AddComponent<ExpeditionTableUiExpedition>());
            Settlement = Child("Settlement", expeditionsTab.transform).AddComponent<ExpeditionTableUiSettlement>();
            var row = Fill(new GameObject("Row").AddComponent<ExpeditionTableUiSettlementExpedition>());
            Fill(Set(Settlement, "_expeditions", Set(Element(Child("List", Settlement.transform).transform), "_runtimeElementTemplate", row.gameObject)));

            GameObject tabs = Child("Tabs", root.transform);
            Tabs = new ExpeditionTableUiTabContent[] { expeditionsTab, warriorsTab.GetComponent<ExpeditionTableUiWarriorsTab>() }
                .Select(content => Fill(Set(Child("Tab", tabs.transform).AddComponent<ExpeditionTableUiTab>(), "_content", content))).ToArray();
            Set(root.GetComponent<PanelReferences>(), "_panelElements", new[]
            {
                new UiElement(), Element(tabs.transform),
                Element(expeditionsTab.transform, "Expedition", Expedition.gameObject, "Settlement", Settlement.gameObject),
                Element(warriorsTab.transform, UiKeysExpedition.ROOT_WARRIOR_INFORMATION, warriorsTab.transform.GetChild(0).gameObject,
                    UiKeysExpedition.ROOT_WARRIORS_LIST, warriorsTab.transform.GetChild(1).gameObject, UiKeysExpedition.ROOT_EQUIPMENT, warriorsTab.transform.GetChild(2).gameObject)
            });

            warriors.ItemInfo.TooltipReferences.Transform.name = "Hovered_Item_Info (Tooltip)";
            warriors.PromoteItems.name = "Items_List (Tooltip)";
            TooltipReferences[] tooltips = { warriors.ItemInfo.TooltipReferences, Set(new TooltipReferences(), "_transform", warriors.PromoteItems.transform, "_texts", new TooltipText[0]) };
            Input = new InputSceneManager(p_scene.Scene);
            var ui = new UiSceneManager(p_scene.Scene, new[]
            {
                Set(new UiPanelData(), "_scheme", p_scene.Assets.Get<PanelControllerSchemeSO>("HUD_Controller_Scheme"), "_panelReferences", new GameObject("HUD", typeof(PanelReferences)).GetComponent<PanelReferences>(), "_tooltips", new TooltipReferences[0], "_showOnStart", true),
                Set(new UiPanelData(), "_scheme", p_scene.Assets.Get<PanelControllerSchemeSO>("ExpeditionTable_Controller_Scheme"), "_panelReferences", root.GetComponent<PanelReferences>(), "_tooltips", tooltips)
            });
            PlayerLoop.Frame();
            Panel = ui.GetPanel<ExpeditionTableUIController>();
            Hud = ui.GetPanel<HUDPanelController>();
        }

        public T View<T>() where T : Component => Expedition.GetComponentInChildren<T>(true);
        public ExpeditionTableUiExpeditionInformationWaiting Waiting => View<ExpeditionTableUiExpeditionInformationWaiting>();
        public ExpeditionTableUiExpeditionWarriorSelection Selection => Get<ExpeditionTableUiExpeditionWarriorSelection>(Waiting, "_warriorSelection");

        public bool Open() => Scene.Get<InteractionPlayerManager>().StartInteraction(Table.Manager, new RaycastHit());

        /// <summary>
        /// Clicks the table pawn with the name: an expedition's asset name, or "Settlement".
        /// </summary>
        public void Click(string p_pawn) =>
            Table.Table.GetComponentsInChildren<ExpeditionTablePawn>().First(x => x.name == p_pawn).gameObject.SendMessage("OnMouseDown");

        public void ClickFreeSlot() =>
            Get<List<ExpeditionTableUiWarrior>>(Waiting, "_warriorsElements").First(x => x.WarriorController == null && x.Button.interactable).Button.onClick.Invoke();

        /// <summary>
        /// Clicks the waiting view's free slot and picks the warrior from the selection it opens.
        /// </summary>
        public void Draft(WarriorController p_warrior)
        {
            ClickFreeSlot();
            Selection.GetComponentsInChildren<ExpeditionTableUiWarrior>().Last(x => x.WarriorController == p_warrior).Button.onClick.Invoke();
        }

        public static T Get<T>(object p_target, string p_field)
        {
            for (System.Type type = p_target.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(p_target);
            }
        }

        public static string Text(Component p_view, string p_field) => Get<TMP_Text>(p_view, p_field).text;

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
                    if (field.GetValue(p_target) != null || !field.IsDefined(typeof(SerializeField))) continue;
                    if (_prefabs.TryGetValue(field.Name, out GameObject prefab)) field.SetValue(p_target, prefab);
                    else if (fieldType == typeof(GameObject)) field.SetValue(p_target, Child(field.Name, p_target.transform));
                    else if (fieldType == typeof(Transform)) field.SetValue(p_target, Child(field.Name, p_target.transform).transform);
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
    }
}
