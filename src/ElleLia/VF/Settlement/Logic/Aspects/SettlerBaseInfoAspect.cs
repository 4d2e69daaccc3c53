namespace ElleLia.VF.Settlement.Logic.Aspects
{
    /// <summary>
    /// A settler's identity as shown to the player.
    /// </summary>
    public class SettlerBaseInfoAspect
    {
        public string Name { get; }

        public SettlerBaseInfoAspect(string p_name)
        {
            Name = p_name;
        }
    }
}
