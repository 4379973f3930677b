namespace App.Admin
{
    /// <summary>
    /// Plain holder for a sort key and a label. The label is reached through methods rather than a
    /// property.
    /// </summary>
    internal sealed class SortColumnState 
    {
        string sortKey;
        public string SortKey { get { return sortKey;} set { sortKey= value;} }

        string sortLabel;
        public string GetSortLabel() { return sortLabel;}
        public void SetSortLabel(string value) { sortLabel= value;}
    }
}
