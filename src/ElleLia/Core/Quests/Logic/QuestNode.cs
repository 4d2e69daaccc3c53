using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.Save.Logic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>
    /// A quest objective. The quest system initializes it with the player's container, enables it
    /// while the objective is active and disables it after; the node reports progress through
    /// PublishOnUpdate and completion through PublishOnProcess.
    /// </summary>
    public abstract class QuestNode : ScriptableObject
    {
        /// <summary>
        /// Objective text for nodes that do not build their own; formatted with GetLocalizedArgs.
        /// </summary>
        [SerializeField] private LocalizedString _objectiveText;

        public bool IsDone { get; private set; }

        public event Action<QuestNode> OnUpdated;
        public event Action<QuestNode> OnProcessed;

        /// <summary>
        /// The project's localization, taken from the player's project in Initialize.
        /// </summary>
        protected ILocalizationProjectManager LocalizationManager { get; private set; }

        /// <summary>
        /// The kind of this node's save register, or null when it saves nothing. The quest system
        /// creates a runtime register of this kind for each node (node types saving the same
        /// data may share a kind) and runs Save and Load on it.
        /// </summary>
        public string SaveGuid => SaveRegisterGuid();

        public void Initialize(IObjectContainer p_playerContainer)
        {
            LocalizationManager = p_playerContainer.Scene.Project.GetElement<ILocalizationProjectManager>(true);
            OnInitialize(p_playerContainer);
        }

        public void Enable(IObjectContainer p_playerContainer)
        {
            OnEnabled(p_playerContainer);
        }

        public void Disable(IObjectContainer p_playerContainer)
        {
            OnDisabled(p_playerContainer);
        }

        /// <summary>
        /// Starts the objective over: not done, progress cleared by the node.
        /// </summary>
        public void ResetNode()
        {
            IsDone = false;
            ResetData();
        }

        public void Save(ISaveRegisterController p_register)
        {
            OnSave(p_register);
        }

        public void Load(ILoadRegisterController p_register)
        {
            OnLoad(p_register);
        }

        public virtual string GetObjectiveText()
        {
            return string.Format(_objectiveText.GetLocalizedString(), GetLocalizedArgs());
        }

        protected abstract void OnInitialize(IObjectContainer p_playerContainer);
        protected abstract void OnEnabled(IObjectContainer p_playerContainer);
        protected abstract void OnDisabled(IObjectContainer p_playerContainer);
        protected abstract void ResetData();
        protected abstract string SaveRegisterGuid();

        protected virtual object[] GetLocalizedArgs()
        {
            return Array.Empty<object>();
        }

        protected virtual void OnSave(ISaveRegisterController p_register) { }

        protected virtual void OnLoad(ILoadRegisterController p_register) { }

        /// <summary>
        /// Reports that the node's progress changed.
        /// </summary>
        protected void PublishOnUpdate()
        {
            OnUpdated?.Invoke(this);
        }

        /// <summary>
        /// Marks the node done and reports it.
        /// </summary>
        protected void PublishOnProcess()
        {
            IsDone = true;
            OnProcessed?.Invoke(this);
        }
    }
}
