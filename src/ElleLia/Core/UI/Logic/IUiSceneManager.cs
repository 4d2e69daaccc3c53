namespace ElleLia.Core.UI.Logic
{
    public interface IUiSceneManager
    {
        /// <summary>
        /// The scene's panel controller of the type, or null.
        /// </summary>
        T GetPanel<T>() where T : PanelController;
    }
}
