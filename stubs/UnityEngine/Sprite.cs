// Stand-in for the Unity engine's Sprite: an image asset, known by its name (nothing is drawn).
// The AssetLoader creates sprites from assets/*.json like other assets.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
