namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// Something a search box can match against its text.
    /// </summary>
    public interface ISearchFilterable
    {
        bool IsMatch(string p_searchString);
    }
}
