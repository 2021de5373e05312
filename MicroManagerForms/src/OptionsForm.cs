/*
 * Edits a shared MicroManagerAppSettings object in a dialog. The constructor binds the three
 * hotkey combo boxes to lists from a HotKeyService and then copies the settings into the controls.
 * The prompt interval is shown in minutes but stored in milliseconds. Validation runs when focus
 * leaves the tab control and again on OK. Only a passing OK click writes the controls back into
 * the same settings object, and each checkbox enables or disables its companion text box.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using MicroManager.ServiceLibrary;

namespace MicroManagerForms
{
	/// <summary>
	/// Summary description for OptionsForm.
	/// </summary>
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControlOptions;
		private System.Windows.Forms.TabPage tabPageMain;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBoxPrompts;
		private System.Windows.Forms.CheckBox checkBoxPromptForActivityAtStartup;
		private System.Windows.Forms.CheckBox checkBoxPromptForActivityEvery;
		private System.Windows.Forms.TextBox textBoxPromptInterval;
		private System.Windows.Forms.CheckBox checkBoxPromptForActivityOnClose;
		private System.Windows.Forms.GroupBox groupBoxHistory;
		private System.Windows.Forms.CheckBox checkBoxRememberLastActivitiesEntered;
		private System.Windows.Forms.TextBox textBoxActivityHistoryRemembered;
		private System.Windows.Forms.CheckBox checkBoxShowLastActivityEnteredInTextBox;
		private System.Windows.Forms.Label labelHotkey;
		private System.Windows.Forms.ComboBox comboBoxHotkeyModifier1;
		private System.Windows.Forms.ComboBox comboBoxHotkeyCharacter;
		private System.Windows.Forms.ComboBox comboBoxHotkeyModifier2;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// Encapsulated (has a) fields
		private MicroManagerAppSettings settings = null;
		/// <summary>
		/// Supplies the hotkey lists bound below and the lookups by stored id used when loading.
		/// </summary>
		private HotKeyService hotkeyService = new HotKeyService();

		public OptionsForm(MicroManagerAppSettings settings)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set the data sources since we can do so dynamically
			comboBoxHotkeyModifier1.DataSource = new System.Collections.ArrayList(hotkeyService.AvailableHotKeyModifiers);
			// Each modifier combo gets its own ArrayList copy. Two combo boxes bound to one list
			// object share a binding position in WinForms, so choosing a modifier in one would
			// move the other.
			comboBoxHotkeyModifier2.DataSource = new System.Collections.ArrayList(hotkeyService.AvailableHotKeyModifiers);
			comboBoxHotkeyCharacter.DataSource = hotkeyService.AvailableHotKeys;

			// Set the display member and value.
			comboBoxHotkeyModifier1.DisplayMember = "Name";
			comboBoxHotkeyModifier2.DisplayMember = "Name";
			comboBoxHotkeyCharacter.DisplayMember = "Name";
			// These names must match properties on the bound items; saving reads the same
			// properties through casts of SelectedItem.
			comboBoxHotkeyModifier1.ValueMember = "Modifier";
			comboBoxHotkeyModifier2.ValueMember = "Modifier";
			comboBoxHotkeyCharacter.ValueMember = "Character";

			// Must follow the data-source setup, because selecting the hotkeys needs the bound
			// lists to already be in place.
			loadSettingsToForm(settings);
		}

		/// <summary>
		/// Loads the modelessly-passed values into the form
		/// </summary>
		/// <param name="settings">The passed in reference to the settings object</param>
		private void loadSettingsToForm(MicroManagerAppSettings settings)
		{
			// Hold a reference to the settings class
			this.settings = settings;

			// Set up the Main tab controls to reflect the settings
			checkBoxPromptForActivityAtStartup.Checked = this.settings.PromptAtStartupEnabled;

			checkBoxPromptForActivityEvery.Checked =  settings.PromptIntervalEnabled;
			// Floating-point division turns milliseconds into minutes, e.g. 900000 / 1000 / 60 =
			// 15, and 90000 gives "1.5".
			textBoxPromptInterval.Text = Convert.ToString(this.settings.PromptInterval / 1000d / 60d);
			// Set explicitly because assigning Checked its current value raises no CheckedChanged,
			// so the handler alone could leave the box enabled.
			textBoxPromptInterval.Enabled = checkBoxPromptForActivityEvery.Checked;

			checkBoxPromptForActivityOnClose.Checked = this.settings.PromptAtCloseEnabled;

			// Set up the History controls to reflect the settings
			checkBoxRememberLastActivitiesEntered.Checked = this.settings.RememberActivityHistoryEnabled;
			textBoxActivityHistoryRemembered.Text = Convert.ToString(this.settings.MaxActivityHistoryCount);
			// Same reason as the interval box: the enabled state is not left to CheckedChanged.
			textBoxActivityHistoryRemembered.Enabled = checkBoxRememberLastActivitiesEntered.Checked;

			checkBoxShowLastActivityEnteredInTextBox.Checked =  this.settings.ShowLastActivityEnteredEnabled;
			
			// Set up the Hotkeys to reflect the settings
			comboBoxHotkeyModifier1.SelectedItem = hotkeyService.getHotKeyModifierById(this.settings.HotKeyModifier1);
			// Selection is done by looking up the stored id, so the form shows the service's item
			// for that id.
			comboBoxHotkeyModifier2.SelectedItem = hotkeyService.getHotKeyModifierById(this.settings.HotKeyModifier2);
			comboBoxHotkeyCharacter.SelectedItem = hotkeyService.getHotKeyById(this.settings.HotKeyCharacter);
		}

		/// <summary>
		/// Saves the changes made on the form to the shared settings class
		/// </summary>
		private void saveFormChangesToSettings()
		{
			settings.PromptAtStartupEnabled = checkBoxPromptForActivityAtStartup.Checked;
			settings.PromptIntervalEnabled = checkBoxPromptForActivityEvery.Checked;
			// Converts minutes back to milliseconds, e.g. 15 * 60 * 1000 = 900000. An unchecked box
			// may hold any text, so the stored value is kept.
			if (checkBoxPromptForActivityEvery.Checked)
				settings.PromptInterval = Convert.ToDouble(textBoxPromptInterval.Text.Trim()) * 60 * 1000;
			settings.PromptAtCloseEnabled = checkBoxPromptForActivityOnClose.Checked;

			settings.RememberActivityHistoryEnabled = checkBoxRememberLastActivitiesEntered.Checked;
			// Like the interval, the count is parsed only while its box is checked.
			if (checkBoxRememberLastActivitiesEntered.Checked)
				settings.MaxActivityHistoryCount = Convert.ToInt32(textBoxActivityHistoryRemembered.Text.Trim());
			settings.ShowLastActivityEnteredEnabled = checkBoxShowLastActivityEnteredInTextBox.Checked;
			
			// The typed item's property is read directly rather than going through SelectedValue.
			settings.HotKeyModifier1 = ((HotKeyModifier) comboBoxHotkeyModifier1.SelectedItem).Modifier;
			settings.HotKeyModifier2 = ((HotKeyModifier) comboBoxHotkeyModifier2.SelectedItem).Modifier;
			settings.HotKeyCharacter = ((HotKey) comboBoxHotkeyCharacter.SelectedItem).Character;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.tabControlOptions = new System.Windows.Forms.TabControl();
			this.tabPageMain = new System.Windows.Forms.TabPage();
			this.groupBoxHistory = new System.Windows.Forms.GroupBox();
			this.textBoxActivityHistoryRemembered = new System.Windows.Forms.TextBox();
			this.checkBoxShowLastActivityEnteredInTextBox = new System.Windows.Forms.CheckBox();
			this.checkBoxRememberLastActivitiesEntered = new System.Windows.Forms.CheckBox();
			this.groupBoxPrompts = new System.Windows.Forms.GroupBox();
			this.comboBoxHotkeyCharacter = new System.Windows.Forms.ComboBox();
			this.comboBoxHotkeyModifier1 = new System.Windows.Forms.ComboBox();
			this.labelHotkey = new System.Windows.Forms.Label();
			this.textBoxPromptInterval = new System.Windows.Forms.TextBox();
			this.checkBoxPromptForActivityOnClose = new System.Windows.Forms.CheckBox();
			this.checkBoxPromptForActivityEvery = new System.Windows.Forms.CheckBox();
			this.checkBoxPromptForActivityAtStartup = new System.Windows.Forms.CheckBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.comboBoxHotkeyModifier2 = new System.Windows.Forms.ComboBox();
			this.tabControlOptions.SuspendLayout();
			this.tabPageMain.SuspendLayout();
			this.groupBoxHistory.SuspendLayout();
			this.groupBoxPrompts.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlOptions
			// 
			this.tabControlOptions.Controls.Add(this.tabPageMain);
			this.tabControlOptions.Location = new System.Drawing.Point(8, 8);
			this.tabControlOptions.Name = "tabControlOptions";
			this.tabControlOptions.SelectedIndex = 0;
			this.tabControlOptions.Size = new System.Drawing.Size(432, 272);
			this.tabControlOptions.TabIndex = 0;
			this.tabControlOptions.Validating += new System.ComponentModel.CancelEventHandler(this.tabControlOptions_Validating);
			// 
			// tabPageMain
			// 
			this.tabPageMain.Controls.Add(this.groupBoxHistory);
			this.tabPageMain.Controls.Add(this.groupBoxPrompts);
			this.tabPageMain.Location = new System.Drawing.Point(4, 22);
			this.tabPageMain.Name = "tabPageMain";
			this.tabPageMain.Size = new System.Drawing.Size(424, 246);
			this.tabPageMain.TabIndex = 0;
			this.tabPageMain.Text = "Main";
			// 
			// groupBoxHistory
			// 
			this.groupBoxHistory.Controls.Add(this.textBoxActivityHistoryRemembered);
			this.groupBoxHistory.Controls.Add(this.checkBoxShowLastActivityEnteredInTextBox);
			this.groupBoxHistory.Controls.Add(this.checkBoxRememberLastActivitiesEntered);
			this.groupBoxHistory.Location = new System.Drawing.Point(8, 152);
			this.groupBoxHistory.Name = "groupBoxHistory";
			this.groupBoxHistory.Size = new System.Drawing.Size(408, 88);
			this.groupBoxHistory.TabIndex = 1;
			this.groupBoxHistory.TabStop = false;
			this.groupBoxHistory.Text = "History";
			// 
			// textBoxActivityHistoryRemembered
			// 
			this.textBoxActivityHistoryRemembered.Location = new System.Drawing.Point(104, 16);
			this.textBoxActivityHistoryRemembered.Name = "textBoxActivityHistoryRemembered";
			this.textBoxActivityHistoryRemembered.Size = new System.Drawing.Size(48, 20);
			this.textBoxActivityHistoryRemembered.TabIndex = 1;
			this.textBoxActivityHistoryRemembered.Text = "";
			// 
			// checkBoxShowLastActivityEnteredInTextBox
			// 
			this.checkBoxShowLastActivityEnteredInTextBox.Location = new System.Drawing.Point(8, 40);
			this.checkBoxShowLastActivityEnteredInTextBox.Name = "checkBoxShowLastActivityEnteredInTextBox";
			this.checkBoxShowLastActivityEnteredInTextBox.Size = new System.Drawing.Size(248, 24);
			this.checkBoxShowLastActivityEnteredInTextBox.TabIndex = 2;
			this.checkBoxShowLastActivityEnteredInTextBox.Text = "Show last activity entered in text box";
			// 
			// checkBoxRememberLastActivitiesEntered
			// 
			this.checkBoxRememberLastActivitiesEntered.Location = new System.Drawing.Point(8, 16);
			this.checkBoxRememberLastActivitiesEntered.Name = "checkBoxRememberLastActivitiesEntered";
			this.checkBoxRememberLastActivitiesEntered.Size = new System.Drawing.Size(317, 24);
			this.checkBoxRememberLastActivitiesEntered.TabIndex = 0;
			this.checkBoxRememberLastActivitiesEntered.Text = "Remember last                  activities entered";
			this.checkBoxRememberLastActivitiesEntered.CheckedChanged += new System.EventHandler(this.checkBoxRememberLastActivitiesEntered_CheckedChanged);
			// 
			// groupBoxPrompts
			// 
			this.groupBoxPrompts.Controls.Add(this.comboBoxHotkeyModifier2);
			this.groupBoxPrompts.Controls.Add(this.comboBoxHotkeyCharacter);
			this.groupBoxPrompts.Controls.Add(this.comboBoxHotkeyModifier1);
			this.groupBoxPrompts.Controls.Add(this.labelHotkey);
			this.groupBoxPrompts.Controls.Add(this.textBoxPromptInterval);
			this.groupBoxPrompts.Controls.Add(this.checkBoxPromptForActivityOnClose);
			this.groupBoxPrompts.Controls.Add(this.checkBoxPromptForActivityEvery);
			this.groupBoxPrompts.Controls.Add(this.checkBoxPromptForActivityAtStartup);
			this.groupBoxPrompts.Location = new System.Drawing.Point(8, 8);
			this.groupBoxPrompts.Name = "groupBoxPrompts";
			this.groupBoxPrompts.Size = new System.Drawing.Size(408, 136);
			this.groupBoxPrompts.TabIndex = 0;
			this.groupBoxPrompts.TabStop = false;
			this.groupBoxPrompts.Text = "Prompts";
			// 
			// comboBoxHotkeyCharacter
			// 
			this.comboBoxHotkeyCharacter.Items.AddRange(new object[] {
																		 "A",
																		 "B",
																		 "C",
																		 "D",
																		 "E",
																		 "F",
																		 "G",
																		 "H",
																		 "I",
																		 "J",
																		 "K",
																		 "L",
																		 "M",
																		 "N",
																		 "O",
																		 "P",
																		 "Q",
																		 "R",
																		 "S",
																		 "T",
																		 "U",
																		 "V",
																		 "W",
																		 "X",
																		 "Y",
																		 "Z"});
			this.comboBoxHotkeyCharacter.Location = new System.Drawing.Point(232, 96);
			this.comboBoxHotkeyCharacter.Name = "comboBoxHotkeyCharacter";
			this.comboBoxHotkeyCharacter.Size = new System.Drawing.Size(64, 21);
			this.comboBoxHotkeyCharacter.TabIndex = 7;
			// 
			// comboBoxHotkeyModifier1
			// 
			this.comboBoxHotkeyModifier1.Items.AddRange(new object[] {
																		 "Alt",
																		 "Win",
																		 "Shift",
																		 "Control"});
			this.comboBoxHotkeyModifier1.Location = new System.Drawing.Point(72, 96);
			this.comboBoxHotkeyModifier1.Name = "comboBoxHotkeyModifier1";
			this.comboBoxHotkeyModifier1.Size = new System.Drawing.Size(64, 21);
			this.comboBoxHotkeyModifier1.TabIndex = 5;
			// 
			// labelHotkey
			// 
			this.labelHotkey.Location = new System.Drawing.Point(8, 96);
			this.labelHotkey.Name = "labelHotkey";
			this.labelHotkey.Size = new System.Drawing.Size(64, 23);
			this.labelHotkey.TabIndex = 4;
			this.labelHotkey.Text = "Hotkey:";
			// 
			// textBoxPromptInterval
			// 
			this.textBoxPromptInterval.Location = new System.Drawing.Point(152, 40);
			this.textBoxPromptInterval.Name = "textBoxPromptInterval";
			this.textBoxPromptInterval.Size = new System.Drawing.Size(48, 20);
			this.textBoxPromptInterval.TabIndex = 2;
			this.textBoxPromptInterval.Text = "";
			// 
			// checkBoxPromptForActivityOnClose
			// 
			this.checkBoxPromptForActivityOnClose.Location = new System.Drawing.Point(8, 64);
			this.checkBoxPromptForActivityOnClose.Name = "checkBoxPromptForActivityOnClose";
			this.checkBoxPromptForActivityOnClose.Size = new System.Drawing.Size(208, 24);
			this.checkBoxPromptForActivityOnClose.TabIndex = 3;
			this.checkBoxPromptForActivityOnClose.Text = "Prompt for activity on close";
			// 
			// checkBoxPromptForActivityEvery
			// 
			this.checkBoxPromptForActivityEvery.Location = new System.Drawing.Point(8, 40);
			this.checkBoxPromptForActivityEvery.Name = "checkBoxPromptForActivityEvery";
			this.checkBoxPromptForActivityEvery.Size = new System.Drawing.Size(320, 24);
			this.checkBoxPromptForActivityEvery.TabIndex = 1;
			this.checkBoxPromptForActivityEvery.Text = "Prompt for activity every                   minutes";
			this.checkBoxPromptForActivityEvery.CheckedChanged += new System.EventHandler(this.checkBoxPromptForActivityEvery_CheckedChanged);
			// 
			// checkBoxPromptForActivityAtStartup
			// 
			this.checkBoxPromptForActivityAtStartup.Location = new System.Drawing.Point(8, 16);
			this.checkBoxPromptForActivityAtStartup.Name = "checkBoxPromptForActivityAtStartup";
			this.checkBoxPromptForActivityAtStartup.Size = new System.Drawing.Size(208, 24);
			this.checkBoxPromptForActivityAtStartup.TabIndex = 0;
			this.checkBoxPromptForActivityAtStartup.Text = "Prompt for activity at startup";
			// 
			// buttonCancel
			// 
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(360, 288);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(272, 288);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// comboBoxHotkeyModifier2
			// 
			this.comboBoxHotkeyModifier2.Location = new System.Drawing.Point(152, 96);
			this.comboBoxHotkeyModifier2.Name = "comboBoxHotkeyModifier2";
			this.comboBoxHotkeyModifier2.Size = new System.Drawing.Size(64, 21);
			this.comboBoxHotkeyModifier2.TabIndex = 8;
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(448, 315);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.tabControlOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.tabControlOptions.ResumeLayout(false);
			this.tabPageMain.ResumeLayout(false);
			this.groupBoxHistory.ResumeLayout(false);
			this.groupBoxPrompts.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs when focus leaves the tab control. Cancel skips it, since it has CausesValidation
		/// off.
		/// </summary>
		private void tabControlOptions_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string errorMessage = null;
			string caption = "Error";
			
			// The interval is checked first, and only the first failing field's message is shown.
			if (!validateTextBoxPromptInterval())
				errorMessage = "Please enter a prompt interval greater than zero";
			else if (!validateTextBoxActivityHistoryRemembered())
				errorMessage = "Please enter a history remembered count greater than 1";

			if (errorMessage != null)
			{
				MessageBox.Show(this, errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Cancelling keeps focus in the tab control, so the click on OK does not go through
				// and nothing is saved.
				e.Cancel = true;
			}
		}

		private bool validateTextBoxPromptInterval()
		{
			// The minimum is exclusive, so 0 is refused and 0.5 minutes passes.
			return validateCheckboxWithNumericTextBox(checkBoxPromptForActivityEvery, textBoxPromptInterval, 0);
		}

		/// <summary>
		/// The count is stored as a whole number, so a checked box refuses a fraction too.
		/// </summary>
		private bool validateTextBoxActivityHistoryRemembered()
		{
			int count;
			// The shared check with an exclusive minimum of 1 needs more than 1. "1.5" passes it
			// but fails the integer parse, so a checked box needs a whole number of at least 2.
			return validateCheckboxWithNumericTextBox(checkBoxRememberLastActivitiesEntered, textBoxActivityHistoryRemembered, 1)
				&& (!checkBoxRememberLastActivitiesEntered.Checked || Int32.TryParse(textBoxActivityHistoryRemembered.Text.Trim(), out count));
		}

		/// <summary>
		/// An unchecked box passes whatever its text. A checked box needs non-empty text that
		/// converts to a double strictly above minValue. The length test uses untrimmed text, so "
		/// " reaches the conversion as an empty string, throws, and is refused.
		/// </summary>
		private bool validateCheckboxWithNumericTextBox(CheckBox checkbox, TextBox textbox, double minValue)
		{
			bool isValid = false;

			// Allow empty fields if checkbox is unchecked, otherwise must validate interval is positive
			if (!checkbox.Checked)
				isValid = true;
			else if (checkbox.Checked && textbox.Text.Length == 0)
				isValid = false;
			else if (checkbox.Checked)
			{
				// Verify we're dealing with a number by trying to convert to a Double
				try
				{
					Double testConversion = Convert.ToDouble(textbox.Text.Trim());

					if (testConversion > minValue)
						isValid = true;
				}
					// Ignore the exception, just assume conversion failed
				catch
				{
					isValid = false;
				}
			}

			return isValid;
		}
		
		private void checkBoxPromptForActivityEvery_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the interval box editable only while interval prompting is on.
			textBoxPromptInterval.Enabled = ((CheckBox) sender).Checked;
		}

		private void checkBoxRememberLastActivitiesEntered_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the count box editable only while history is remembered.
			textBoxActivityHistoryRemembered.Enabled = ((CheckBox) sender).Checked;
		}

		/// <summary>
		/// The shared settings are written on OK alone, so Cancel leaves them as they were. The
		/// checks are asked again, since a click can come without focus leaving the tab control.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The && stops at the first failure, so nothing is saved unless both checks pass.
			if (validateTextBoxPromptInterval() && validateTextBoxActivityHistoryRemembered())
				saveFormChangesToSettings();
		}
	}
}
