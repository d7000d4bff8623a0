namespace PelriNo.Common.Filtering
{
    // A filter's drop-down: the rows of LookupSql that PopupFilterString keeps, sorted by SortField,
    // listed by DisplayField; ValueField is the value taken.
    public class LookUpField
    {
        public LookUpField(string valueField, string displayField, string sortField)
        {
            ValueField = valueField;
            DisplayField = displayField;
            SortField = sortField;
        }

        public string ValueField { get; set; }
        public string DisplayField { get; set; }
        public string SortField { get; set; }
        public string LookupSql { get; set; }
        public string NullText { get; set; }
        public string PopupFilterString { get; set; }
    }
}
