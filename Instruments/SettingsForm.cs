/// <summary>
/// A modal settings dialog that stores two drop-down choices and one check box under a single INI
/// section, whose section string is the same value used as the form's Name. The Load event fills
/// the controls from the INI, using built-in defaults for missing keys. OK writes all three values
/// back and closes. Cancel closes without writing. The info button opens a child dialog modally.
/// </summary>
public sealed class SettingsForm : System.Windows.Forms.Form
{
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.Button okButton;

	private System.Windows.Forms.Button cancelButton;

	private System.Windows.Forms.GroupBox selectionGroupBox;

	private System.Windows.Forms.ComboBox secondComboBox;

	private System.Windows.Forms.Label secondLabel;

	private System.Windows.Forms.ComboBox firstComboBox;

	private System.Windows.Forms.Label firstLabel;

	private System.Windows.Forms.Button infoButton;

	private System.Windows.Forms.GroupBox optionsGroupBox;

	private System.Windows.Forms.CheckBox optionCheckBox;

	public SettingsForm()
	{
		InitializeComponent();
	}

	private void SaveSettings()
	{
		// Each value is stored as the control's display text, so LoadSettings can assign it
		// straight back to Text.
		Utility.IniFiles.WriteInstrumentIni(v.dt(586874293), v.dt(586874276), firstComboBox.Text);
		Utility.IniFiles.WriteInstrumentIni(v.dt(586874293), v.dt(586874251), secondComboBox.Text);
		// bool.ToString writes "True" or "False", which LoadSettings reads back.
		Utility.IniFiles.WriteInstrumentIni(v.dt(586874293), v.dt(586874361), optionCheckBox.Checked.ToString());
	}

	/// <summary>
	/// A null read means the key is absent, so the default is used.
	/// </summary>
	private void LoadSettings()
	{
		// Each key is read twice, once for the null test and again for the value.
		if (Utility.IniFiles.ReadInstrumentIni(v.dt(586874293), v.dt(586874276)) != null)
		{
			firstComboBox.Text = Utility.IniFiles.ReadInstrumentIni(v.dt(586874293), v.dt(586874276));
		}
		else
		{
			// The default is the first entry of the item list that both combo boxes share.
			firstComboBox.Text = v.dt(586874351);
		}
		if (Utility.IniFiles.ReadInstrumentIni(v.dt(586874293), v.dt(586874251)) != null)
		{
			secondComboBox.Text = Utility.IniFiles.ReadInstrumentIni(v.dt(586874293), v.dt(586874251));
		}
		else
		{
			// The default is the second entry of that shared list.
			secondComboBox.Text = v.dt(586874343);
		}
		if (Utility.IniFiles.ReadInstrumentIni(v.dt(586874293), v.dt(586874361)) != null)
		{
			// Convert.ToBoolean throws FormatException for stored text other than "True" or
			// "False".
			optionCheckBox.Checked = System.Convert.ToBoolean(Utility.IniFiles.ReadInstrumentIni(v.dt(586874293), v.dt(586874361)));
		}
		else
		{
			// This matches the checked state set in InitializeComponent.
			optionCheckBox.Checked = true;
		}
	}

	private void OkButton_Click(object sender, System.EventArgs e)
	{
		// Saving runs before Close, so the INI holds the new values once the dialog is gone.
		SaveSettings();
		Close();
	}

	private void CancelButton_Click(object sender, System.EventArgs e)
	{
		// Nothing is written, so the INI keeps its earlier values.
		Close();
	}

	/// <summary>
	/// Loads once, when the dialog is first shown, so edits survive a return of focus, such as
	/// after the info dialog closes, until OK stores them.
	/// </summary>
	private void SettingsForm_Load(object sender, System.EventArgs e)
	{
		LoadSettings();
	}

	private void InfoButton_Click(object sender, System.EventArgs e)
	{
		ChildDialog dialog = new ChildDialog();
		dialog.ShowDialog();
		// ShowDialog does not dispose the form on close.
		dialog.Dispose();
	}

	protected override void Dispose(bool disposing)
	{
		// InitializeComponent never assigns components, so this null check guards the call.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		okButton = new System.Windows.Forms.Button();
		cancelButton = new System.Windows.Forms.Button();
		selectionGroupBox = new System.Windows.Forms.GroupBox();
		secondComboBox = new System.Windows.Forms.ComboBox();
		secondLabel = new System.Windows.Forms.Label();
		firstComboBox = new System.Windows.Forms.ComboBox();
		firstLabel = new System.Windows.Forms.Label();
		infoButton = new System.Windows.Forms.Button();
		optionsGroupBox = new System.Windows.Forms.GroupBox();
		optionCheckBox = new System.Windows.Forms.CheckBox();
		selectionGroupBox.SuspendLayout();
		optionsGroupBox.SuspendLayout();
		this.SuspendLayout();
		okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		okButton.Location = new System.Drawing.Point(12, 162);
		okButton.Name = v.dt(586874335);
		okButton.Size = new System.Drawing.Size(79, 27);
		okButton.TabIndex = 0;
		okButton.Text = v.dt(586874325);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += new System.EventHandler(OkButton_Click);
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Location = new System.Drawing.Point(216, 162);
		cancelButton.Name = v.dt(586874304);
		cancelButton.Size = new System.Drawing.Size(81, 29);
		cancelButton.TabIndex = 1;
		cancelButton.Text = v.dt(586874162);
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += new System.EventHandler(CancelButton_Click);
		selectionGroupBox.Controls.Add(secondComboBox);
		selectionGroupBox.Controls.Add(secondLabel);
		selectionGroupBox.Controls.Add(firstComboBox);
		selectionGroupBox.Controls.Add(firstLabel);
		selectionGroupBox.Location = new System.Drawing.Point(12, 12);
		selectionGroupBox.Name = v.dt(586874159);
		selectionGroupBox.Size = new System.Drawing.Size(285, 60);
		selectionGroupBox.TabIndex = 4;
		selectionGroupBox.TabStop = false;
		selectionGroupBox.Text = v.dt(586874143);
		secondComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		secondComboBox.FormattingEnabled = true;
		secondComboBox.Items.AddRange(new object[8]
		{
			v.dt(586874351),
			v.dt(586874343),
			v.dt(586874121),
			v.dt(586874113),
			v.dt(586874233),
			v.dt(586874225),
			v.dt(586874217),
			v.dt(586874209)
		});
		secondComboBox.Location = new System.Drawing.Point(230, 21);
		secondComboBox.MaxDropDownItems = 3;
		secondComboBox.Name = v.dt(586874201);
		secondComboBox.Size = new System.Drawing.Size(42, 21);
		secondComboBox.TabIndex = 12;
		secondLabel.AutoSize = true;
		secondLabel.Location = new System.Drawing.Point(166, 25);
		secondLabel.Name = v.dt(586874185);
		secondLabel.Size = new System.Drawing.Size(53, 13);
		secondLabel.TabIndex = 11;
		secondLabel.Text = v.dt(586874042);
		firstComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		firstComboBox.FormattingEnabled = true;
		firstComboBox.Items.AddRange(new object[8]
		{
			v.dt(586874351),
			v.dt(586874343),
			v.dt(586874121),
			v.dt(586874113),
			v.dt(586874233),
			v.dt(586874225),
			v.dt(586874217),
			v.dt(586874209)
		});
		firstComboBox.Location = new System.Drawing.Point(72, 21);
		firstComboBox.MaxDropDownItems = 3;
		firstComboBox.Name = v.dt(586874037);
		firstComboBox.Size = new System.Drawing.Size(42, 21);
		firstComboBox.TabIndex = 8;
		firstLabel.AutoSize = true;
		firstLabel.Location = new System.Drawing.Point(8, 25);
		firstLabel.Name = v.dt(586874010);
		firstLabel.Size = new System.Drawing.Size(58, 13);
		firstLabel.TabIndex = 7;
		firstLabel.Text = v.dt(586874007);
		infoButton.Location = new System.Drawing.Point(140, 165);
		infoButton.Name = v.dt(586873991);
		infoButton.Size = new System.Drawing.Size(25, 25);
		infoButton.TabIndex = 13;
		infoButton.Text = v.dt(586874097);
		infoButton.UseVisualStyleBackColor = true;
		infoButton.Click += new System.EventHandler(InfoButton_Click);
		optionsGroupBox.Controls.Add(optionCheckBox);
		optionsGroupBox.Location = new System.Drawing.Point(12, 89);
		optionsGroupBox.Name = v.dt(586874089);
		optionsGroupBox.Size = new System.Drawing.Size(285, 50);
		optionsGroupBox.TabIndex = 28;
		optionsGroupBox.TabStop = false;
		optionsGroupBox.Text = v.dt(586874073);
		optionCheckBox.AutoSize = true;
		optionCheckBox.Checked = true;
		optionCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
		optionCheckBox.Location = new System.Drawing.Point(10, 21);
		optionCheckBox.Name = v.dt(586874054);
		optionCheckBox.Size = new System.Drawing.Size(109, 17);
		optionCheckBox.TabIndex = 1;
		optionCheckBox.Text = v.dt(586873898);
		optionCheckBox.UseVisualStyleBackColor = true;
		AcceptButton = okButton;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		CancelButton = cancelButton;
		base.ClientSize = new System.Drawing.Size(312, 202);
		base.ControlBox = false;
		base.Controls.Add(optionsGroupBox);
		base.Controls.Add(infoButton);
		base.Controls.Add(selectionGroupBox);
		base.Controls.Add(cancelButton);
		base.Controls.Add(okButton);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = v.dt(586874293);
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		Text = v.dt(586873885);
		base.TopMost = true;
		base.Load += new System.EventHandler(SettingsForm_Load);
		selectionGroupBox.ResumeLayout(false);
		selectionGroupBox.PerformLayout();
		optionsGroupBox.ResumeLayout(false);
		optionsGroupBox.PerformLayout();
		ResumeLayout(false);
	}
}
