/*
 * A maximized 240 by 320 form with only a centred bold title label, shown as a splash screen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OIL_PPC
{
	public class SplashScreen : System.Windows.Forms.Form
	{
		private IContainer components;
		private Label label1;

		public SplashScreen()
		{
			InitializeComponent();
		}

		#region "Windows Form Designer generated code"

		/// <summary>
		/// Disposes designer components before the base form releases its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			label1 = new Label();
			base.SuspendLayout();
			label1.Font = new Font("Tahoma", 16f, FontStyle.Bold);
			label1.Location = new System.Drawing.Point(10, 130);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(220, 40);
			label1.Text = "Elretix PocketOil";
			label1.TextAlign = ContentAlignment.MiddleCenter;
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(label1);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "SplashScreen";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
