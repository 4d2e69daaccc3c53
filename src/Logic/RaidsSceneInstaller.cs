/*
 * Zenject installer asset that binds IRaidsSceneManager to one eagerly created RaidsSceneManager
 * per container, with the serialized config passed as a constructor argument.
 */
using ElleLia.VF.Raids.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Raids.Logic
{
    [CreateAssetMenu(menuName = "Installers/Raids/Raids Scene Installer", fileName = "Raids_Scene_Installer")]

    internal class RaidsSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private RaidsSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IRaidsSceneManager>().To<RaidsSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
