// Stand-in for the Unity Localization package's LocalizationSettings: the shared string database.
namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();
    }
}
