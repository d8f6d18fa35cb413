/*
 * An installer class marked RunInstaller(true) so that installation tools pick it up. It adds no
 * steps of its own, and Commit only passes through to the base installer.
 */
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;

namespace WebReports2
{
	/// <summary>
	/// Summary description for InstallerWebReports.
	/// </summary>
	[RunInstaller(true)]
	public class InstallerWebReports : System.Configuration.Install.Installer
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes the designer container, if there is one, before the base class cleans up.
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

		private void InitializeComponent()
		{
		}

		public InstallerWebReports()
		{
			InitializeComponent();
		}

		public override void Commit(IDictionary savedState)
		{
			base.Commit (savedState);
		}
	}
}
