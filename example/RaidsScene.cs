using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Time.Logic;
using ElleLia.Core.Tools.Logic;
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Raids.Example
{
    /// <summary>
    /// The host's part, as the engine would do it from the raids scene: loads the assets, builds
    /// the project and scene containers with the managers the scene holds, installs the raids
    /// installer asset, creates the player, the settlers, the Military_Building and the UI, and
    /// starts the scene.
    /// </summary>
    public class RaidsScene
    {
        public AssetLoader Assets { get; }
        public ProjectContainer Project { get; }
        public SceneContainer Scene { get; }
        public ObjectContainer Player { get; }
        public List<SettlerAiManager> Settlers { get; } = new List<SettlerAiManager>();
        public MilitaryBuilding MilitaryBuilding { get; }
        public ExpeditionTablePanel Ui { get; }

        public IRaidsSceneManager Raids => Scene.GetElement<IRaidsSceneManager>();
        public T Get<T>() where T : class => Scene.GetElement<T>() ?? Project.GetElement<T>() ?? Player.GetElement<T>();

        public RaidsScene(string p_assetsFolder, int p_settlers = 3, Action<AssetLoader> p_beforeStart = null)
        {
            Assets = AssetLoader.LoadAll(p_assetsFolder);
            p_beforeStart?.Invoke(Assets);

            Project = new ProjectContainer(new DatabasesRegistry(Assets.GetAll<ScriptableObject>().Where(x => x is IDatabase)));
            new LocalizationProjectManager(Project);
            new TimeProjectManager(Project);
            new SaveProjectManager(Project);

            var zenject = new DiContainer();
            zenject.BindInstance(Assets.Get<WorkSceneConfigSO>("Work_Scene_Config"));
            Scene = new SceneContainer(Project, zenject);
            new GuidSceneManager(Scene);
            new DateTimeSceneManager(Scene, Assets.Get<SaveContainerElementRefSO>("DateTime_Save_Reference"));
            new SaveSceneManager(Scene);
            new CoroutinesSceneManager(Scene);
            new SceneAudioManager(Scene);
            new NotificationSceneManager(Scene);
            new GodsSceneManager(Scene);
            new SettlementSceneManager(Scene, "Midgard");
            new SettlersSceneManager(Scene, Assets.Get<SaveContainerElementRefSO>("Settlers_Save_Reference"));
            new HappinessSceneManager(Scene, Assets.Get<HappinessSceneConfigSO>("Happiness_Scene_Config"));
            new TaxesSceneManager(Scene);
            new ConstructionSceneManager(Scene, Assets.Get<SaveContainerElementRefSO>("Constructions_Save_Reference"));
            new InventoriesSceneManager(Scene, Assets.Get<SaveContainerElementRefSO>("Inventories_Save_Reference"));
            new InteractionSceneManager(Scene, Assets.Get<InteractionSceneConfigSO>("Interaction_Scene_Config"));
            new CombatSceneManager(Scene, Assets.Get<CombatSceneConfigSO>("Combat_Scene_Config"));
            // Loaded before the raids, so the quest's logic nodes add their boats before the raids'
            // boats take their saved expeditions.
            new QuestsSceneManager(Scene, Assets.GetAll<QuestSO>().ToArray(), Assets.Get<SaveContainerElementRefSO>("Quests_Save_Reference"));
            Assets.Get<ScriptableObjectInstaller>("Raids_Scene_Installer").InstallInto(zenject);
            new AchievementsSceneManager(Scene, Assets.GetAll<AchievementSchemeSO>().ToArray(), Assets.Get<SaveContainerElementRefSO>("Achievements_Save_Reference"));

            Player = CreateObject("Player");
            new InteractionPlayerManager(Player);
            new InventoryObjectManager(Player);
            Project.SetPlayer(Player);

            for (int i = 0; i < p_settlers; i++)
            {
                ObjectContainer settler = CreateObject("Settler " + (i + 1));
                Settlers.Add(new SettlerAiManager(settler, settler.GameObject.name));
                new WorkplaceAiManager(settler);
                new InventoryObjectManager(settler);
                new EquipmentObjectManager(settler);
            }

            Project.InitializeElements();
            Scene.InitializeElements();
            Player.InitializeElements();
            foreach (SettlerAiManager settler in Settlers) ((ObjectContainer)settler.Container).InitializeElements();
            MilitaryBuilding = new MilitaryBuilding(this);
            Ui = new ExpeditionTablePanel(this);
            PlayerLoop.Frame();
        }

        /// <summary>
        /// A scene object with its container; the settlers keep fixed guids so saves find them.
        /// </summary>
        public ObjectContainer CreateObject(string p_name)
        {
            var gameObject = new GameObject(p_name);
            return new ObjectContainer(Scene, gameObject, GuidOf(p_name));
        }

        /// <summary>
        /// The guid kept for a scene object of the name, so saves find it.
        /// </summary>
        public static Guid GuidOf(string p_name)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(p_name)));
        }

        /// <summary>
        /// Builds the construction of the blueprint, as finishing it on the building site would:
        /// the scene's Military_Building, or a new building.
        /// </summary>
        public ConstructionObjectManager Build(string p_blueprint)
        {
            ConstructionObjectManager construction = MilitaryBuilding.Construction;
            if (construction.Blueprint.name != p_blueprint)
            {
                ObjectContainer building = CreateObject(p_blueprint);
                construction = new ConstructionObjectManager(building, Assets.Get<ConstructionBlueprintSO>(p_blueprint));
                building.InitializeElements();
            }
            Get<ConstructionSceneManager>().Build(construction);
            return construction;
        }

        /// <summary>
        /// The player starts talking to a settler, as walking up to them would.
        /// </summary>
        public void Talk(SettlerAiManager p_settler)
        {
            Get<InteractionPlayerManager>().StartInteraction(p_settler, new RaycastHit());
        }

        /// <summary>
        /// Lets game minutes pass one by one, with a frame each, as the clock would.
        /// </summary>
        public void PassMinutes(int p_minutes)
        {
            for (int i = 0; i < p_minutes; i++)
            {
                Get<DateTimeSceneManager>().AddMinutes(1);
                PlayerLoop.Frame();
            }
        }

        /// <summary>
        /// The repository's assets folder; the build records where the repository is.
        /// </summary>
        public static string FindAssets()
        {
            string root = typeof(RaidsScene).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(x => x.Key == "RepositoryRoot").Value;
            return Path.GetFullPath(Path.Combine(root, "assets"));
        }
    }
}
