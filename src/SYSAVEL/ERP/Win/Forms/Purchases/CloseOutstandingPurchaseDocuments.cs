/*
 * Lists purchase requisitions, purchase orders and goods received notes in one grid so that their
 * closed flags can be changed and written back in a batch. The constructor builds the layout,
 * wires the nav bar's actions and registers the filters. RefreshData builds a UNION query from the
 * checked document filters and narrows it with the optional supplier and document filters. It then
 * fills a shared DataTable through an adapter field. Save later reuses that adapter and table to
 * write IsClosed back for each row by Id.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using PelriNo.BO;
using PelriNo.Common;
using PelriNo.Common.Filtering;
using PelriNo.Helpers;
using PelriNo.Modules.BaseForms;
using PelriNo.Report.Win.Editors;
using PelriNo.Xpo;
using SYSAVEL.ERP.Sys.Plugin;
using SYSAVEL.ERP.Win;
using SYSAVEL.ERP.Win.UserControls;

#endregion

namespace SYSAVEL.ERP.Win.Forms.Purchases
{
	public class CloseOutstandingPurchaseDocuments : SysaVelBaseForm
	{
		#region Constructor

		public CloseOutstandingPurchaseDocuments()
		{
			// InitializeComponent must run first, because InitActions and InitFilters use navBar
			// and both filter controls, which are created there.
			InitializeComponent();
			InitActions();
			InitFilters();
		}

		#endregion

		public override SysaVelModule ModuleName
		{
			get { return SysaVelModule.Purchase; }
		}

		/// <summary>
		/// Guards the one-time grid setup, so that repeated RefreshData calls don't redo it.
		/// </summary>
		bool _isGridInitialized;
		private SysaVelFilterControl advFilterControl;
		private SysaVelFilterControl docFilterControl;
		/// <summary>
		/// Created anew by each RefreshData and reused by Save, which attaches its UpdateCommand.
		/// </summary>
		SqlDataAdapter _adapter;
		/// <summary>
		/// Maps each document-type filter to the SELECT for its table, and GetDocSql walks these
		/// pairs to build the UNION.
		/// </summary>
		readonly Dictionary<FieldFilterInfo, string> _docSources = new Dictionary<FieldFilterInfo, string>();
		/// <summary>
		/// The one table the grid binds to and Save writes back, kept for the life of the form.
		/// </summary>
		readonly DataTable _data = new DataTable();

		/// <summary>
		/// Builds the optional filters that appear under More Filters. Each starts unchecked, so
		/// none of them narrows the query until the user ticks it.
		/// </summary>
		private void InitFilters()
		{
			List<FieldFilterInfo> docFilters = new List<FieldFilterInfo>();

			AddDocumentSource("PurchaseRequisitions", "PurchaseRequisitionCode", "PurchaseRequisitionDate", "PR");
			AddDocumentSource("PurchaseOrders", "PurchaseOrderCode", "PurchaseOrderDate", "PO");
			AddDocumentSource("GoodsReceivedNotes", "GoodsReceivedNoteCode", "GoodsReceivedNoteDate", "GRN");

			DateTime date = AppData.WorkingDate;
			// The default range runs from the first day of the working date's month to the working
			// date itself, and it applies only once checked.
			FieldFilterInfo dateFilter = new FieldFilterInfo("TransactionDate", DbType.Date)
			                             {
			                             	Caption = "Date",
			                             	Checked = false,
			                             	GroupName = "Other Document Filter",
			                             	Value1 = new DateTime(date.Year, date.Month, 1),
			                             	Value2 = date,
			                             };
			docFilters.Add(dateFilter);

			LookUpField projectLookUp = LookUpFieldHelper.GetLookUpFieldInfo(TableType.Project);
			projectLookUp.ValueField = "ProjectCode";
			docFilters.Add(new FieldFilterInfo("ProjectCode", DbType.String, projectLookUp, false)
			               {
			               	Caption = "Project",
			               	Checked = false,
			               	GroupName = "Other Document Filter"
			               });

			LookUpField purchaserLookup = LookUpFieldHelper.GetLookUpFieldInfo(TableType.Purchaser);
			purchaserLookup.ValueField = "StaffCode";
			docFilters.Add(new FieldFilterInfo("DocPurchaserCode", DbType.String, purchaserLookup, false)
			               {
			               	Caption = "Purchaser",
			               	Checked = false,
			               	GroupName = "Other Document Filter"
			               });

			LookUpField supplierLookup = LookUpFieldHelper.GetLookUpFieldInfo(TableType.Creditor);
			supplierLookup.ValueField = "CompanyCode";

			LookUpField areaLookup = LookUpFieldHelper.GetLookUpFieldInfo(TableType.Area);
			areaLookup.PopupFilterString = "IsActive = true And AreaType != 1";
			areaLookup.ValueField = "AreaCode";

			LookUpField categoryLookup = LookUpFieldHelper.GetLookUpFieldInfo(TableType.Category);
			categoryLookup.ValueField = "CategoryCode";

			LookUpField ctrlAccountLookup = LookUpFieldHelper.APControlAccountLookUp;
			ctrlAccountLookup.ValueField = "GLAccountCode";

			// These supplier filters name columns that the document SELECTs don't return, so they
			// can resolve only through the VW_Creditors join that RefreshData adds.
			docFilters.Add(new FieldFilterInfo("CompanyCode", DbType.String, supplierLookup, false)
			               {
			               	Caption = "Supplier",
			               	Checked = false,
			               	GroupName = "Supplier Filter"
			               });
			docFilters.Add(new FieldFilterInfo("AreaCode", DbType.String, areaLookup, false)
			               {
			               	Caption = "Area",
			               	Checked = false,
			               	GroupName = "Supplier Filter"
			               });

			docFilters.Add(new FieldFilterInfo("CategoryCode", DbType.String, categoryLookup, false)
			               {
			               	Caption = "Category",
			               	Checked = false,
			               	GroupName = "Supplier Filter"
			               });

			docFilters.Add(new FieldFilterInfo("ControlAccountCode", DbType.String, ctrlAccountLookup, false)
			               {
			               	Caption = "Control Account",
			               	Checked = false,
			               	GroupName = "Supplier Filter"
			               });

			advFilterControl.AddFilters(docFilters);
		}

		/// <summary>
		/// Registers one document type: a code filter in docFilterControl, whose lookup lists code,
		/// creditor name and date from the table, plus the matching SELECT stored under that
		/// filter. Every source SELECT returns the same columns in the same order, which the UNION
		/// requires. The docType literal fills DocType, which the grid's double-click uses to open
		/// the document.
		/// </summary>
		private void AddDocumentSource(string table, string code, string date, string docType)
		{
			LookUpField codeLookup = new LookUpField(code, code, code);
			codeLookup.LookupSql = string.Format("Select {0}, CreditorName,{2} From {1}", code, table, date);
			codeLookup.NullText = string.Empty;

			FieldFilterInfo docTypeFilter = new FieldFilterInfo(code, DbType.String, codeLookup, false)
			                                {
			                                	GroupName = "Document Filter"
			                                };
			docFilterControl.AddFilters(new[]
			                            {
			                            	docTypeFilter
			                            });

			string docSql =
				string.Format(
				              "Select D.IsClosed, D.Id, '{3}' as DocType, {0} as DocumentCode, {1} As TransactionDate, CreditorId , CreditorName, PU.StaffCode As DocPurchaserCode, P.ProjectCode From {2} D Left Join Projects P On P.Id = D.ProjectId Left Join Purchasers PU On PU.Id = D.PurchaserId",
				              code, date, table,docType);

			_docSources.Add(docTypeFilter, docSql);
		}

		/// <summary>
		/// Joins the SELECTs whose filter is checked and yields a non-empty WHERE. For example,
		/// with PR and PO ticked, the result is the PR query with its WHERE, a Union line, then the
		/// PO query with its WHERE. UNION also drops duplicate rows. With nothing usable the result
		/// is an empty string, which RefreshData treats as a missing document filter.
		/// </summary>
		private string GetDocSql()
		{
			List<string> sourceSqls = new List<string>();
			foreach (FieldFilterInfo filter in _docSources.Keys)
			{
				if (!filter.Checked) continue;

				CriteriaOperator criteria = filter.GetCriteria();
				string where = CriteriaToWhereClauseHelper.GetMsSqlWhere(criteria);
				if (string.IsNullOrEmpty(where)) continue;
				sourceSqls.Add(string.Format("{0} Where {1}", _docSources[filter], where));
			}

			return string.Join("\nUnion\n", sourceSqls);
		}


		public override void Save()
		{
			// Rows appear only after RefreshData has bound _data, which is also when _adapter is
			// set, so this return keeps Save from reaching a null adapter.
			if (gridView1.RowCount <= 0) return;

			if (SysaVelMessageBox.Show("Are you sure you want to set the selected documents to closed?",
			                       "Close/Unclose Documents", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
			                       MessageBoxDefaultButton.Button1)
			    != DialogResult.Yes) return;

			try
			{
				using (SqlConnection cnn = DefaultConnection.CreateConnection())
				{
					// One command carries all three UPDATEs because the row's source table isn't
					// passed. Each UPDATE runs with the same Id, so whichever table holds that row
					// gets the new flag.
					SqlCommand cmd = cnn.CreateCommand();
					cmd.CommandText = "Update PurchaseRequisitions Set IsClosed = @IsClosed Where Id = @Id";
					cmd.CommandText += Environment.NewLine + "Update PurchaseOrders Set IsClosed = @IsClosed Where Id = @Id";
					cmd.CommandText += Environment.NewLine + "Update GoodsReceivedNotes Set IsClosed = @IsClosed Where Id = @Id";
        
					// Size 0 with a source column name binds each parameter to that column of the
					// row being saved, so IsClosed comes from the edited value and Id from the
					// row's key.
					cmd.Parameters.Add("@IsClosed", SqlDbType.Bit, 0, "IsClosed");
					cmd.Parameters.Add("@Id", SqlDbType.UniqueIdentifier, 0, "Id");

					_adapter.UpdateCommand = cmd;

					// Modified rows are sent through UpdateCommand, and unchanged rows produce no
					// SQL.
					_adapter.Update(_data);

					SysaVelMessageBox.Show("Documents have been updated successfully!");
				}
			}
			catch (Exception ex)
			{
				SysaVelMessageBox.Show("Unable to update data to database.\n" + ex.Message);
			}
		}

		public override void RefreshData()
		{
			docFilterControl.DoValidate();
			string docSql = GetDocSql();
			if (string.IsNullOrEmpty(docSql))
			{
				SysaVelMessageBox.Show("Please specify your document filter!");
				docFilterControl.LayoutControl.FocusHelper.FocusFirst();
			}
			else
			{
				string filter = advFilterControl.Filters.GetMsSqlWhere();
				// The extra filters apply to the UNION wrapped as Doc and joined to VW_Creditors,
				// so the WHERE may name columns from either side. Selecting only Doc.* keeps the
				// grid's columns the same with or without them.
				if (!string.IsNullOrEmpty(filter))
					docSql = string.Format("Select Doc.* From ({0}) Doc Join VW_Creditors C On Doc.CreditorId = C.Id  Where {1}",
					                       docSql, filter);

				// Clear drops the old rows but keeps the columns, so each refresh refills the same
				// table that the grid and Save share.
				_data.Clear();
				using (SqlConnection cnn = DefaultConnection.CreateConnection())
				{
					// Fill opens the connection if it is closed and closes it afterwards.
					_adapter = new SqlDataAdapter(docSql, cnn);
					_adapter.Fill(_data);
				}
                // Id and CreditorId stay in the table, and Id is what Save's @Id parameter reads;
                // both are only marked Hidden.
                _data.Columns["Id"].ColumnMapping = MappingType.Hidden;
				_data.Columns["CreditorId"].ColumnMapping = MappingType.Hidden;
				gridControl1.DataSource = _data;

				// Setup runs once, since a second run would add another DoubleClick handler and
				// open each document twice.
				if (!_isGridInitialized)
				{
					InitGridView();
				}
				// Column widths are fitted from at most the first 100 rows, which bounds the cost
				// on large results.
				gridView1.BestFitMaxRowCount = 100;
				gridView1.BestFitColumns();
			}
		}

		private void InitGridView()
		{
			GridColumn col = gridView1.Columns["IsClosed"];
			gridView1.SetCheckBoxHeader(col, null, true);
			col.ToolTip = "Closed";

			gridView1.DoubleClick += (o, e) =>
			                         {
			                         	// The click point is converted to grid coordinates to find
			                         	// the row, and that row's DocType and document code choose
			                         	// what FormHelper opens.
			                         	GridHitInfo hit = gridView1.CalcHitInfo(gridControl1.PointToClient(MousePosition));
			                         	string docType = gridView1.GetRowCellDisplayText(hit.RowHandle, "DocType");
			                         	string docCode = gridView1.GetRowCellDisplayText(hit.RowHandle, "DocumentCode");
                                     	 FormHelper.OpenInventoryDocument(docType,docCode);
			                         };

			_isGridInitialized = true;
		}


		private void InitActions()
		{
			// Inquiry drives RefreshData and Save drives the batch update, so the nav bar is the
			// only entry point to both.
			GenericNavBar = navBar;
			navBar.NavItemClose.Action = new BaseAction(null, ModuleName, FormName, (o, e) => CloseWindow());
			navBar.NavItemInquiry.Action = new BaseAction("Read", ModuleName, FormName, (o, e) => RefreshData());
			navBar.NavItemSave.Action = new BaseAction("Write",ModuleName, FormName, (o, e) => Save());
		}

		#region Windows Form Designer generated code

		   private System.ComponentModel.IContainer components = null;

		   protected override void Dispose(bool disposing)
		   {
		      if (disposing && (components != null))
		      {
		         components.Dispose();
		      }
		      base.Dispose(disposing);
		   }

		   /// <summary>
		   /// The grid is read-only, and the extra filters sit in a More Filters group that starts
		   /// collapsed below the document filter row.
		   /// </summary>
		   private void InitializeComponent()
		   {
				this.navBar = new SYSAVEL.ERP.Win.UserControls.GenericNavBar();
				this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
				this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
				this.gridControl1 = new PelriNo.Base.Win.Controls.SysaVelGridControl();
				this.gridView1 = new PelriNo.Base.Win.Controls.SysaVelGridView();
				this.advFilterControl = new PelriNo.Report.Win.Editors.SysaVelFilterControl();
				this.docFilterControl = new PelriNo.Report.Win.Editors.SysaVelFilterControl();
				this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
				this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
				this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
				this.advFilter_lcg = new DevExpress.XtraLayout.LayoutControlItem();
				this.docFilter_lcg = new DevExpress.XtraLayout.LayoutControlItem();
				((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
				this.panelControl2.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
				this.layoutControl1.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.advFilter_lcg)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.docFilter_lcg)).BeginInit();
				this.SuspendLayout();
				// 
				// navBar
				// 
				this.navBar.Dock = System.Windows.Forms.DockStyle.Right;
				this.navBar.DockParent = this.navBar;
				this.navBar.Location = new System.Drawing.Point(650, 0);
				this.navBar.MinimumSize = new System.Drawing.Size(150, 0);
				this.navBar.Name = "navBar";
				this.navBar.Size = new System.Drawing.Size(150, 600);
				this.navBar.TabIndex = 7;
				// 
				// panelControl2
				// 
				this.panelControl2.Controls.Add(this.layoutControl1);
				this.panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
				this.panelControl2.Location = new System.Drawing.Point(0, 0);
				this.panelControl2.Name = "panelControl2";
				this.panelControl2.Size = new System.Drawing.Size(650, 600);
				this.panelControl2.TabIndex = 8;
				// 
				// layoutControl1
				// 
				this.layoutControl1.Controls.Add(this.gridControl1);
				this.layoutControl1.Controls.Add(this.advFilterControl);
				this.layoutControl1.Controls.Add(this.docFilterControl);
				this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
				this.layoutControl1.Location = new System.Drawing.Point(2, 2);
				this.layoutControl1.Name = "layoutControl1";
				this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(640, 292, 250, 350);
				this.layoutControl1.Root = this.layoutControlGroup1;
				this.layoutControl1.Size = new System.Drawing.Size(646, 596);
				this.layoutControl1.TabIndex = 3;
				this.layoutControl1.Text = "layoutControl1";
				// 
				// gridControl1
				// 
				this.gridControl1.Location = new System.Drawing.Point(12, 64);
				this.gridControl1.MainView = this.gridView1;
				this.gridControl1.Name = "gridControl1";
				this.gridControl1.Size = new System.Drawing.Size(622, 520);
				this.gridControl1.TabIndex = 8;
				this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
				// 
				// gridView1
				// 
				this.gridView1.AllowEditColumnCaption = true;
				this.gridView1.AutoSaveAndRestoreLayout = false;
				this.gridView1.GridControl = this.gridControl1;
				this.gridView1.LayoutName = "SysaVelBaseForm.gridControl1.gridView1";
				this.gridView1.Name = "gridView1";
				this.gridView1.OptionsBehavior.AllowIncrementalSearch = true;
				this.gridView1.OptionsBehavior.Editable = false;
				this.gridView1.OptionsLayout.Columns.StoreAllOptions = true;
				this.gridView1.OptionsLayout.LayoutVersion = "10.0.30319.1";
				this.gridView1.OptionsView.ShowGroupPanel = false;
				// 
				// advFilterControl
				// 
				this.advFilterControl.Location = new System.Drawing.Point(12, 36);
				this.advFilterControl.Name = "advFilterControl";
				this.advFilterControl.Size = new System.Drawing.Size(598, 20);
				this.advFilterControl.TabIndex = 7;
				// 
				// docFilterControl
				// 
				this.docFilterControl.Location = new System.Drawing.Point(12, 12);
				this.docFilterControl.Name = "docFilterControl";
				this.docFilterControl.Size = new System.Drawing.Size(622, 20);
				this.docFilterControl.TabIndex = 4;
				// 
				// layoutControlGroup1
				// 
				this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
				this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
				this.layoutControlGroup1.GroupBordersVisible = false;
				this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlGroup2,
            this.docFilter_lcg});
				this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
				this.layoutControlGroup1.Name = "Root";
				this.layoutControlGroup1.Size = new System.Drawing.Size(646, 596);
				this.layoutControlGroup1.Text = "Root";
				this.layoutControlGroup1.TextVisible = false;
				// 
				// layoutControlItem1
				// 
				this.layoutControlItem1.Control = this.gridControl1;
				this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
				this.layoutControlItem1.Location = new System.Drawing.Point(0, 52);
				this.layoutControlItem1.Name = "layoutControlItem1";
				this.layoutControlItem1.Size = new System.Drawing.Size(626, 524);
				this.layoutControlItem1.Text = "layoutControlItem1";
				this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
				this.layoutControlItem1.TextToControlDistance = 0;
				this.layoutControlItem1.TextVisible = false;
				// 
				// layoutControlGroup2
				// 
				this.layoutControlGroup2.CustomizationFormText = "Filters";
				this.layoutControlGroup2.ExpandButtonVisible = true;
				this.layoutControlGroup2.Expanded = false;
				this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.advFilter_lcg});
				this.layoutControlGroup2.Location = new System.Drawing.Point(0, 24);
				this.layoutControlGroup2.Name = "layoutControlGroup2";
				this.layoutControlGroup2.Size = new System.Drawing.Size(626, 28);
				this.layoutControlGroup2.Text = "More Filters";
				// 
				// advFilter_lcg
				// 
				this.advFilter_lcg.Control = this.advFilterControl;
				this.advFilter_lcg.CustomizationFormText = "advFilter_lcg";
				this.advFilter_lcg.Location = new System.Drawing.Point(0, 0);
				this.advFilter_lcg.Name = "advFilter_lcg";
				this.advFilter_lcg.Size = new System.Drawing.Size(602, 24);
				this.advFilter_lcg.Text = "advFilter_lcg";
				this.advFilter_lcg.TextLocation = DevExpress.Utils.Locations.Right;
				this.advFilter_lcg.TextSize = new System.Drawing.Size(0, 0);
				this.advFilter_lcg.TextToControlDistance = 0;
				this.advFilter_lcg.TextVisible = false;
				// 
				// docFilter_lcg
				// 
				this.docFilter_lcg.Control = this.docFilterControl;
				this.docFilter_lcg.CustomizationFormText = "layoutControlItem1";
				this.docFilter_lcg.Location = new System.Drawing.Point(0, 0);
				this.docFilter_lcg.Name = "docFilter_lcg";
				this.docFilter_lcg.Size = new System.Drawing.Size(626, 24);
				this.docFilter_lcg.Text = "docFilter_lcg";
				this.docFilter_lcg.TextLocation = DevExpress.Utils.Locations.Right;
				this.docFilter_lcg.TextSize = new System.Drawing.Size(0, 0);
				this.docFilter_lcg.TextToControlDistance = 0;
				this.docFilter_lcg.TextVisible = false;
				// 
				// CloseOutstandingPurchaseDocuments
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(800, 600);
				this.Controls.Add(this.panelControl2);
				this.Controls.Add(this.navBar);
				this.Name = "CloseOutstandingPurchaseDocuments";
				this.Text = "Batch Close Purchase Documents";
				((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
				this.panelControl2.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
				this.layoutControl1.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.advFilter_lcg)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.docFilter_lcg)).EndInit();
				this.ResumeLayout(false);

		   }

		#endregion

		/// <summary>
		/// These are the controls created in InitializeComponent; navBar and both filter controls
		/// must exist before the constructor's later steps use them.
		/// </summary>
		private DevExpress.XtraEditors.PanelControl panelControl2;
		private PelriNo.Base.Win.Controls.SysaVelGridControl gridControl1;
		private PelriNo.Base.Win.Controls.SysaVelGridView gridView1;
		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
		private GenericNavBar navBar;
		private LayoutControlGroup layoutControlGroup2;
		private LayoutControlItem advFilter_lcg;
		private LayoutControlItem docFilter_lcg;
	}
}
