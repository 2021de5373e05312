/*
 * Lets the user choose a year and a month that hold activities, plus a CSV path, and then has
 * ReportService write that month's export. The constructor fills the year list, and each year
 * selection refills the month list, so the listed months always belong to the chosen year. Export
 * checks the choices and calls createExportFile. It sets DialogResult OK only when that call
 * returns; failures are shown and the dialog stays open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MicroManager.ServiceLibrary;

namespace MicroManagerForms
{
	/// <summary>
	/// Dialog that exports one month of activities to a CSV timesheet. The years and months
	/// offered are those that hold activities.
	/// </summary>
	public class ExportWizardForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelYear;
		private System.Windows.Forms.ComboBox comboBoxYear;
		private System.Windows.Forms.Label labelMonth;
		private System.Windows.Forms.ComboBox comboBoxMonth;
		private System.Windows.Forms.Label labelExportFile;
		private System.Windows.Forms.TextBox textBoxExportFile;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.CheckBox checkBoxOpenExportFile;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.SaveFileDialog saveFileDialogExport;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Created once in the constructor and shared by the year list and the export.
		/// </summary>
		private ReportService reportService = null;

		public ExportWizardForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must be set before initYearList, which reads the years from it.
			this.reportService = new ReportService();
			initYearList();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelYear = new System.Windows.Forms.Label();
			this.comboBoxYear = new System.Windows.Forms.ComboBox();
			this.labelMonth = new System.Windows.Forms.Label();
			this.comboBoxMonth = new System.Windows.Forms.ComboBox();
			this.labelExportFile = new System.Windows.Forms.Label();
			this.textBoxExportFile = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.checkBoxOpenExportFile = new System.Windows.Forms.CheckBox();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.saveFileDialogExport = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// labelYear
			// 
			this.labelYear.Location = new System.Drawing.Point(8, 16);
			this.labelYear.Name = "labelYear";
			this.labelYear.Size = new System.Drawing.Size(64, 23);
			this.labelYear.TabIndex = 0;
			this.labelYear.Text = "Year:";
			// 
			// comboBoxYear
			// 
			this.comboBoxYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxYear.Location = new System.Drawing.Point(80, 16);
			this.comboBoxYear.Name = "comboBoxYear";
			this.comboBoxYear.Size = new System.Drawing.Size(96, 21);
			this.comboBoxYear.TabIndex = 1;
			this.comboBoxYear.SelectedIndexChanged += new System.EventHandler(this.comboBoxYear_SelectedIndexChanged);
			// 
			// labelMonth
			// 
			this.labelMonth.Location = new System.Drawing.Point(8, 48);
			this.labelMonth.Name = "labelMonth";
			this.labelMonth.Size = new System.Drawing.Size(64, 23);
			this.labelMonth.TabIndex = 2;
			this.labelMonth.Text = "Month:";
			// 
			// comboBoxMonth
			// 
			this.comboBoxMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMonth.Location = new System.Drawing.Point(80, 48);
			this.comboBoxMonth.Name = "comboBoxMonth";
			this.comboBoxMonth.Size = new System.Drawing.Size(96, 21);
			this.comboBoxMonth.TabIndex = 3;
			// 
			// labelExportFile
			// 
			this.labelExportFile.Location = new System.Drawing.Point(8, 80);
			this.labelExportFile.Name = "labelExportFile";
			this.labelExportFile.Size = new System.Drawing.Size(64, 23);
			this.labelExportFile.TabIndex = 4;
			this.labelExportFile.Text = "Export to:";
			// 
			// textBoxExportFile
			// 
			this.textBoxExportFile.Location = new System.Drawing.Point(80, 80);
			this.textBoxExportFile.Name = "textBoxExportFile";
			this.textBoxExportFile.Size = new System.Drawing.Size(224, 20);
			this.textBoxExportFile.TabIndex = 5;
			this.textBoxExportFile.Text = "";
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(312, 80);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.TabIndex = 6;
			this.buttonBrowse.Text = "Browse...";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// checkBoxOpenExportFile
			// 
			this.checkBoxOpenExportFile.Location = new System.Drawing.Point(80, 112);
			this.checkBoxOpenExportFile.Name = "checkBoxOpenExportFile";
			this.checkBoxOpenExportFile.Size = new System.Drawing.Size(224, 24);
			this.checkBoxOpenExportFile.TabIndex = 7;
			this.checkBoxOpenExportFile.Text = "Open the file after export";
			// 
			// buttonExport
			// 
			this.buttonExport.Location = new System.Drawing.Point(232, 152);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.TabIndex = 8;
			this.buttonExport.Text = "Export";
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(312, 152);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "Cancel";
			// 
			// saveFileDialogExport
			// 
			this.saveFileDialogExport.DefaultExt = "csv";
			this.saveFileDialogExport.Filter = "CSV files (*.csv)|*.csv";
			this.saveFileDialogExport.Title = "Export To";
			// 
			// ExportWizardForm
			// 
			this.AcceptButton = this.buttonExport;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(394, 185);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonExport);
			this.Controls.Add(this.checkBoxOpenExportFile);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textBoxExportFile);
			this.Controls.Add(this.labelExportFile);
			this.Controls.Add(this.comboBoxMonth);
			this.Controls.Add(this.labelMonth);
			this.Controls.Add(this.comboBoxYear);
			this.Controls.Add(this.labelYear);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportWizardForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists the years that hold activities, and selects the first.
		/// </summary>
		private void initYearList()
		{
			this.comboBoxYear.DisplayMember = "Year";
			// Items are ActivityYear objects shown by their Year property; when there are no
			// years, both lists stay empty.
			this.comboBoxYear.Items.AddRange(this.reportService.getReportYears().ToArray());
			if (this.comboBoxYear.Items.Count >= 1)
			{
				// Setting the index raises SelectedIndexChanged, which fills the month list for
				// the first year.
				this.comboBoxYear.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Lists the months of the chosen year, and selects the first.
		/// </summary>
		private void comboBoxYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing first keeps the months of an earlier year out of the list.
			this.comboBoxMonth.Items.Clear();
			this.comboBoxMonth.DisplayMember = "Name";
			this.comboBoxMonth.Items.AddRange(((ActivityYear)this.comboBoxYear.SelectedItem).Months);
			this.comboBoxMonth.SelectedIndex = 0;
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			if (this.saveFileDialogExport.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				this.textBoxExportFile.Text = this.saveFileDialogExport.FileName;
			}
		}

		/// <summary>
		/// Writes the export file; on a missing choice or a failed export the dialog stays open.
		/// </summary>
		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			ActivityYear year = (ActivityYear)this.comboBoxYear.SelectedItem;
			ActivityMonth month = (ActivityMonth)this.comboBoxMonth.SelectedItem;
			string exportFile = this.textBoxExportFile.Text.Trim();
			// A month can only be picked from the selected year, so a non-null month means a year
			// is set too.
			if (month == null || exportFile.Length == 0)
			{
				MessageBox.Show(this, "Please choose a month and a file to export to.", "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			try
			{
				// The month number comes before the year; the checkbox decides whether the written
				// file is opened.
				this.reportService.createExportFile(exportFile, this.checkBoxOpenExportFile.Checked, month.Number, year.Year);
			}
			catch (Exception error)
			{
				// Any exception is reported by its message, and returning here skips setting
				// DialogResult.
				MessageBox.Show(this, error.Message, "Export", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			MessageBox.Show(this, "Export complete: " + exportFile, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
			// On a modal form this closes the dialog and returns OK to the caller.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
