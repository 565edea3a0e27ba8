/*
 * Shows an options dialog for the priviTra screensaver. It loads settings from a key under the
 * LocalMachine registry hive into its controls, lets the user edit them and writes them back. On
 * load, GetOptions fills the controls and records a snapshot in the Reg_* fields. Every edit
 * handler then calls ValuesMatchRegistry, which compares the controls with that snapshot and
 * enables Apply only when they differ. Apply, Reset and the save prompt on OK all go through
 * SetOptions, which writes the values and takes a new snapshot. Two timers fade the form in after
 * load and out before it closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;

namespace priviTra
{
	/// <summary>
	/// Options form class for the priviTra screen saver.</summary>
	public class frmOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolTip toolTips;
		/// <summary>
		/// Ticks every 11 ms and raises Opacity by 0.05 each time, so the form goes from 0 to fully
		/// opaque in 20 ticks.
		/// </summary>
		private System.Windows.Forms.Timer timerFadeIn;
		private System.Windows.Forms.Timer timerFadeOut;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.GroupBox groupBoxAbout;
		private System.Windows.Forms.Label lblLicensed;
		private System.Windows.Forms.ListBox listBoxLicense;
		private System.Windows.Forms.PictureBox pictureBoxIcon;
		private System.Windows.Forms.LinkLabel linkLabelHomePage;
		private System.Windows.Forms.Label lblVisit;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblAboutTitle;
		private System.Windows.Forms.GroupBox groupBoxWarning;
		private System.Windows.Forms.Button btnSysInfo;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.GroupBox groupBoxOptions;
		private System.Windows.Forms.Label lblOpacity;
		private System.Windows.Forms.Label lblTextColour;
		private System.Windows.Forms.Label lblScrollSpeed;
		private System.Windows.Forms.HScrollBar hScrollSpeed;
		private System.Windows.Forms.HScrollBar hScrollOpacity;
		private System.Windows.Forms.Button btnDefaults;
		private System.Windows.Forms.TextBox txtAltSourceFile;
		private System.Windows.Forms.CheckBox chkShowSource;
		private System.Windows.Forms.Label lblAltSourceFile;
		private System.Windows.Forms.ImageList imglstbtnSource;
		private System.Windows.Forms.PictureBox btnSource;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.PictureBox btnColour;
		private System.Windows.Forms.Label lblTextColourSample;
		private System.Windows.Forms.CheckBox chkDisplayFooter;
		private System.Windows.Forms.Label lblName;
		private System.ComponentModel.IContainer components;

		//Comparison points holding the values last read from or written to the registry
		private int Reg_hScrollSpeed;
		private bool Reg_chkShowSource;
		private string Reg_txtAltSourceFile;
		/// <summary>
		/// Holds the colour as a packed ARGB int, the same form SetOptions writes. Comparing ints
		/// avoids Color equality, which also checks the colour name, so Color.Lime would not equal
		/// Color.FromArgb of the same value.
		/// </summary>
		private int Reg_lblTextColourSample;
		private int Reg_hScrollOpacity;
		private bool Reg_chkDisplayFooter;

		/// <summary>
		/// Only builds the controls; stored values are read later in frmOptions_Load. The form
		/// starts at Opacity 0.
		/// </summary>
		public frmOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmOptions));
			this.toolTips = new System.Windows.Forms.ToolTip(this.components);
			this.linkLabelHomePage = new System.Windows.Forms.LinkLabel();
			this.btnSource = new System.Windows.Forms.PictureBox();
			this.btnColour = new System.Windows.Forms.PictureBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnDefaults = new System.Windows.Forms.Button();
			this.hScrollOpacity = new System.Windows.Forms.HScrollBar();
			this.hScrollSpeed = new System.Windows.Forms.HScrollBar();
			this.timerFadeIn = new System.Windows.Forms.Timer(this.components);
			this.timerFadeOut = new System.Windows.Forms.Timer(this.components);
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.groupBoxAbout = new System.Windows.Forms.GroupBox();
			this.lblName = new System.Windows.Forms.Label();
			this.lblLicensed = new System.Windows.Forms.Label();
			this.listBoxLicense = new System.Windows.Forms.ListBox();
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.lblVisit = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblAboutTitle = new System.Windows.Forms.Label();
			this.groupBoxWarning = new System.Windows.Forms.GroupBox();
			this.btnSysInfo = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblWarning = new System.Windows.Forms.Label();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.chkDisplayFooter = new System.Windows.Forms.CheckBox();
			this.lblTextColourSample = new System.Windows.Forms.Label();
			this.lblAltSourceFile = new System.Windows.Forms.Label();
			this.chkShowSource = new System.Windows.Forms.CheckBox();
			this.txtAltSourceFile = new System.Windows.Forms.TextBox();
			this.lblOpacity = new System.Windows.Forms.Label();
			this.lblTextColour = new System.Windows.Forms.Label();
			this.lblScrollSpeed = new System.Windows.Forms.Label();
			this.imglstbtnSource = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.groupBoxAbout.SuspendLayout();
			this.groupBoxWarning.SuspendLayout();
			this.groupBoxOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// linkLabelHomePage
			// 
			this.linkLabelHomePage.Location = new System.Drawing.Point(150, 112);
			this.linkLabelHomePage.Name = "linkLabelHomePage";
			this.linkLabelHomePage.Size = new System.Drawing.Size(184, 16);
			this.linkLabelHomePage.TabIndex = 3;
			this.linkLabelHomePage.TabStop = true;
			this.linkLabelHomePage.Text = "http://www.makersite.example";
			this.linkLabelHomePage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTips.SetToolTip(this.linkLabelHomePage, " makersite.example Home Page ");
			this.linkLabelHomePage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHomePage_LinkClicked);
			// 
			// btnSource
			// 
			this.btnSource.Enabled = false;
			this.btnSource.Location = new System.Drawing.Point(139, 119);
			this.btnSource.Name = "btnSource";
			this.btnSource.Size = new System.Drawing.Size(16, 16);
			this.btnSource.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.btnSource.TabIndex = 10;
			this.btnSource.TabStop = false;
			this.toolTips.SetToolTip(this.btnSource, " Browse for source file ");
			this.btnSource.Click += new System.EventHandler(this.btnSource_Click);
			this.btnSource.MouseEnter += new System.EventHandler(this.btnSource_MouseEnter);
			this.btnSource.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnSource_MouseUp);
			this.btnSource.MouseLeave += new System.EventHandler(this.btnSource_MouseLeave);
			this.btnSource.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSource_MouseDown);
			// 
			// btnColour
			// 
			this.btnColour.Location = new System.Drawing.Point(139, 169);
			this.btnColour.Name = "btnColour";
			this.btnColour.Size = new System.Drawing.Size(16, 16);
			this.btnColour.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.btnColour.TabIndex = 12;
			this.btnColour.TabStop = false;
			this.toolTips.SetToolTip(this.btnColour, "Select text colour");
			this.btnColour.Click += new System.EventHandler(this.btnColour_Click);
			this.btnColour.MouseEnter += new System.EventHandler(this.btnColour_MouseEnter);
			this.btnColour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnColour_MouseUp);
			this.btnColour.MouseLeave += new System.EventHandler(this.btnColour_MouseLeave);
			this.btnColour.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnColour_MouseDown);
			// 
			// btnApply
			// 
			this.btnApply.Enabled = false;
			this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnApply.Location = new System.Drawing.Point(8, 290);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 11;
			this.btnApply.Text = "Apply";
			this.toolTips.SetToolTip(this.btnApply, "Save option changes");
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnDefaults
			// 
			this.btnDefaults.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDefaults.Location = new System.Drawing.Point(86, 290);
			this.btnDefaults.Name = "btnDefaults";
			this.btnDefaults.TabIndex = 5;
			this.btnDefaults.Text = "Reset";
			this.toolTips.SetToolTip(this.btnDefaults, "Set options to application defaults");
			this.btnDefaults.Click += new System.EventHandler(this.btnDefaults_Click);
			// 
			// hScrollOpacity
			// 
			this.hScrollOpacity.LargeChange = 1;
			this.hScrollOpacity.Location = new System.Drawing.Point(8, 224);
			this.hScrollOpacity.Minimum = 50;
			this.hScrollOpacity.Name = "hScrollOpacity";
			this.hScrollOpacity.Size = new System.Drawing.Size(148, 17);
			this.hScrollOpacity.TabIndex = 4;
			this.toolTips.SetToolTip(this.hScrollOpacity, "Set background opacity");
			this.hScrollOpacity.Value = 80;
			this.hScrollOpacity.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollOpacity_Scroll);
			// 
			// hScrollSpeed
			// 
			this.hScrollSpeed.LargeChange = 1;
			this.hScrollSpeed.Location = new System.Drawing.Point(8, 40);
			this.hScrollSpeed.Maximum = 15;
			this.hScrollSpeed.Minimum = 1;
			this.hScrollSpeed.Name = "hScrollSpeed";
			this.hScrollSpeed.Size = new System.Drawing.Size(148, 17);
			this.hScrollSpeed.TabIndex = 3;
			this.toolTips.SetToolTip(this.hScrollSpeed, "Set text scroll speed");
			this.hScrollSpeed.Value = 10;
			this.hScrollSpeed.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollSpeed_Scroll);
			// 
			// timerFadeIn
			// 
			this.timerFadeIn.Interval = 11;
			this.timerFadeIn.Tick += new System.EventHandler(this.timerFadeIn_Tick);
			// 
			// timerFadeOut
			// 
			this.timerFadeOut.Interval = 11;
			this.timerFadeOut.Tick += new System.EventHandler(this.timerFadeOut_Tick);
			// 
			// colorDialog
			// 
			this.colorDialog.AnyColor = true;
			this.colorDialog.Color = System.Drawing.Color.Lime;
			// 
			// groupBoxAbout
			// 
			this.groupBoxAbout.BackColor = System.Drawing.SystemColors.Control;
			this.groupBoxAbout.Controls.Add(this.lblName);
			this.groupBoxAbout.Controls.Add(this.lblLicensed);
			this.groupBoxAbout.Controls.Add(this.listBoxLicense);
			this.groupBoxAbout.Controls.Add(this.pictureBoxIcon);
			this.groupBoxAbout.Controls.Add(this.linkLabelHomePage);
			this.groupBoxAbout.Controls.Add(this.lblVisit);
			this.groupBoxAbout.Controls.Add(this.lblCopyright);
			this.groupBoxAbout.Controls.Add(this.lblVersion);
			this.groupBoxAbout.Controls.Add(this.lblAboutTitle);
			this.groupBoxAbout.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxAbout.Location = new System.Drawing.Point(180, 5);
			this.groupBoxAbout.Name = "groupBoxAbout";
			this.groupBoxAbout.Size = new System.Drawing.Size(340, 212);
			this.groupBoxAbout.TabIndex = 4;
			this.groupBoxAbout.TabStop = false;
			this.groupBoxAbout.Text = " About ";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(100, 42);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(208, 16);
			this.lblName.TabIndex = 12;
			this.lblName.Text = "Scroll Screensaver";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLicensed
			// 
			this.lblLicensed.Location = new System.Drawing.Point(100, 140);
			this.lblLicensed.Name = "lblLicensed";
			this.lblLicensed.Size = new System.Drawing.Size(216, 16);
			this.lblLicensed.TabIndex = 11;
			this.lblLicensed.Text = "This product is licensed to:";
			// 
			// listBoxLicense
			// 
			this.listBoxLicense.Location = new System.Drawing.Point(100, 156);
			this.listBoxLicense.Name = "listBoxLicense";
			this.listBoxLicense.Size = new System.Drawing.Size(230, 43);
			this.listBoxLicense.TabIndex = 0;
			this.listBoxLicense.TabStop = false;
			// 
			// pictureBoxIcon
			// 
			this.pictureBoxIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxIcon.Image")));
			this.pictureBoxIcon.Location = new System.Drawing.Point(12, 20);
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.Size = new System.Drawing.Size(80, 180);
			this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxIcon.TabIndex = 9;
			this.pictureBoxIcon.TabStop = false;
			// 
			// lblVisit
			// 
			this.lblVisit.Location = new System.Drawing.Point(100, 112);
			this.lblVisit.Name = "lblVisit";
			this.lblVisit.Size = new System.Drawing.Size(56, 16);
			this.lblVisit.TabIndex = 7;
			this.lblVisit.Text = "Visit us at";
			this.lblVisit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCopyright
			// 
			this.lblCopyright.Location = new System.Drawing.Point(100, 86);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(224, 16);
			this.lblCopyright.TabIndex = 6;
			this.lblCopyright.Text = "Copyright © 2004 makersite.example";
			this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(100, 60);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(88, 16);
			this.lblVersion.TabIndex = 5;
			this.lblVersion.Text = "Version 1.0.1";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAboutTitle
			// 
			this.lblAboutTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAboutTitle.Location = new System.Drawing.Point(100, 20);
			this.lblAboutTitle.Name = "lblAboutTitle";
			this.lblAboutTitle.Size = new System.Drawing.Size(230, 16);
			this.lblAboutTitle.TabIndex = 4;
			this.lblAboutTitle.Text = "makersite.example Screensavers";
			this.lblAboutTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxWarning
			// 
			this.groupBoxWarning.BackColor = System.Drawing.SystemColors.Control;
			this.groupBoxWarning.Controls.Add(this.btnSysInfo);
			this.groupBoxWarning.Controls.Add(this.btnOK);
			this.groupBoxWarning.Controls.Add(this.lblWarning);
			this.groupBoxWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxWarning.Location = new System.Drawing.Point(180, 220);
			this.groupBoxWarning.Name = "groupBoxWarning";
			this.groupBoxWarning.Size = new System.Drawing.Size(340, 110);
			this.groupBoxWarning.TabIndex = 5;
			this.groupBoxWarning.TabStop = false;
			// 
			// btnSysInfo
			// 
			this.btnSysInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSysInfo.Location = new System.Drawing.Point(254, 42);
			this.btnSysInfo.Name = "btnSysInfo";
			this.btnSysInfo.TabIndex = 2;
			this.btnSysInfo.Text = "System Info";
			this.btnSysInfo.Click += new System.EventHandler(this.btnSysInfo_Click);
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(254, 15);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblWarning
			// 
			this.lblWarning.Location = new System.Drawing.Point(8, 16);
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = new System.Drawing.Size(242, 88);
			this.lblWarning.TabIndex = 9;
			this.lblWarning.Text = "Warning: This computer program is protected by copyright law and international tr" +
				"eaties. Unauthorized reproduction or distribution of this program, or any portio" +
				"n of it, may result in severe civil and criminal penalties, and will be prosecut" +
				"ed to the maximum extent possible under the law.";
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.Add(this.chkDisplayFooter);
			this.groupBoxOptions.Controls.Add(this.lblTextColourSample);
			this.groupBoxOptions.Controls.Add(this.btnColour);
			this.groupBoxOptions.Controls.Add(this.btnApply);
			this.groupBoxOptions.Controls.Add(this.btnSource);
			this.groupBoxOptions.Controls.Add(this.lblAltSourceFile);
			this.groupBoxOptions.Controls.Add(this.chkShowSource);
			this.groupBoxOptions.Controls.Add(this.txtAltSourceFile);
			this.groupBoxOptions.Controls.Add(this.btnDefaults);
			this.groupBoxOptions.Controls.Add(this.hScrollOpacity);
			this.groupBoxOptions.Controls.Add(this.hScrollSpeed);
			this.groupBoxOptions.Controls.Add(this.lblOpacity);
			this.groupBoxOptions.Controls.Add(this.lblTextColour);
			this.groupBoxOptions.Controls.Add(this.lblScrollSpeed);
			this.groupBoxOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxOptions.Location = new System.Drawing.Point(5, 5);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Size = new System.Drawing.Size(170, 325);
			this.groupBoxOptions.TabIndex = 6;
			this.groupBoxOptions.TabStop = false;
			this.groupBoxOptions.Text = " Options ";
			// 
			// chkDisplayFooter
			// 
			this.chkDisplayFooter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDisplayFooter.Location = new System.Drawing.Point(8, 254);
			this.chkDisplayFooter.Name = "chkDisplayFooter";
			this.chkDisplayFooter.Size = new System.Drawing.Size(144, 24);
			this.chkDisplayFooter.TabIndex = 14;
			this.chkDisplayFooter.Text = "Display footer bar";
			this.chkDisplayFooter.CheckedChanged += new System.EventHandler(this.chkDisplayFooter_CheckedChanged);
			// 
			// lblTextColourSample
			// 
			this.lblTextColourSample.BackColor = System.Drawing.Color.Black;
			this.lblTextColourSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTextColourSample.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTextColourSample.ForeColor = System.Drawing.Color.White;
			this.lblTextColourSample.Location = new System.Drawing.Point(8, 168);
			this.lblTextColourSample.Name = "lblTextColourSample";
			this.lblTextColourSample.Size = new System.Drawing.Size(126, 24);
			this.lblTextColourSample.TabIndex = 13;
			this.lblTextColourSample.Text = "using System.IO;";
			this.lblTextColourSample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAltSourceFile
			// 
			this.lblAltSourceFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblAltSourceFile.Location = new System.Drawing.Point(8, 104);
			this.lblAltSourceFile.Name = "lblAltSourceFile";
			this.lblAltSourceFile.Size = new System.Drawing.Size(100, 16);
			this.lblAltSourceFile.TabIndex = 9;
			this.lblAltSourceFile.Text = "Alternate Text File";
			// 
			// chkShowSource
			// 
			this.chkShowSource.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkShowSource.Location = new System.Drawing.Point(8, 72);
			this.chkShowSource.Name = "chkShowSource";
			this.chkShowSource.Size = new System.Drawing.Size(144, 24);
			this.chkShowSource.TabIndex = 8;
			this.chkShowSource.Text = "Show screensaver source";
			this.chkShowSource.CheckedChanged += new System.EventHandler(this.chkShowSource_CheckedChanged);
			// 
			// txtAltSourceFile
			// 
			this.txtAltSourceFile.Enabled = false;
			this.txtAltSourceFile.Location = new System.Drawing.Point(8, 120);
			this.txtAltSourceFile.Name = "txtAltSourceFile";
			this.txtAltSourceFile.Size = new System.Drawing.Size(126, 20);
			this.txtAltSourceFile.TabIndex = 7;
			this.txtAltSourceFile.Text = "";
			this.txtAltSourceFile.TextChanged += new System.EventHandler(this.txtAltSourceFile_TextChanged);
			// 
			// lblOpacity
			// 
			this.lblOpacity.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblOpacity.Location = new System.Drawing.Point(8, 205);
			this.lblOpacity.Name = "lblOpacity";
			this.lblOpacity.Size = new System.Drawing.Size(72, 16);
			this.lblOpacity.TabIndex = 2;
			this.lblOpacity.Text = "Opacity";
			this.lblOpacity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTextColour
			// 
			this.lblTextColour.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblTextColour.Location = new System.Drawing.Point(8, 152);
			this.lblTextColour.Name = "lblTextColour";
			this.lblTextColour.Size = new System.Drawing.Size(72, 16);
			this.lblTextColour.TabIndex = 1;
			this.lblTextColour.Text = "Text Colour";
			this.lblTextColour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblScrollSpeed
			// 
			this.lblScrollSpeed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblScrollSpeed.Location = new System.Drawing.Point(8, 24);
			this.lblScrollSpeed.Name = "lblScrollSpeed";
			this.lblScrollSpeed.Size = new System.Drawing.Size(72, 16);
			this.lblScrollSpeed.TabIndex = 0;
			this.lblScrollSpeed.Text = "Scroll Speed";
			this.lblScrollSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// imglstbtnSource
			// 
			this.imglstbtnSource.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imglstbtnSource.ImageSize = new System.Drawing.Size(23, 22);
			this.imglstbtnSource.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstbtnSource.ImageStream")));
			this.imglstbtnSource.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// openFileDialog
			// 
			this.openFileDialog.ShowHelp = true;
			this.openFileDialog.Title = "Select Source File";
			// 
			// frmOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(524, 336);
			this.ControlBox = false;
			this.Controls.Add(this.groupBoxOptions);
			this.Controls.Add(this.groupBoxWarning);
			this.Controls.Add(this.groupBoxAbout);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptions";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "makersite.example Screensavers [priviTra]";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.frmOptions_Load);
			this.groupBoxAbout.ResumeLayout(false);
			this.groupBoxWarning.ResumeLayout(false);
			this.groupBoxOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The picture-box buttons take their resting images from the image list: index 0 for the
		/// source button and 3 for the colour button.
		/// </summary>
		private void frmOptions_Load(object sender, System.EventArgs e)
		{
			// Load images
			this.btnSource.Image = this.imglstbtnSource.Images[0];
			this.btnColour.Image = this.imglstbtnSource.Images[3];
            			
			this.listBoxLicense.Items.Add(System.Environment.UserName);
			this.listBoxLicense.Items.Add(System.Environment.UserDomainName);
			this.listBoxLicense.Items.Add("Serial number: XXXXXX-XXXXXXXX-XXXXX-X");
			
			// GetOptions runs before the fade starts, so the form becomes visible already showing
			// the stored values, with Apply disabled.
			GetOptions();

			// Start opening fade...
			this.timerFadeIn.Enabled = true;

		}
		/// <summary>
		/// ValuesMatchRegistry short-circuits, so the prompt appears only when something changed.
		/// Answering No discards the edits. The form is closed later by timerFadeOut, not here.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//If not saved, prompt user to save
			if( !ValuesMatchRegistry() && MessageBox.Show(
				"Changes have not been saved.  Save them now?",
				"priviTra Warning",
				MessageBoxButtons.YesNo,MessageBoxIcon.Information) == DialogResult.Yes)
				SetOptions();

			// Start closing fade...
			this.timerFadeOut.Enabled = true;
		}

		/// <summary>
		/// Any failure to start the system information tool is caught and reported in a warning
		/// box.
		/// </summary>
		private void btnSysInfo_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process p = new System.Diagnostics.Process();
				p.EnableRaisingEvents = false;
				p.StartInfo.FileName="msinfo32";
				p.Start();
			}
			catch
			{
				MessageBox.Show("System information is not available at this time.", "priviTra Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		private void linkLabelHomePage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Errors from opening the link are swallowed silently.
				System.Diagnostics.Process.Start("http://www.makersite.example");
			}
			catch{}
		}
		private void timerFadeIn_Tick(object sender, System.EventArgs e)
		{
			this.Opacity += .05;
			// Stops the timer once Opacity reaches at least 1.
			if(this.Opacity >= 1)
			{
				this.timerFadeIn.Enabled = false;
			}
		}
		private void timerFadeOut_Tick(object sender, System.EventArgs e)
		{
			this.Opacity -= .05;
			// The fade-out takes 20 ticks from full opacity; the form closes only once Opacity
			// reaches 0 or below.
			if(this.Opacity <= 0)
			{
				this.timerFadeOut.Enabled = false;
				this.Close();
			}
		}

		/// <summary>
		/// This handler, like the other change handlers, only refreshes the Apply button state.
		/// </summary>
		private void hScrollSpeed_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			ValuesMatchRegistry();
		}

		private void chkShowSource_CheckedChanged(object sender, System.EventArgs e)
		{
			// The alternate file box and browse button are usable only while the source option is
			// unchecked, which matches SetOptions writing AltText only in that case.
			this.txtAltSourceFile.Enabled = !(this.chkShowSource.Checked);
			this.btnSource.Enabled = !(this.chkShowSource.Checked);
			ValuesMatchRegistry();
		}

		private void txtAltSourceFile_TextChanged(object sender, System.EventArgs e)
		{
			ValuesMatchRegistry();
		}

		private void btnSource_MouseEnter(object sender, System.EventArgs e)
		{
			// Image states for the source button: 1 while hovered, 2 while pressed, 0 at rest.
			this.btnSource.Image = this.imglstbtnSource.Images[1];
		}

		private void btnSource_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.btnSource.Image = this.imglstbtnSource.Images[2];
		}

		private void btnSource_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.btnSource.Image = this.imglstbtnSource.Images[0];
		}

		private void btnSource_MouseLeave(object sender, System.EventArgs e)
		{
			this.btnSource.Image = this.imglstbtnSource.Images[0];
		}

		private void btnSource_Click(object sender, System.EventArgs e)
		{
			// With the default FilterIndex of 1, the first filter (.cs files) is preselected.
			this.openFileDialog.Filter = 
				"C♯ Files (*.cs)|*.cs|" +
				"XML Files (*.xml)|*.xml|" +
				"Script Files (*.vbs;*.js;*.wsf)|*.vbs;*.js;*.wsf|" +
				"Web Files (*.htm;*.html;*.asp;*.aspx;*.ascx)|*.htm;*.html;*.asp;*.aspx;*.ascx|" +
				"Text Files (*.txt)|*.txt|" +
				"All Files (*.*)|*.*";

			// On Cancel the text box keeps its current path.
			if(this.openFileDialog.ShowDialog() == DialogResult.OK)
				this.txtAltSourceFile.Text = this.openFileDialog.FileName;

			ValuesMatchRegistry();
		}

		private void btnColour_MouseEnter(object sender, System.EventArgs e)
		{
			this.btnColour.Image = this.imglstbtnSource.Images[4];
		}

		private void btnColour_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.btnColour.Image = this.imglstbtnSource.Images[5];
		}

		private void btnColour_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.btnColour.Image = this.imglstbtnSource.Images[3];
		}

		private void btnColour_MouseLeave(object sender, System.EventArgs e)
		{
			this.btnColour.Image = this.imglstbtnSource.Images[3];
		}

		private void btnColour_Click(object sender, System.EventArgs e)
		{
			this.colorDialog.FullOpen = true;
			// Seeding the dialog with the current colour means a cancelled dialog hands back that
			// same colour, because the ShowDialog result is ignored.
			this.colorDialog.Color = this.lblTextColourSample.ForeColor;
			this.colorDialog.ShowDialog();

			// Copies the dialog colour to the sample label, which keeps the text colour setting;
			// if the dialog was cancelled this is the same colour seeded above.
			this.lblTextColourSample.ForeColor = this.colorDialog.Color;
			ValuesMatchRegistry();
		}

		private void hScrollOpacity_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			ValuesMatchRegistry();
		}

		private void chkDisplayFooter_CheckedChanged(object sender, System.EventArgs e)
		{
			ValuesMatchRegistry();
		}

		private void btnDefaults_Click(object sender, System.EventArgs e)
		{
			// Reset saves the defaults at once through the Apply handler instead of only changing
			// the controls.
			SetDefaults();

			btnApply_Click(sender, e);
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			SetOptions();
			// SetOptions has just taken a new snapshot, so this returns true and disables Apply.
			ValuesMatchRegistry();
		}

		/// <summary>Sets form values back to their default settings.</summary>
		private void SetDefaults()
		{
			this.hScrollSpeed.Value			= 10;
			this.chkShowSource.Checked		= true;
			this.lblTextColourSample.ForeColor = System.Drawing.Color.Lime;
			this.hScrollOpacity.Value			= 80;
			this.chkDisplayFooter.Checked	= true;
			this.txtAltSourceFile.Text			= "";
			// These two lines are needed because setting Checked to a value it already has raises
			// no CheckedChanged event, so the handler would not update the enabled states.
			this.txtAltSourceFile.Enabled		= !(this.chkShowSource.Checked);
			this.btnSource.Enabled				= !(this.chkShowSource.Checked);
		}

		/// <summary>Verify that values match registry, or set apply button to reflect changes</summary>
		/// <returns>True if values in registry match those in application, False otherwise</returns>
		private bool ValuesMatchRegistry()
		{
			//Test for changes to options, indicate as necessary
			if(	Reg_hScrollSpeed			== this.hScrollSpeed.Value				&&
				Reg_chkShowSource			== this.chkShowSource.Checked			&&
				Reg_txtAltSourceFile		== this.txtAltSourceFile.Text			&&
				Reg_lblTextColourSample	== this.lblTextColourSample.ForeColor.ToArgb()	&&
				Reg_hScrollOpacity		== this.hScrollOpacity.Value			&&
				Reg_chkDisplayFooter		== this.chkDisplayFooter.Checked)
			{
				this.btnApply.Enabled = false;
				return true;
			}
			else
			{
				this.btnApply.Enabled = true;
				return false;
			}
		}

		/// <summary>
		/// Must run only after the controls reflect the registry, either after loading in
		/// GetOptions or after writing in SetOptions.
		/// </summary>
		private void SetComparisonPoints()
		{
			//Set comparison points, used to compare application values with registry
			Reg_hScrollSpeed			= this.hScrollSpeed.Value;
			Reg_chkShowSource			= this.chkShowSource.Checked;
			Reg_txtAltSourceFile		= this.txtAltSourceFile.Text;
			Reg_lblTextColourSample	= this.lblTextColourSample.ForeColor.ToArgb();
			Reg_hScrollOpacity		= this.hScrollOpacity.Value;
			Reg_chkDisplayFooter		= this.chkDisplayFooter.Checked;
		}

		/// <summary>Retrieves form values from registry, setting defaults if not found</summary>
		private void GetOptions()
		{
			// Opens the key read-only; the result is null when the key does not exist.
			Microsoft.Win32.RegistryKey k = 
				Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\makersite.example\\priviTra");

			if(k == null)
			{
				//This is a new installation, so set the defaults and return
				SetDefaults();
			}
			else
			{
				// A missing value makes GetValue return null, so ToString throws and the catch
				// falls back to 10. A stored value outside 1 to 15 also throws when assigned to
				// the scroll bar and falls back the same way.
				try{this.hScrollSpeed.Value = int.Parse( k.GetValue("ScrollSpeed").ToString() );}
				catch{this.hScrollSpeed.Value = 10;}
				// SetValue stores a bool as the text "True" or "False". Only the exact text
				// "False" unchecks the box; a missing value or any other text leaves it checked.
				this.chkShowSource.Checked = ((k.GetValue("ShowSource") == null || k.GetValue("ShowSource").ToString() != "False"));
				try{this.txtAltSourceFile.Text = k.GetValue("AltText").ToString();}
				catch{this.txtAltSourceFile.Text = "";}
				// The colour is stored as a signed ARGB int, so Lime, which is 0xFF00FF00, is
				// stored as -16711936. Parsing it back restores the colour; any failure gives
				// Lime.
				try{this.lblTextColourSample.ForeColor = Color.FromArgb( int.Parse( k.GetValue("TextColour").ToString() ) );}
				catch{this.lblTextColourSample.ForeColor = Color.Lime;}
				// The opacity scroll bar accepts 50 to 100; any stored value outside that range,
				// or one that cannot be parsed, gives 80.
				try{this.hScrollOpacity.Value = int.Parse( k.GetValue("Opacity").ToString() );}
				catch{this.hScrollOpacity.Value = 80;}				
				this.chkDisplayFooter.Checked = ((k.GetValue("DisplayFooter") == null || k.GetValue("DisplayFooter").ToString() != "False"));
				k.Close();
			}

			// The loaded branch does not set these enabled states, so they are set here for both
			// paths.
			this.txtAltSourceFile.Enabled = !(this.chkShowSource.Checked);
			this.btnSource.Enabled = !(this.chkShowSource.Checked);
			// Fallback defaults are part of the snapshot, so Apply stays disabled even though
			// those fallbacks were never written to the registry.
			SetComparisonPoints();
			ValuesMatchRegistry();

		}
		
		/// <summary>Saves form values to registry.</summary>
		private void SetOptions()
		{
			// CreateSubKey opens the key for writing and creates it if it is missing.
			Microsoft.Win32.RegistryKey k = 
				Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\makersite.example\\priviTra");

			k.SetValue("ScrollSpeed", this.hScrollSpeed.Value);
			k.SetValue("ShowSource", this.chkShowSource.Checked);
			// While the source option is checked, the previously saved AltText value stays in the
			// registry untouched.
			if(!(this.chkShowSource.Checked))
				k.SetValue("AltText", this.txtAltSourceFile.Text);
			k.SetValue("TextColour", this.lblTextColourSample.ForeColor.ToArgb());
			k.SetValue("Opacity", this.hScrollOpacity.Value);
			k.SetValue("DisplayFooter", this.chkDisplayFooter.Checked);
			// Written on every save: the folder of this assembly joined with a fixed file name.
			k.SetValue("SupportBitFile", Path.Combine(Path.GetDirectoryName(typeof(frmOptions).Assembly.Location), "frmSaver.cs"));
			k.Close();

			// Taking a new snapshot makes the saved values the baseline for later change checks.
			SetComparisonPoints();
		}
	}
}
