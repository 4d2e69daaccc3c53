namespace ElleLia.VF.Raids.Presentation
{
    /// <summary>
    /// Reference names under which the expedition table's UiElements hold their sub-panel roots.
    /// </summary>
    internal static class UiKeysExpedition
    {
        public const string ROOT_WARRIOR_INFORMATION = "Warrior Information";
        public const string ROOT_WARRIORS_LIST = "Warriors List";
        public const string ROOT_EQUIPMENT = "Equipment Selection";
    }
}
