/*
 * Collects a new project's name, business code, description and enabled flag, and hands the
 * project to the ProjectService it was given. OK builds a fresh Project from the controls and
 * rejects it with a warning if the name is empty. Otherwise it calls createProject and closes the
 * dialog with OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MicroManager.ServiceLibrary;

namespace MicroManagerForms
{
	public class NewProjectForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxProjectSettings;
		/// <summary>
		/// Starts checked, so a new project is enabled unless the user clears it.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxProjectEnabled;
		private System.Windows.Forms.TextBox textBoxProjectDescription;
		private System.Windows.Forms.Label labelProjectDescription;
		private System.Windows.Forms.TextBox textBoxProjectBusinessCode;
		private System.Windows.Forms.Label labelBusinessCode;
		private System.Windows.Forms.TextBox textBoxProjectName;
		private System.Windows.Forms.Label labelProjectName;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Supplied by the opening form and used only to create the project.
		/// </summary>
		private MicroManager.ServiceLibrary.ProjectService projectService = null;

		public NewProjectForm(MicroManager.ServiceLibrary.ProjectService projectService)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.projectService = projectService;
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
			this.groupBoxProjectSettings = new System.Windows.Forms.GroupBox();
			this.checkBoxProjectEnabled = new System.Windows.Forms.CheckBox();
			this.textBoxProjectDescription = new System.Windows.Forms.TextBox();
			this.labelProjectDescription = new System.Windows.Forms.Label();
			this.textBoxProjectBusinessCode = new System.Windows.Forms.TextBox();
			this.labelBusinessCode = new System.Windows.Forms.Label();
			this.textBoxProjectName = new System.Windows.Forms.TextBox();
			this.labelProjectName = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxProjectSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxProjectSettings
			// 
			this.groupBoxProjectSettings.Controls.Add(this.checkBoxProjectEnabled);
			this.groupBoxProjectSettings.Controls.Add(this.textBoxProjectDescription);
			this.groupBoxProjectSettings.Controls.Add(this.labelProjectDescription);
			this.groupBoxProjectSettings.Controls.Add(this.textBoxProjectBusinessCode);
			this.groupBoxProjectSettings.Controls.Add(this.labelBusinessCode);
			this.groupBoxProjectSettings.Controls.Add(this.textBoxProjectName);
			this.groupBoxProjectSettings.Controls.Add(this.labelProjectName);
			this.groupBoxProjectSettings.Location = new System.Drawing.Point(8, 8);
			this.groupBoxProjectSettings.Name = "groupBoxProjectSettings";
			this.groupBoxProjectSettings.Size = new System.Drawing.Size(344, 192);
			this.groupBoxProjectSettings.TabIndex = 13;
			this.groupBoxProjectSettings.TabStop = false;
			this.groupBoxProjectSettings.Text = "New Project Settings";
			// 
			// checkBoxProjectEnabled
			// 
			this.checkBoxProjectEnabled.Checked = true;
			this.checkBoxProjectEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxProjectEnabled.Location = new System.Drawing.Point(16, 160);
			this.checkBoxProjectEnabled.Name = "checkBoxProjectEnabled";
			this.checkBoxProjectEnabled.TabIndex = 17;
			this.checkBoxProjectEnabled.Text = "Enabled";
			// 
			// textBoxProjectDescription
			// 
			this.textBoxProjectDescription.Location = new System.Drawing.Point(100, 80);
			this.textBoxProjectDescription.Multiline = true;
			this.textBoxProjectDescription.Name = "textBoxProjectDescription";
			this.textBoxProjectDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxProjectDescription.Size = new System.Drawing.Size(240, 72);
			this.textBoxProjectDescription.TabIndex = 16;
			this.textBoxProjectDescription.Text = "";
			// 
			// labelProjectDescription
			// 
			this.labelProjectDescription.Location = new System.Drawing.Point(12, 80);
			this.labelProjectDescription.Name = "labelProjectDescription";
			this.labelProjectDescription.TabIndex = 15;
			this.labelProjectDescription.Text = "Description:";
			// 
			// textBoxProjectBusinessCode
			// 
			this.textBoxProjectBusinessCode.Location = new System.Drawing.Point(100, 56);
			this.textBoxProjectBusinessCode.Name = "textBoxProjectBusinessCode";
			this.textBoxProjectBusinessCode.Size = new System.Drawing.Size(240, 20);
			this.textBoxProjectBusinessCode.TabIndex = 14;
			this.textBoxProjectBusinessCode.Text = "";
			// 
			// labelBusinessCode
			// 
			this.labelBusinessCode.Location = new System.Drawing.Point(12, 56);
			this.labelBusinessCode.Name = "labelBusinessCode";
			this.labelBusinessCode.TabIndex = 13;
			this.labelBusinessCode.Text = "Business Code:";
			// 
			// textBoxProjectName
			// 
			this.textBoxProjectName.Location = new System.Drawing.Point(100, 32);
			this.textBoxProjectName.Name = "textBoxProjectName";
			this.textBoxProjectName.Size = new System.Drawing.Size(240, 20);
			this.textBoxProjectName.TabIndex = 12;
			this.textBoxProjectName.Text = "";
			// 
			// labelProjectName
			// 
			this.labelProjectName.Location = new System.Drawing.Point(12, 32);
			this.labelProjectName.Name = "labelProjectName";
			this.labelProjectName.Size = new System.Drawing.Size(40, 23);
			this.labelProjectName.TabIndex = 11;
			this.labelProjectName.Text = "Name:";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(272, 208);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 14;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(192, 208);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 15;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// NewProjectForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(360, 241);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupBoxProjectSettings);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewProjectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add New Project";
			this.groupBoxProjectSettings.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The save runs from OK alone, so Cancel adds nothing. OK closes the dialog only once the
		/// project is saved.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (this.saveNewProjectSettings())
			{
				// The OK button carries no DialogResult of its own, so setting it here is what
				// ends ShowDialog and returns OK to the caller.
				this.DialogResult = DialogResult.OK;
			}
		}

		private bool saveNewProjectSettings()
		{
			bool success = false;
			MicroManager.ServiceLibrary.Project project = this.createProjectFromInputs();
			// Only an empty or null name is refused: a name of spaces, such as "  " with Length 2,
			// passes, and business code and description may be blank.
			if ((project.Name != null) 
				&& (project.Name.Length > 0))
			{
				this.projectService.createProject(project);
				success = true;
			}
			else 
			{
				// The dialog stays open with its inputs kept, so the user can add a name and press
				// OK again.
				MessageBox.Show(this, "Please enter at least a project name", "Enter Project Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				success = false;
			}
			return success;
		}

		private MicroManager.ServiceLibrary.Project createProjectFromInputs()
		{
			MicroManager.ServiceLibrary.Project project = new MicroManager.ServiceLibrary.Project();
			project.Name = this.textBoxProjectName.Text;
			project.BusinessId = this.textBoxProjectBusinessCode.Text;
			project.Description = this.textBoxProjectDescription.Text;
			project.Enabled = this.checkBoxProjectEnabled.Checked;
			return project;
		}
	}
}
