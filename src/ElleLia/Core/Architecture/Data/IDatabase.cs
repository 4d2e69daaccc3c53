namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// Non-generic view of a database so the registry can search elements across databases.
    /// </summary>
    public interface IDatabase
    {
        DatabaseElementSO FindElement(UintID p_id);
    }
}
