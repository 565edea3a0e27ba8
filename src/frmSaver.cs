/*
 * Runs a full-screen form that scrolls lines of text upward through a stack of labels and closes
 * on any key, click or large mouse move. The constructor builds the designer controls, then
 * setupScreenSaver reads its settings from a registry key under HKEY_LOCAL_MACHINE, or uses
 * defaults. It fills the hidden list box lstSourceCode with lines from a file and creates one
 * label per 16 pixels of screen height. On each timer tick, every label takes the text of the one
 * below it, and the last label takes the next list item, wrapping around to the first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Text;
using System.Threading;

using elbeDor;

namespace priviTra
{
	/// <summary>
	/// Summary description for frmSaver.
	/// </summary>
	public class frmSaver : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timerScroll;
		private System.Windows.Forms.Label lblCom;
		private System.Windows.Forms.Label lblObnotix;
		private System.Windows.Forms.Label lblBrasafen;
		private System.Windows.Forms.ListBox lstSourceCode;
		private System.Windows.Forms.Label lblOverline;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label lblDateTime;

		/// <summary>
		/// The first MouseMove stores this position as the baseline; later moves are measured
		/// against it.
		/// </summary>
		private System.Drawing.Point MouseLocation;
		private bool IsActive = false;

		//our labels
		private dynamicLabel dynamicLabels;

		/// <summary>
		/// These Reg_ fields are set only in setupScreenSaver and are read only during setup.
		/// </summary>
		private int Reg_hScrollSpeed;
		private bool Reg_chkShowSource;
		private string Reg_txtAltSourceFile;
		private Color Reg_lblTextColourSample;
		private int Reg_hScrollOpacity;
		private bool Reg_chkDisplayFooter;


		public frmSaver()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			setupScreenSaver();			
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
			this.components = new System.ComponentModel.Container();
			this.timerScroll = new System.Windows.Forms.Timer(this.components);
			this.lblCom = new System.Windows.Forms.Label();
			this.lblObnotix = new System.Windows.Forms.Label();
			this.lblBrasafen = new System.Windows.Forms.Label();
			this.lstSourceCode = new System.Windows.Forms.ListBox();
			this.lblDateTime = new System.Windows.Forms.Label();
			this.lblOverline = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// timerScroll
			// 
			this.timerScroll.Enabled = true;
			this.timerScroll.Interval = 600;
			this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
			// 
			// lblCom
			// 
			this.lblCom.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCom.ForeColor = System.Drawing.Color.Silver;
			this.lblCom.Location = new System.Drawing.Point(154, 8);
			this.lblCom.Name = "lblCom";
			this.lblCom.Size = new System.Drawing.Size(48, 16);
			this.lblCom.TabIndex = 12;
			this.lblCom.Text = ".com";
			// 
			// lblObnotix
			// 
			this.lblObnotix.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblObnotix.ForeColor = System.Drawing.Color.DarkKhaki;
			this.lblObnotix.Location = new System.Drawing.Point(80, 8);
			this.lblObnotix.Name = "lblObnotix";
			this.lblObnotix.Size = new System.Drawing.Size(80, 16);
			this.lblObnotix.TabIndex = 11;
			this.lblObnotix.Text = "obnotix";
			// 
			// lblBrasafen
			// 
			this.lblBrasafen.BackColor = System.Drawing.Color.Black;
			this.lblBrasafen.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblBrasafen.ForeColor = System.Drawing.Color.White;
			this.lblBrasafen.Location = new System.Drawing.Point(8, 8);
			this.lblBrasafen.Name = "lblBrasafen";
			this.lblBrasafen.Size = new System.Drawing.Size(80, 16);
			this.lblBrasafen.TabIndex = 10;
			this.lblBrasafen.Text = "brasafen";
			// 
			// lstSourceCode
			// 
			this.lstSourceCode.Location = new System.Drawing.Point(208, 8);
			this.lstSourceCode.Name = "lstSourceCode";
			this.lstSourceCode.Size = new System.Drawing.Size(80, 17);
			this.lstSourceCode.TabIndex = 13;
			this.lstSourceCode.Visible = false;
			// 
			// lblDateTime
			// 
			this.lblDateTime.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDateTime.Location = new System.Drawing.Point(0, 64);
			this.lblDateTime.Name = "lblDateTime";
			this.lblDateTime.Size = new System.Drawing.Size(256, 16);
			this.lblDateTime.TabIndex = 14;
			this.lblDateTime.Text = "Saturday, January 1, 2005  12:00 AM";
			// 
			// lblOverline
			// 
			this.lblOverline.BackColor = System.Drawing.Color.White;
			this.lblOverline.ForeColor = System.Drawing.Color.Black;
			this.lblOverline.Location = new System.Drawing.Point(8, 40);
			this.lblOverline.Name = "lblOverline";
			this.lblOverline.Size = new System.Drawing.Size(100, 16);
			this.lblOverline.TabIndex = 15;
			this.lblOverline.Text = "[overline]";
			// 
			// frmSaver
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(292, 88);
			this.Controls.Add(this.lblOverline);
			this.Controls.Add(this.lstSourceCode);
			this.Controls.Add(this.lblCom);
			this.Controls.Add(this.lblObnotix);
			this.Controls.Add(this.lblBrasafen);
			this.Controls.Add(this.lblDateTime);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSaver";
			this.ShowInTaskbar = false;
			this.Text = "frmSaver";
			this.TopMost = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSaver_KeyDown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmSaver_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmSaver_MouseMove);
			this.ResumeLayout(false);

		}
		#endregion

      #region Mouse Stuff 

		private void frmSaver_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.Close();
		}

		private void frmSaver_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Close();
		}

		private void frmSaver_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!IsActive)
			{
				MouseLocation = Control.MousePosition;
				IsActive = true;
			}
			else
			{
				// Either axis alone can trigger the close: moving from (500,300) to (505,312)
				// closes the form because Y changed by 12.
				if(Math.Abs(Control.MousePosition.X - MouseLocation.X) > 10 || Math.Abs(Control.MousePosition.Y - MouseLocation.Y) > 10)
					this.Close();
			}
		}

        #endregion

		/// <summary>
		/// With three labels showing A, B and C, one tick leaves B, C and the next list line, so
		/// text appears to scroll up one row per tick.
		/// </summary>
		private void timerScroll_Tick(object sender, System.EventArgs e)
		{	
			//update date time
			if(lblDateTime.Text != DateTime.Today.ToLongDateString() + ", " + DateTime.Now.ToShortTimeString())
				lblDateTime.Text = DateTime.Today.ToLongDateString() + ", " + DateTime.Now.ToShortTimeString();

			//jump back up and redraw label values
			for(int x=0;x<dynamicLabels.Count;x++)
			{
				//look for last label
				if(x == dynamicLabels.Count - 1)
				{
					//see if we are at last list item
					if(lstSourceCode.SelectedIndex == (lstSourceCode.Items.Count - 1))
						lstSourceCode.SelectedIndex = 0;
					else
						lstSourceCode.SelectedIndex++;

					// SelectedIndex starts at -1, so the first tick's increment selects item 0.
					// The list always holds at least the two blank lines added in setup, so this
					// index is valid.
					dynamicLabels[x].Text = lstSourceCode.Items[lstSourceCode.SelectedIndex].ToString();
				}
				else
					dynamicLabels[x].Text = dynamicLabels[x+1].Text;
			}
			//force a draw
			this.Invalidate();
		}

      /// <summary>
      /// Bounds must be set before the labels are built, because the label count and width are
      /// taken from it. The timer is already enabled but cannot tick until ShowDialog starts the
      /// message loop, so dynamicLabels exists before the first tick.
      /// </summary>
      private void setupScreenSaver()
	  {
		  //turn on double buffering
		  enableDoubleBuffering();

		  //hide the cursor
		  Cursor.Hide();					

		  //make us fullscreen
		  this.Bounds = Screen.PrimaryScreen.Bounds;					

		  //make us fullscreen
		  this.WindowState = FormWindowState.Maximized;
		  this.ShowInTaskbar = false;
		  
		  //grab regstry settings
		  RegistryKey key=Registry.LocalMachine.OpenSubKey("SOFTWARE\\makersite.example\\priviTra");
		  if (key!=null)
		  {
			  try
			  {
				  // A missing value throws when ToString is called on null, and unparsable text
				  // throws in Parse; both fall back to the default.
				  Reg_hScrollSpeed = int.Parse(key.GetValue("ScrollSpeed").ToString());
			  } 
			  catch
			  {
				  // The default speed of 10 gives a tick of 1600 - 10*100 = 600 ms; each extra
				  // speed step takes 100 ms off.
				  Reg_hScrollSpeed = 10;
			  }

			  // This is true unless the value exists and its text is exactly "False", so a missing
			  // value counts as on.
			  Reg_chkShowSource = (key.GetValue("ShowSource") == null || key.GetValue("ShowSource").ToString() != "False");

			  try
			  {
				  Reg_txtAltSourceFile = key.GetValue("AltText").ToString();
			  } 
			  catch
			  {
				  Reg_txtAltSourceFile = "";
			  }

			  try
			  {
				  // TextColour is stored as a packed ARGB integer.
				  Reg_lblTextColourSample = Color.FromArgb(int.Parse(key.GetValue("TextColour").ToString()));
			  } 
			  catch
			  {
				  Reg_lblTextColourSample = Color.Lime;
			  }

			  try
			  {
				  // Opacity is a percentage; the default 80 becomes 0.8 below.
				  Reg_hScrollOpacity = int.Parse(key.GetValue("Opacity").ToString());
			  } 
			  catch
			  {
				  Reg_hScrollOpacity = 80;
			  }

			  Reg_chkDisplayFooter = (key.GetValue("DisplayFooter") == null || key.GetValue("DisplayFooter").ToString() != "False");

			  key.Close();
		  }
		  else
		  {
			  Reg_hScrollSpeed = 10;
			  Reg_chkShowSource = true;
			  Reg_lblTextColourSample = Color.Lime;
			  Reg_hScrollOpacity = 80;
			  Reg_txtAltSourceFile = "";
			  Reg_chkDisplayFooter = true;
		  }       

		  //apply opacity
		  this.Opacity = Reg_hScrollOpacity / 100d;

		  //apply speed
		  timerScroll.Interval = 1600 - (Reg_hScrollSpeed * 100);

		  //init labels
		  dynamicLabels = new dynamicLabel(this);
		  // A 1080-pixel-high screen gets 1080 / 16 = 67 labels.
		  int labelCount = this.Bounds.Height / 16;
		  for(int x=0;x<labelCount;x++)
		  {
			  dynamicLabels.AddLabel();
			  dynamicLabels[x].ForeColor = Reg_lblTextColourSample;
			  dynamicLabels[x].Font = new Font("Courier New", 8.25f);
			  dynamicLabels[x].Width = this.Bounds.Width;
			  dynamicLabels[x].Text = "";
			  // The labels cover the form, so they forward their mouse events to the form's
			  // handlers; otherwise moving or clicking over the text would not close the saver.
			  dynamicLabels[x].MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmSaver_MouseMove);
			  dynamicLabels[x].MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmSaver_MouseDown);
		  }

		  //grab source code unless a usable alt file is set
		  if(Reg_chkShowSource || Reg_txtAltSourceFile == "" || File.Exists(Reg_txtAltSourceFile) == false)
			  setShowSource();
		  else
		  {
			  //try to show alt
			  try
			  {
				  // This branch runs only when ShowSource is off and AltText names an existing
				  // file. If reading fails, setShowSource appends its own lines after any lines
				  // already read.
				  using(StreamReader sr = new StreamReader(Reg_txtAltSourceFile, Encoding.ASCII)) 
				  {
					  String line;
					  while ((line = sr.ReadLine()) != null) 
						  lstSourceCode.Items.Add(line);
				  }
			  } 
			  catch
			  {
					  //show default
					  setShowSource();
			  }
		  }
		  
		  //add 2 new lines at bottom
		  lstSourceCode.Items.Add("");
		  // The two blank lines give a gap between the end of the text and its restart when the
		  // scroll wraps.
		  lstSourceCode.Items.Add("");

		  //position footer
		  if(Reg_chkDisplayFooter)
		  {
			  // The footer pieces are placed from the right edge: on a 1920-pixel-wide screen,
			  // lblBrasafen sits at x 1730, lblObnotix at 1803 and lblCom at 1877.
			  lblBrasafen.Location = new Point(this.Bounds.Width - lblBrasafen.Width - 110, this.Bounds.Height - lblBrasafen.Height);
			  lblObnotix.Location = new Point(this.Bounds.Width - lblObnotix.Width - 37, this.Bounds.Height - lblObnotix.Height);
			  lblCom.Location = new Point(this.Bounds.Width - lblCom.Width + 5, this.Bounds.Height - lblCom.Height);
			  lblDateTime.Width = this.Bounds.Width;
			  lblDateTime.Location = new Point(0, this.Bounds.Height - lblDateTime.Height);
			  lblDateTime.Text = DateTime.Today.ToLongDateString() + ", " + DateTime.Now.ToShortTimeString();
			  // At one pixel high and placed at the date label's top-left corner, the white label
			  // draws a thin rule above the date.
			  lblOverline.Height = 1;
			  lblOverline.Width = this.Bounds.Width;
			  lblOverline.Location = lblDateTime.Location;
			  lblOverline.Text = "";
			  lblOverline.Visible = true;
			  lblBrasafen.Visible = true;
			  lblObnotix.Visible = true;
			  lblCom.Visible = true;
			  lblDateTime.Visible = true;
		  }
		  else
		  {
			  lblOverline.Visible = false;
			  lblBrasafen.Visible = false;
			  lblObnotix.Visible = false;
			  lblCom.Visible = false;
			  lblDateTime.Visible = false;
		  }		  		  
	  }

      private void enableDoubleBuffering()
	  {
		  //set doublebuffering
		  this.SetStyle(ControlStyles.DoubleBuffer| ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
		  // UpdateStyles applies the styles just set to the existing window.
		  this.UpdateStyles();
	  }

      /// <summary>
      /// Reads the path from the SupportBitFile registry value. If the key is absent, nothing is
      /// added; any exception, such as a missing value or an unreadable file, adds a single error
      /// line instead.
      /// </summary>
      private void setShowSource()
	  {
		  try
		  {
			  //sees if we want to show the source
			  using(RegistryKey key=Registry.LocalMachine.OpenSubKey("SOFTWARE\\makersite.example\\priviTra"))
			  if (key!=null)
			  {			  
				  //open file
				  using(StreamReader sr = new StreamReader(key.GetValue("SupportBitFile").ToString(), Encoding.ASCII)) 
				  {
					  String line;
					  while ((line = sr.ReadLine()) != null) 
						  lstSourceCode.Items.Add(line);
				  }
			  }
		  } 
		  catch
		  {
			  lstSourceCode.Items.Add("ERROR LOADING TEXT LINES.... Check your Options settings or try reinstalling.");
		  }
	  }
	}
}
