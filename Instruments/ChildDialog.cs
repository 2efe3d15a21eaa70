/*
 * Shows a fixed-size, top-most About box whose label reads the application's product name and
 * version; OK, which is also the accept button, closes it.
 */
using System;

/// <summary>
/// SettingsForm's info dialog: the running program's name and version, and OK to close it.
/// </summary>
public sealed class ChildDialog : System.Windows.Forms.Form
{
	private System.Windows.Forms.Button okButton;

	private System.Windows.Forms.Label infoLabel;

	public ChildDialog()
	{
		InitializeComponent();
		infoLabel.Text = System.Windows.Forms.Application.ProductName + " " + System.Windows.Forms.Application.ProductVersion;
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void InitializeComponent()
	{
		okButton = new System.Windows.Forms.Button();
		infoLabel = new System.Windows.Forms.Label();
		this.SuspendLayout();
		infoLabel.AutoSize = true;
		infoLabel.Location = new System.Drawing.Point(18, 20);
		infoLabel.Name = "infoLabel";
		infoLabel.TabIndex = 1;
		okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		okButton.Location = new System.Drawing.Point(103, 55);
		okButton.Name = "okButton";
		okButton.Size = new System.Drawing.Size(79, 27);
		okButton.TabIndex = 0;
		okButton.Text = "OK";
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += new EventHandler(okButton_Click);
		AcceptButton = okButton;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(286, 94);
		base.ControlBox = false;
		base.Controls.Add(infoLabel);
		base.Controls.Add(okButton);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "ChildDialog";
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		base.Text = "About";
		base.TopMost = true;
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
