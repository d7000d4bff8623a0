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
    // A row per filter under a caption per group: a panel named after the field holding the check box
    // "Checked" and the editors "Value1" (and "Value2" for a date or range), which write into the filter as they change.
    public class SysaVelFilterControl : UserControl
    {
        string _lastGroup;

        public SysaVelFilterControl()
        {
            LayoutControl = new LayoutControl { Dock = DockStyle.Fill, AutoScroll = false };
            Controls.Add(LayoutControl);
        }

        public LayoutControl LayoutControl { get; }
        public FieldFilterInfoCollection Filters { get; } = new FieldFilterInfoCollection();

        public void AddFilters(IEnumerable<FieldFilterInfo> filters)
        {
            foreach (IGrouping<string, FieldFilterInfo> group in filters.GroupBy(f => f.GroupName))
            {
                if (group.Key != _lastGroup) AddItem(new Label { Text = group.Key, Font = new Font(Font, FontStyle.Bold), Height = 20 });
                _lastGroup = group.Key;
                foreach (FieldFilterInfo filter in group)
                {
                    Filters.Add(filter);
                    AddItem(CreateRow(filter));
                }
            }
        }

        // Ends editing: the editor being edited commits its text.
        public void DoValidate() => ValidateChildren();

        // Rows keep their height (the layout stretches its last item); the control grows to hold them.
        void AddItem(Control control)
        {
            control.MaximumSize = new Size(0, control.Height);
            LayoutControl.Root.AddItem(string.Empty, control);
            Height = LayoutControl.Root.Items.OfType<LayoutControlItem>().Sum(i => i.Control.Height + 4) + 4;
        }

        static Control CreateRow(FieldFilterInfo filter)
        {
            FlowLayoutPanel row = new FlowLayoutPanel { Name = filter.FieldName, Size = new Size(560, 28), WrapContents = false };
            CheckBox check = new CheckBox { Name = "Checked", Text = filter.Caption, Checked = filter.Checked, Width = 190 };
            check.CheckedChanged += (o, e) => filter.Checked = check.Checked;
            row.Controls.Add(check);
            if (filter.IsDate)
            {
                row.Controls.Add(CreateDateEdit("Value1", filter.Value1, v => filter.Value1 = v));
                row.Controls.Add(CreateDateEdit("Value2", filter.Value2, v => filter.Value2 = v));
                return row;
            }
            row.Controls.Add(CreateLookUpEdit("Value1", filter.LookUp, v => filter.Value1 = v));
            if (filter.IsRange) row.Controls.Add(CreateLookUpEdit("Value2", filter.LookUp, v => filter.Value2 = v));
            return row;
        }

        static Control CreateDateEdit(string name, object value, Action<object> setValue)
        {
            DateTimePicker edit = new DateTimePicker { Name = name, Format = DateTimePickerFormat.Short, Width = 110 };
            if (value != null) edit.Value = Convert.ToDateTime(value);
            edit.ValueChanged += (o, e) => setValue(edit.Value.Date);
            return edit;
        }

        // The list is read again each time it drops down. Text matching a listed row gives the row's
        // ValueField; other text is taken as typed.
        static Control CreateLookUpEdit(string name, LookUpField lookUp, Action<object> setValue)
        {
            ComboBox edit = new ComboBox { Name = name, Width = 200, Text = lookUp?.NullText };
            DataRowView[] rows = new DataRowView[0];
            if (lookUp != null) edit.DropDown += (o, e) =>
            {
                string text = edit.Text;
                rows = GetRows(lookUp);
                edit.Items.Clear();
                edit.Items.AddRange(rows.Select(r => r[lookUp.DisplayField].ToString()).ToArray());
                edit.Text = text;
            };
            edit.TextChanged += (o, e) =>
            {
                DataRowView row = rows.FirstOrDefault(r => r[lookUp.DisplayField].ToString() == edit.Text);
                setValue(row != null ? row[lookUp.ValueField] : edit.Text == "" || edit.Text == lookUp?.NullText ? null : edit.Text);
            };
            return edit;
        }

        static DataRowView[] GetRows(LookUpField lookUp)
        {
            DataTable table = new DataTable();
            using (SqlConnection cnn = DefaultConnection.CreateConnection())
                new SqlDataAdapter(lookUp.LookupSql, cnn).Fill(table);
            // DataView filters spell "not equal" as <>.
            return new DataView(table, lookUp.PopupFilterString?.Replace("!=", "<>"), lookUp.SortField, DataViewRowState.CurrentRows).Cast<DataRowView>().ToArray();
        }
    }
}
