/*
 * Describes a lookup editor: the value, display and sort field names given on construction, plus
 * the SQL, null text and popup filter that the caller sets afterwards.
 */
namespace PelriNo.Common.Filtering
{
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
