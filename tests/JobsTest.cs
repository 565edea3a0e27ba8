/*
 * Drives the saver and options forms through NUnit, reading their private controls and calling
 * their private handlers by reflection, with the registry key as the only state the two forms
 * share. SetUp deletes the settings so each form starts from its defaults, and TearDown stops the
 * dismisser timer and disposes every open form. A modal message box or common dialog blocks the
 * test thread, so DismissNextDialog arms a timer that closes the first new form from inside its
 * modal loop and records its caption for the test to compare. Pump lets queued messages and timers
 * run for a set time.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

using elbeDor;

namespace priviTra.Tests
{
	/// <summary>The jobs of priviTra, driven through its forms as the program opens them.</summary>
	[TestFixture]
	public class JobsTest
	{
		const string KeyName = "SOFTWARE\\makersite.example\\priviTra";
		/// <summary>
		/// The exact first list item a saver shows when its configured source file cannot be read.
		/// </summary>
		const string ErrorLine = "ERROR LOADING TEXT LINES.... Check your Options settings or try reinstalling.";

		/// <summary>
		/// Snapshot taken by DismissNextDialog; the tick treats any form not in it as the dialog.
		/// </summary>
		static ArrayList formsBefore;
		/// <summary>
		/// Captions of dismissed dialogs in order, cleared in SetUp so each test sees only its own.
		/// </summary>
		static ArrayList dialogs = new ArrayList();
		/// <summary>
		/// Static so TearDown can stop a timer whose dialog never appeared; left running, it would
		/// close a form of the next test.
		/// </summary>
		static Timer dismisser;

		[SetUp]
		public void ClearSettings()
		{
			// With false, a missing key (the first test) raises no exception; deleting the parent
			// also drops the priviTra key beneath it.
			Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\makersite.example", false);
			dialogs.Clear();
		}

		[TearDown]
		public void CloseForms()
		{
			if (dismisser != null)
				dismisser.Stop();
			// Copied first because disposing a form removes it from OpenForms while it is being
			// enumerated.
			foreach (Form form in new ArrayList(Application.OpenForms))
				form.Dispose();
		}

		static object Get(object o, string field)
		{
			// GetField returns null for an unknown name, so a misspelt field fails here with a
			// NullReferenceException.
			return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		static void Call(object o, string method)
		{
			// Passes null for both sender and e, so it suits only two-parameter handlers that use
			// neither.
			o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, null });
		}

		/// <summary>Raises an event on a control the way a user's input does, through its handlers.</summary>
		static void Raise(object control, string onEvent, EventArgs e)
		{
			// Found on Control so the protected method resolves for any control type; Invoke still
			// dispatches to a form's override.
			typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		static void Pump(int milliseconds)
		{
			// Wall-clock loop: Pump(1000) gives about 100 rounds of DoEvents, enough for the 300
			// ms dismisser and the forms' own timers.
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		/// <summary>Closes the next form that opens (a message box or a common dialog, from inside
		/// its modal loop) and records its caption.</summary>
		static void DismissNextDialog()
		{
			// Must run before the call that opens the dialog, since that call does not return
			// until the dialog closes.
			formsBefore = new ArrayList(Application.OpenForms);
			dismisser = new Timer();
			dismisser.Interval = 300;
			dismisser.Tick += new EventHandler(dismisser_Tick);
			dismisser.Start();
		}

		static void dismisser_Tick(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms)
				if (!formsBefore.Contains(form))
				{
					// Stopped before closing so no later tick closes another form; closing ends
					// the modal loop and the test resumes.
					dismisser.Stop();
					dialogs.Add(form.Text);
					form.Close();
					return;
				}
		}

		static frmOptions ShowOptions()
		{
			frmOptions options = new frmOptions();
			options.Show();
			// One second lets the options form load and reach full opacity, which the tests then
			// assert.
			Pump(1000);
			return options;
		}

		static frmSaver ShowSaver()
		{
			frmSaver saver = new frmSaver();
			saver.Show();
			return saver;
		}

		[Test]
		public void SaverScrollsTheSavedAlternateFile()
		{
			// Three lines to scroll; the expected ticks below wrap back to the first.
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, new string[] { "one", "two", "three" });
			RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyName);
			// A ScrollSpeed of 12 is expected to give a 400 ms scroll interval.
			key.SetValue("ScrollSpeed", 12);
			key.SetValue("ShowSource", false);
			key.SetValue("AltText", file);
			key.SetValue("DisplayFooter", false);

			// Built before Show so the timer can be stopped and each tick driven by hand.
			frmSaver saver = new frmSaver();
			Timer timer = (Timer)Get(saver, "timerScroll");
			Assert.AreEqual(400, timer.Interval);
			timer.Stop();
			saver.Show();
			// Deleted after Show, so the lines must already be loaded and the ticks never touch
			// the file.
			File.Delete(file);

			Assert.AreEqual(0.8, saver.Opacity, 0.01);
			Assert.IsFalse(((Label)Get(saver, "lblDateTime")).Visible);
			dynamicLabel labels = (dynamicLabel)Get(saver, "dynamicLabels");
			// One label per 16 pixels of screen height, e.g. 768 / 16 = 48.
			Assert.AreEqual(Screen.PrimaryScreen.Bounds.Height / 16, labels.Count);
			Assert.AreEqual(16, labels[1].Top - labels[0].Top);
			Label last = labels[labels.Count - 1];
			// Each tick puts the next line in the bottom label: three file lines, two blanks, then
			// "one" again.
			foreach (string line in new string[] { "one", "two", "three", "", "", "one" })
			{
				Call(saver, "timerScroll_Tick");
				Assert.AreEqual(line, last.Text);
			}
			// After the wrap, the label above the bottom holds the previous blank, so lines move
			// upward.
			Assert.AreEqual("", labels[labels.Count - 2].Text);
		}

		[Test]
		public void SaverShowsTheBundledSourceOrTheErrorLine()
		{
			// Applying the defaults points the saver at frmSaver.cs beside the test assembly.
			Call(ShowOptions(), "btnApply_Click");
			string[] source = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(frmSaver).Assembly.Location), "frmSaver.cs"));
			ListBox list = (ListBox)Get(new frmSaver(), "lstSourceCode");
			ArrayList expected = new ArrayList(source);
			// The list carries two blank entries after the file's lines, as in the scroll order
			// above.
			expected.Add("");
			expected.Add("");
			CollectionAssert.AreEqual(expected, list.Items);

			// A missing path leaves only the error line and the two blanks.
			Registry.LocalMachine.CreateSubKey(KeyName).SetValue("SupportBitFile", "missing/frmSaver.cs");
			list = (ListBox)Get(new frmSaver(), "lstSourceCode");
			CollectionAssert.AreEqual(new string[] { ErrorLine, "", "" }, list.Items);
		}

		[Test]
		public void SaverFooterSitsAtTheBottomRight()
		{
			frmSaver saver = ShowSaver();
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			Label date = (Label)Get(saver, "lblDateTime");
			Label overline = (Label)Get(saver, "lblOverline");
			Label brasafen = (Label)Get(saver, "lblBrasafen");
			Label obnotix = (Label)Get(saver, "lblObnotix");
			Label com = (Label)Get(saver, "lblCom");
			Assert.IsTrue(date.Visible && overline.Visible && brasafen.Visible && obnotix.Visible && com.Visible);
			// The date label spans the bottom 16-pixel strip; the overline is a 1-pixel line along
			// its top edge.
			Assert.AreEqual(new Rectangle(0, screen.Height - 16, screen.Width, 16), date.Bounds);
			Assert.AreEqual(new Rectangle(0, screen.Height - 16, screen.Width, 1), overline.Bounds);
			StringAssert.StartsWith(DateTime.Today.ToLongDateString() + ", ", date.Text);
			Assert.AreEqual(screen.Height, com.Bottom);
			// The three labels sit left to right and end on the screen's bottom edge.
			Assert.IsTrue(brasafen.Left < obnotix.Left && obnotix.Left < com.Left && com.Left < screen.Width);
		}

		[Test]
		public void SaverClosesOnKeyClickOrMoveOfMoreThanTenPixels()
		{
			frmSaver saver = ShowSaver();
			Label label = ((dynamicLabel)Get(saver, "dynamicLabels"))[0];
			MouseEventArgs move = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
			// The event args hold zero coordinates, so the distance must come from
			// Cursor.Position; this first move sets the reference point.
			Cursor.Position = new Point(100, 100);
			Raise(label, "OnMouseMove", move);
			// 10 pixels on each axis keeps the saver open; 11 pixels down below closes it.
			Cursor.Position = new Point(110, 90);
			Raise(label, "OnMouseMove", move);
			Assert.IsFalse(saver.IsDisposed);
			Cursor.Position = new Point(100, 111);
			Raise(label, "OnMouseMove", move);
			Assert.IsTrue(saver.IsDisposed);

			saver = ShowSaver();
			Raise(((dynamicLabel)Get(saver, "dynamicLabels"))[0], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			Assert.IsTrue(saver.IsDisposed);

			saver = ShowSaver();
			Raise(saver, "OnKeyDown", new KeyEventArgs(Keys.Space));
			Assert.IsTrue(saver.IsDisposed);
		}

		[Test]
		public void OptionsLoadApplyAndResetMeetTheSaverThroughTheRegistry()
		{
			frmOptions options = ShowOptions();
			HScrollBar speed = (HScrollBar)Get(options, "hScrollSpeed");
			CheckBox source = (CheckBox)Get(options, "chkShowSource");
			CheckBox footer = (CheckBox)Get(options, "chkDisplayFooter");
			TextBox file = (TextBox)Get(options, "txtAltSourceFile");
			Button apply = (Button)Get(options, "btnApply");
			// Defaults after a cleared key: full opacity, speed 10, both boxes checked, lime text,
			// opacity bar 80 and Apply disabled until a change.
			Assert.AreEqual(1.0, options.Opacity, 0.01);
			Assert.AreEqual(10, speed.Value);
			Assert.IsTrue(source.Checked && footer.Checked);
			Assert.AreEqual(Color.Lime.ToArgb(), ((Label)Get(options, "lblTextColourSample")).ForeColor.ToArgb());
			Assert.AreEqual(80, ((HScrollBar)Get(options, "hScrollOpacity")).Value);
			Assert.IsFalse(apply.Enabled);
			ListBox license = (ListBox)Get(options, "listBoxLicense");
			Assert.IsTrue(license.Items.Contains(Environment.UserName) && license.Items.Contains(Environment.UserDomainName));

			// Any single change enables Apply.
			footer.Checked = false;
			Assert.IsTrue(apply.Enabled);
			source.Checked = false;
			file.Text = "other.txt";
			speed.Value = 12;
			Call(options, "btnApply_Click");
			Assert.IsFalse(apply.Enabled);
			RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyName);
			// All six values joined into one string so they are compared at once; the colour is
			// stored as its ARGB integer.
			Assert.AreEqual("12 False other.txt " + Color.Lime.ToArgb() + " 80 False", key.GetValue("ScrollSpeed") + " " + key.GetValue("ShowSource") + " " + key.GetValue("AltText") + " " + key.GetValue("TextColour") + " " + key.GetValue("Opacity") + " " + key.GetValue("DisplayFooter"));
			// The saver runs in another process, so the saved key must already be in Mono's registry files.
			string[] stored = Directory.GetFiles(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "values.xml", SearchOption.AllDirectories);
			Assert.IsTrue(stored.Length == 1 && File.ReadAllText(stored[0]).IndexOf("other.txt") >= 0);

			// A new options form reads the applied values back, and a saver shown now hides its
			// date footer.
			options = ShowOptions();
			footer = (CheckBox)Get(options, "chkDisplayFooter");
			Assert.AreEqual(12, ((HScrollBar)Get(options, "hScrollSpeed")).Value);
			Assert.IsFalse(footer.Checked || ((CheckBox)Get(options, "chkShowSource")).Checked);
			Assert.AreEqual("other.txt", ((TextBox)Get(options, "txtAltSourceFile")).Text);
			Assert.IsFalse(((Label)Get(ShowSaver(), "lblDateTime")).Visible);

			// Defaults resets controls and registry together and disables Apply again.
			Call(options, "btnDefaults_Click");
			Assert.IsTrue(footer.Checked);
			Assert.IsFalse(((Button)Get(options, "btnApply")).Enabled);
			key = Registry.LocalMachine.OpenSubKey(KeyName);
			Assert.AreEqual("10 True True", key.GetValue("ScrollSpeed") + " " + key.GetValue("ShowSource") + " " + key.GetValue("DisplayFooter"));
		}

		[Test]
		public void OkAsksToSaveUnsavedChangesThenFadesOutAndCloses()
		{
			frmOptions options = ShowOptions();
			((CheckBox)Get(options, "chkDisplayFooter")).Checked = false;
			DismissNextDialog();
			Raise(Get(options, "btnOK"), "OnClick", EventArgs.Empty);
			// The unsaved change raises one warning; once it is dismissed, nothing has been
			// written and the key is still absent.
			CollectionAssert.AreEqual(new string[] { "priviTra Warning" }, dialogs);
			Assert.IsNull(Registry.LocalMachine.OpenSubKey(KeyName));
			// After a second of pumping, the form has faded out and is disposed.
			Pump(1000);
			Assert.IsTrue(options.IsDisposed);
		}

		[Test]
		public void BrowseIsEnabledWithoutTheSourceAndCancelKeepsThePath()
		{
			frmOptions options = ShowOptions();
			PictureBox browse = (PictureBox)Get(options, "btnSource");
			TextBox file = (TextBox)Get(options, "txtAltSourceFile");
			// Browse is disabled while the bundled source is chosen.
			Assert.IsFalse(browse.Enabled);
			((CheckBox)Get(options, "chkShowSource")).Checked = false;
			Assert.IsTrue(browse.Enabled && file.Enabled);
			file.Text = "old.txt";
			DismissNextDialog();
			// The dismissed file dialog counts as a cancel, so the typed path stays.
			Raise(browse, "OnClick", EventArgs.Empty);
			CollectionAssert.AreEqual(new string[] { "Select Source File" }, dialogs);
			Assert.AreEqual("old.txt", file.Text);
		}

		[Test]
		public void ColourDialogStartsFromTheSampleColour()
		{
			frmOptions options = ShowOptions();
			Label sample = (Label)Get(options, "lblTextColourSample");
			// The dialog starts from red; dismissing it leaves red, yet Apply is enabled.
			sample.ForeColor = Color.Red;
			DismissNextDialog();
			Raise(Get(options, "btnColour"), "OnClick", EventArgs.Empty);
			Assert.AreEqual(1, dialogs.Count);
			Assert.AreEqual(Color.Red.ToArgb(), sample.ForeColor.ToArgb());
			Assert.IsTrue(((Button)Get(options, "btnApply")).Enabled);
		}

		[Test]
		public void SystemInfoWarnsWhenMsinfo32CannotStartAndTheHomePageLinkIgnoresFailure()
		{
			frmOptions options = ShowOptions();
			string path = Environment.GetEnvironmentVariable("PATH");
			// An empty PATH stops msinfo32 from starting; the link handler must also not throw,
			// and finally restores PATH.
			Environment.SetEnvironmentVariable("PATH", "");
			try
			{
				DismissNextDialog();
				Raise(Get(options, "btnSysInfo"), "OnClick", EventArgs.Empty);
				CollectionAssert.AreEqual(new string[] { "priviTra Warning" }, dialogs);
				Call(options, "linkLabelHomePage_LinkClicked");
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Test]
		public void PreviewDoesNothingAndAnUnknownArgumentShowsAnError()
		{
			MethodInfo main = typeof(priviTra).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			DismissNextDialog();
			// /p shows nothing, so the still-armed timer goes on to close the /x error; a second
			// dismisser catches the one for "x".
			main.Invoke(null, new object[] { new string[] { "/p" } });
			Assert.AreEqual(0, dialogs.Count);
			main.Invoke(null, new object[] { new string[] { "/x" } });
			DismissNextDialog();
			main.Invoke(null, new object[] { new string[] { "x" } });
			CollectionAssert.AreEqual(new string[] { "priviTra Error", "priviTra Error" }, dialogs);
		}
	}
}
