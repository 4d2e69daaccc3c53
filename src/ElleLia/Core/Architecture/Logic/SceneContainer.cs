using ElleLia.Core.Architecture.Data;
using Zenject;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Lives for one scene: its managers, plus the scene's dependency injection container, in
    /// which it binds itself as ISceneContainer so injected managers receive it.
    /// </summary>
    public class SceneContainer : ElementsContainer, ISceneContainer
    {
        private readonly DiContainer _diContainer;

        public IProjectContainer Project { get; }

        public SceneContainer(IProjectContainer p_project, DiContainer p_diContainer)
        {
            Project = p_project;
            _diContainer = p_diContainer;
            _diContainer.BindInstance<ISceneContainer>(this);
        }

        public T ResolveFromZenject<T>()
        {
            return _diContainer.Resolve<T>();
        }
    }
}
