using System;
using System.Windows.Forms;
using System.Globalization;

namespace priviTra
{
	public class priviTra
	{
		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length > 0)
			{
				//make sure lowercase for correct matching of commandline parameter
				string arg = args[0].ToLower(CultureInfo.InvariantCulture).Trim();
				if(arg.Length > 2)
					arg = arg.Substring(0, 2);
				switch (arg)
				{
						//setup, run options dialog
					case "/c":
						setOptions();
						break;

						// Show preview
					case "/p": 
						// Preview does nothing and the program exits.
						break;

						// Show saver
					case "/s":
						runScreenSaver();
						break;
					default:
						MessageBox.Show("Invalid command line argument :" + arg ,
							"priviTra Error" , 
							MessageBoxButtons.OK , 
							MessageBoxIcon.Error );
						break;
				}
			}
			else
				runScreenSaver();
		}

		static void setOptions()
		{
			//display options window
			frmOptions frmOptions = new frmOptions();
			frmOptions.ShowDialog();
		}

		static void runScreenSaver()
		{
			//show the saver
			frmSaver frmSaver = new frmSaver();			
			frmSaver.ShowDialog();
		}
	}
}
