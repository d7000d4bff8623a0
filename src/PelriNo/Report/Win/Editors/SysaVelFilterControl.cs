/*
 * Builds a filter panel that does not scroll. AddFilters appends each FieldFilterInfo as one row
 * with a check box and one value editor, or two for dates, and inserts a bold heading whenever the
 * group name differs from the previous filter's. The editors write straight back into the filter
 * objects, so Filters holds live objects that reflect the user's entries. Lookup editors fill
 * their lists by running the lookup's SQL over the configured connection, and the control's height
 * is recomputed after every added item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using PelriNo.Common.Filtering;
using PelriNo.Xpo;

namespace PelriNo.Report.Win.Editors
{
    // A row per filter: a panel named after the field with the check box "Checked" and editors "Value1", "Value2".
    public class SysaVelFilterControl : UserControl
    {
        /// <summary>
        /// Group of the last heading; it is kept across AddFilters calls, so a later call
        /// continuing the same group adds no heading. It starts null, so a first filter whose group
        /// is null gets no heading.
        /// </summary>
        string _lastGroup;

        /// <summary>
        /// The layout fills the control and does not scroll, so AddItem grows the control instead.
        /// </summary>
        public SysaVelFilterControl() { Controls.Add(LayoutControl = new LayoutControl { Dock = DockStyle.Fill, AutoScroll = false }); }

        public LayoutControl LayoutControl { get; }
        public FieldFilterInfoCollection Filters { get; } = new FieldFilterInfoCollection();

        public void AddFilters(IEnumerable<FieldFilterInfo> filters)
        {
            foreach (FieldFilterInfo f in filters)
            {
                if (f.GroupName != _lastGroup)
                    AddItem(new Label { Text = _lastGroup = f.GroupName, Font = new Font(Font, FontStyle.Bold), Height = 20 });
                Filters.Add(f);
                var row = new FlowLayoutPanel { Name = f.FieldName, Size = new Size(560, 28), WrapContents = false };
                var check = new CheckBox { Name = "Checked", Text = f.Caption, Checked = f.Checked, Width = 190 };
                // Each handler captures its own f, so every row edits only its own filter.
                check.CheckedChanged += (o, e) => f.Checked = check.Checked;
                row.Controls.Add(check);
                row.Controls.Add(Edit("Value1", f, f.Value1, v => f.Value1 = v));
                // Only date filters get Value2; other filters leave it untouched.
                if (f.IsDate)
                    row.Controls.Add(Edit("Value2", f, f.Value2, v => f.Value2 = v));
                AddItem(row);
            }
        }

        public void DoValidate() => ValidateChildren();

        // Rows keep their height (the layout stretches its last item).
        void AddItem(Control control)
        {
            control.MaximumSize = new Size(0, control.Height);
            LayoutControl.Root.AddItem(string.Empty, control);
            // The height is the sum of each item's control height plus 4, plus another 4; e.g. a
            // heading of 20 and two rows of 28 give 24 + 32 + 32 + 4 = 92.
            Height = LayoutControl.Root.Items.OfType<LayoutControlItem>().Sum(i => i.Control.Height + 4) + 4;
        }

        // A lookup is read when made and again each time it drops down; text not matching a row is taken as typed.
        static Control Edit(string name, FieldFilterInfo f, object value, Action<object> setValue)
        {
            if (f.IsDate)
            {
                var date = new DateTimePicker { Name = name, Format = DateTimePickerFormat.Short, Width = 110 };
                if (value != null)
                    date.Value = Convert.ToDateTime(value);
                // Only the date part is stored. With a null value the picker shows its default
                // date, which is not written back until the user changes it.
                date.ValueChanged += (o, e) => setValue(date.Value.Date);
                return date;
            }
            LookUpField lookUp = f.LookUp;
            var edit = new ComboBox { Name = name, Width = 200, Text = lookUp?.NullText };
            // These are the rows of the last read. The array stays empty when there is no lookup,
            // so every text is then taken as typed.
            DataRowView[] rows = { };
            EventHandler read = (o, e) =>
            {
                // The text is saved and put back so that refilling the list does not lose what was
                // typed.
                string text = edit.Text;
                var table = new DataTable();
                // Each read reruns LookupSql on a new connection; Fill opens and closes that
                // connection itself.
                using (SqlConnection cnn = DefaultConnection.CreateConnection())
                    new SqlDataAdapter(lookUp.LookupSql, cnn).Fill(table);
                // DataView filters spell "not equal" as <>.
                rows = new DataView(table, lookUp.PopupFilterString?.Replace("!=", "<>"), lookUp.SortField, DataViewRowState.CurrentRows).Cast<DataRowView>().ToArray();
                edit.Items.Clear();
                edit.Items.AddRange(rows.Select(r => r[lookUp.DisplayField].ToString()).ToArray());
                edit.Text = text;
            };
            if (lookUp != null)
            {
                read(edit, EventArgs.Empty);
                edit.DropDown += read;
            }
            edit.TextChanged += (o, e) =>
            {
                // Matching is by exact display text; if two rows share a text, the first one wins.
                DataRowView row = rows.FirstOrDefault(r => r[lookUp.DisplayField].ToString() == edit.Text);
                // Text matching a row stores that row's ValueField. Empty text or the lookup's
                // NullText stores null. Any other text is stored as the string itself.
                setValue(row != null ? row[lookUp.ValueField] : edit.Text == "" || edit.Text == lookUp?.NullText ? null : edit.Text);
            };
            return edit;
        }
    }
}
