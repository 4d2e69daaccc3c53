using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// The scene's panels. On the first frame after the manager is initialized (the engine's
    /// Start, when every manager of the scene is ready), each panel's controller is created from
    /// its scheme with its base data, then all of them are started, so a panel may look up another
    /// in OnStart. Panels find their content while their objects are active (inactive objects are
    /// skipped by GetComponentsInChildren), so the panels' objects are active in the scene and
    /// each panel is shown or hidden after the start, as its data says. From then on OnUpdate runs
    /// once a frame; OnDispose runs when the scene ends.
    /// </summary>
    public class UiSceneManager : LogicManager<ISceneContainer>, IUiSceneManager, IInitializeElement, IDisposeElement
    {
        private readonly UiPanelData[] _panelsData;
        private readonly List<PanelController> _panels = new List<PanelController>();
        private bool _started;

        public UiSceneManager(ISceneContainer p_container, UiPanelData[] p_panelsData) : base(p_container)
        {
            _panelsData = p_panelsData;
        }

        public void InitializeElement()
        {
            PlayerLoop.OnFrame += FrameHandler;
        }

        public void DisposeElement()
        {
            PlayerLoop.OnFrame -= FrameHandler;

            foreach (PanelController panel in _panels) panel.OnDispose();
            _panels.Clear();
            _started = false;
        }

        /// <summary>
        /// The panel of the type, or null (also before the panels are created).
        /// </summary>
        public T GetPanel<T>() where T : PanelController
        {
            foreach (PanelController panel in _panels)
            {
                if (panel is T found)
                    return found;
            }
            return null;
        }

        private void CreatePanels()
        {
            foreach (UiPanelData data in _panelsData)
            {
                // The tooltips are keyed by the name of their object.
                var tooltips = new Dictionary<string, TooltipController>();
                foreach (TooltipReferences references in data.Tooltips)
                {
                    tooltips[references.Transform.name] = new TooltipController(references);
                }

                var baseData = new PanelControllerBaseData(Container, data.PanelReferences, tooltips);
                _panels.Add(data.Scheme.CreatePanelController(ref baseData));
            }

            foreach (PanelController panel in _panels) panel.OnStart();

            for (int i = 0; i < _panels.Count; i++)
            {
                _panels[i].ShowHidePanel(_panelsData[i].ShowOnStart);
            }
        }

        private void FrameHandler()
        {
            if (!_started)
            {
                _started = true;
                CreatePanels();
            }

            foreach (PanelController panel in _panels) panel.OnUpdate();
        }
    }
}
