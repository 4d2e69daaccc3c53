/*
 * Declares the scene-level raids manager contract. It gives access to the config, warriors, boats,
 * wages, rewards and sectors, and it starts, stops and cancels expeditions chosen by their
 * definition asset. Events announce warrior, expedition, sector and reward changes. Three
 * FloatDelegate events share their subjects with the Get...Modifier methods for power, defence and
 * expedition time. It also acts as a global happiness modifier and has a settable
 * EnabledHappinessModifier flag.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Raids.Logic
{
    public interface IRaidsSceneManager : ILogicManager<ISceneContainer>, IGlobalHappinessModifier
    {
        RaidsSceneConfigSO Config { get; }
        IReadOnlyList<WarriorController> Warriors { get; }

        BoatsController BoatsController { get; }
        RaidsWageController WageController { get; }

        List<ItemStack> Rewards { get; }
        List<SectorController> Sectors { get; }

        bool EnabledHappinessModifier { get; set; }

        event Action<WarriorController> OnWarriorAdded;
        event Action<WarriorController> OnWarriorRemoved;
        event Action<WarriorController> OnWarriorPromoted;

        event Action<ExpeditionController> OnExpeditionStateChanged;
        event Action<ExpeditionController> OnExpeditionStarting;
        event Action<ExpeditionController> OnExpeditionStarted;

        event Action<ExpeditionSectorSO> OnSectorUnlocked;

        event Action OnRewardsUpdate;
        /// <summary>
        /// Each of these three events shares its subject with a Get...Modifier method declared at
        /// the end of the interface.
        /// </summary>
        event FloatDelegate OnGetPowerPointsModifier;
        event FloatDelegate OnGetDefencePointsModifier;
        event FloatDelegate OnGetExpeditionTimeModifier;

        /// <summary>
        /// Starting takes a definition plus creation parameters. Stopping, cancelling and lookup
        /// take only the definition, so the definition is what identifies an expedition here.
        /// </summary>
        bool StartExpedition(ExpeditionDefintionSO p_definition, ExpeditionCreationParameters p_parameters);

        bool StopExpedition(ExpeditionDefintionSO p_definition);
        bool CancelExpedition(ExpeditionDefintionSO p_definition);

        ExpeditionController GetExpeditionController(ExpeditionDefintionSO p_definition);

        void UpdateRewards(List<ItemStack> p_itemStacks);

        int GetWarriorsAmount();
        int GetFreeWarriorsAmount();
        int GetWarriorsAmount(WarriorRankSO p_rank);

        float GetTotalPowerPoints();

        void UpdateWarriorPowerPoints(WarriorController p_warriorController);
        void UpdateWarriorDefencePoints(WarriorController p_warriorController);

        SectorController GetSectorController(ExpeditionSectorSO p_sector);
        float GetPowerPointsModifier();
        float GetDefencePointsModifier();
        float GetExpeditionTimeModifier();
    }
}
