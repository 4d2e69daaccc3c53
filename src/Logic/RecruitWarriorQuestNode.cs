/*
 * Quest node that completes after _amount warriors have been added to the raids scene manager
 * while the node is enabled. Warriors that exist before enabling are not counted. Each add
 * increments a saved counter and publishes an update, and publishes process once the count reaches
 * the target. The count survives saves under value key 0.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    [NodeGroup("Raids")]
    public class RecruitWarriorQuestNode : QuestNode
    {
        [SerializeField][Min(1)] private int _amount = 1;

        private static readonly string _key = "recruit_warrior";
      
        private IRaidsSceneManager _raidsManager;
        private int _counter;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _raidsManager = p_playerContainer.Scene.GetElement<IRaidsSceneManager>();
        }
        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _raidsManager.OnWarriorAdded += WarriorAddedHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _raidsManager.OnWarriorAdded -= WarriorAddedHandler;
        }

        protected override void ResetData()
        {
            _counter = 0;
        }

        private void WarriorAddedHandler(WarriorController p_warriorController)
        {
            // Every add counts, and further adds keep raising the counter past _amount.
            _counter++;
            PublishOnUpdate();
            if (_counter >= _amount)
            {
                PublishOnProcess();
            }
        }

        public override string GetObjectiveText()
        {
            // The localized format receives the clamped count and then the target. Example: amount
            // 3 and counter 5 displays as 3 of 3.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", _key), Mathf.Min(_amount, _counter), _amount);
        }

        protected override string SaveRegisterGuid()
        {
            return "b3178da7-9fbf-4b16-89ef-90e10b95af71";
        }

        protected override void OnSave(ISaveRegisterController p_register)
        {
            // Stored under key 0 and read back with the same key and flag in OnLoad.
            p_register.SetValue(0u, _counter, true);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _counter = p_register.GetValue<int>(0u, true);
        }

    }
}
