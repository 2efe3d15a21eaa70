/*
 * Lets the user pick one of two list entries in a small dialog and keeps that choice in the
 * instrument settings file. On Load, LoadSelection puts the stored value into the combo box. OK
 * writes the combo text back through SaveSelection and closes, while Cancel just closes. Reading
 * and writing use the same section and key lookups.
 */
using System;
using System.Diagnostics.CodeAnalysis;

public sealed class InstrumentSelectForm : System.Windows.Forms.Form
{
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.Button okButton;

	private System.Windows.Forms.Button cancelButton;

	private System.Windows.Forms.ComboBox instrumentComboBox;

	private System.Windows.Forms.GroupBox instrumentGroupBox;

	public InstrumentSelectForm()
	{
		InitializeComponent();
	}

	private void SaveSelection()
	{
		Utility.IniFiles.WriteInstrumentIni(StringTable.ai(-703721776), StringTable.ai(-703721791), instrumentComboBox.Text);
	}

	private void LoadSelection()
	{
		// When the settings file has no saved value, the first list entry becomes the default.
		if (Utility.IniFiles.ReadInstrumentIni(StringTable.ai(-703721776), StringTable.ai(-703721791)) != null)
		{
			instrumentComboBox.Text = Utility.IniFiles.ReadInstrumentIni(StringTable.ai(-703721776), StringTable.ai(-703721791));
			return;
		}
		// The fallback uses the same lookup that supplies the first list item, so the dialog opens
		// on that entry.
		instrumentComboBox.Text = StringTable.ai(-703721791);
	}

	/// <summary>
	/// Only OK writes the selection to the settings file. Cancel leaves the stored value unchanged.
	/// </summary>
	private void okButton_Click(object sender, EventArgs e)
	{
		SaveSelection();
		Close();
	}

	private void cancelButton_Click(object sender, EventArgs e)
	{
		Close();
	}

	/// <summary>
	/// This loads once, when the dialog is first shown, so a combo choice survives a return of
	/// focus until OK stores it.
	/// </summary>
	private void InstrumentSelectForm_Load(object sender, EventArgs e)
	{
		LoadSelection();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// DropDownList style keeps the user's choice to the two listed items. AcceptButton and
	/// CancelButton map Enter to OK and Escape to Cancel. With ControlBox off, the title bar has no
	/// close box.
	/// </summary>
	private void InitializeComponent()
	{
		okButton = new System.Windows.Forms.Button();
		cancelButton = new System.Windows.Forms.Button();
		instrumentComboBox = new System.Windows.Forms.ComboBox();
		instrumentGroupBox = new System.Windows.Forms.GroupBox();
		instrumentGroupBox.SuspendLayout();
		this.SuspendLayout();
		okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		okButton.Location = new System.Drawing.Point(21, 87);
		okButton.Name = StringTable.ai(-703721739);
		okButton.Size = new System.Drawing.Size(79, 27);
		okButton.TabIndex = 0;
		okButton.Text = StringTable.ai(-703721749);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += new EventHandler(okButton_Click);
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Location = new System.Drawing.Point(183, 87);
		cancelButton.Name = StringTable.ai(-703721760);
		cancelButton.Size = new System.Drawing.Size(81, 29);
		cancelButton.TabIndex = 1;
		cancelButton.Text = StringTable.ai(-703721838);
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += new EventHandler(cancelButton_Click);
		instrumentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		instrumentComboBox.FormattingEnabled = true;
		instrumentComboBox.Items.AddRange(new object[2]
		{
			StringTable.ai(-703721791),
			StringTable.ai(-703721851)
		});
		instrumentComboBox.Location = new System.Drawing.Point(18, 23);
		instrumentComboBox.MaxDropDownItems = 2;
		instrumentComboBox.Name = StringTable.ai(-703721801);
		instrumentComboBox.Size = new System.Drawing.Size(117, 21);
		instrumentComboBox.TabIndex = 8;
		instrumentGroupBox.Controls.Add(instrumentComboBox);
		instrumentGroupBox.Location = new System.Drawing.Point(21, 16);
		instrumentGroupBox.Name = StringTable.ai(-703721815);
		instrumentGroupBox.Size = new System.Drawing.Size(243, 56);
		instrumentGroupBox.TabIndex = 9;
		instrumentGroupBox.TabStop = false;
		instrumentGroupBox.Text = StringTable.ai(-703721895);
		AcceptButton = okButton;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		CancelButton = cancelButton;
		base.ClientSize = new System.Drawing.Size(286, 128);
		base.ControlBox = false;
		base.Controls.Add(instrumentGroupBox);
		base.Controls.Add(cancelButton);
		base.Controls.Add(okButton);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = StringTable.ai(-703721776);
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		base.Text = StringTable.ai(-703721913);
		base.TopMost = true;
		base.Load += new EventHandler(InstrumentSelectForm_Load);
		instrumentGroupBox.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}
