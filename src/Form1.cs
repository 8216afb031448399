/*
 * Boots an ADwin device from a boot file and loads one process at startup, then lets the user
 * start the process and polls parameter 10 on a timer until it reads 1, at which point 1000 values
 * of DATA_1 are shown in the list box. After each device call, ADwin_Error_Check reports, clears
 * and stops on any error. Start is enabled only after both boot and load succeed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bas_dmo3
{
	public class Form1 : System.Windows.Forms.Form
	{
		private const String btlfile = "c:\\ADwin\\adwin9.btl";
		private const String process = "C:\\ADwin\\ADbasic\\samples_ADwin\\BAS_DMO3.t91";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label Linfo;
		private System.Windows.Forms.Timer Timer1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button bExit;
		private System.Windows.Forms.Button BStart;
		public ADWINCONTROLLib.ADwinClass axADwin1;
		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.Linfo = new System.Windows.Forms.Label();
			this.Timer1 = new System.Windows.Forms.Timer(this.components);
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.bExit = new System.Windows.Forms.Button();
			this.BStart = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Linfo
			// 
			this.Linfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Linfo.Location = new System.Drawing.Point(28, 408);
			this.Linfo.Name = "Linfo";
			this.Linfo.Size = new System.Drawing.Size(219, 23);
			this.Linfo.TabIndex = 1;
			this.Linfo.Text = "Created with C#.Net - .Net Framework 1.1";
			this.Linfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Timer1
			// 
			this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(28, 24);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(219, 342);
			this.listBox1.TabIndex = 3;
			// 
			// bExit
			// 
			this.bExit.Image = ((System.Drawing.Image)(resources.GetObject("bExit.Image")));
			this.bExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bExit.Location = new System.Drawing.Point(120, 376);
			this.bExit.Name = "bExit";
			this.bExit.TabIndex = 2;
			this.bExit.Text = "Quit";
			this.bExit.Click += new System.EventHandler(this.bExit_Click);
			// 
			// BStart
			// 
			this.BStart.Enabled = false;
			this.BStart.Image = ((System.Drawing.Image)(resources.GetObject("BStart.Image")));
			this.BStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BStart.Location = new System.Drawing.Point(28, 376);
			this.BStart.Name = "BStart";
			this.BStart.TabIndex = 0;
			this.BStart.Text = "Start";
			this.BStart.Click += new System.EventHandler(this.bStart_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(274, 439);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.bExit);
			this.Controls.Add(this.Linfo);
			this.Controls.Add(this.BStart);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Form1";
			this.Text = "ADwin - bas_dmo3 - V1.0";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}
		private void Form1_Load(object sender, System.EventArgs e)
		{
			axADwin1 = new ADWINCONTROLLib.ADwinClass();
			axADwin1.DeviceNo = 336;
			axADwin1.Show_Errors  = 0;
			
			axADwin1.Boot(btlfile);
			if (ADwin_Error_Check())
			{
				Linfo.ForeColor = Color.Red;
				Linfo.Text		= " Boot ADwin System failed!";
			}
			else
			{
				axADwin1.Load_Process(process);
				if (!ADwin_Error_Check())
				{
					Linfo.ForeColor = Color.Black;
					Linfo.Text = "Boot and Load_Process were successful";
					BStart.Enabled = true;
				}
			}
		}
		private void bStart_Click(object sender, System.EventArgs e)
		{
			axADwin1.Start_Process(1);
			if (!ADwin_Error_Check())
			{
				Timer1.Enabled = true;
				Linfo.ForeColor = Color.Black;
				Linfo.Text = "Process started sucessfully";
			}	
		}

		private void bExit_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		private void Timer1_Tick(object sender, System.EventArgs e)
		{
			// The array is sized 1001 so its indices 1 through 1000 line up with DATA_1 indices,
			// and element 0 is left unused.
			int[] bas_array = new int [1001];
			int i;
			// Until parameter 10 reads 1, the tick does nothing and polling continues.
			if (axADwin1.Get_Par(10)==1) 
			{				
				if (!ADwin_Error_Check())
				{
					listBox1.Items.Clear();
					// The array is read from element 1 on, matching the 1 through 1000 count
					// passed here.
					axADwin1.GetData_Long(1,out bas_array[1],1,1000);
					if (!ADwin_Error_Check())
					{
						listBox1.Items.Add("bas_dmo3 values out of DATA_1");
						listBox1.Items.Add("");			
						for(i=1;i<=1000;i++)
							listBox1.Items.Add("DATA_1[" + i.ToString("0000") + "]  Value = " + 
							bas_array[i]);	
						// The timer is stopped so the list is filled only once per start.
						Timer1.Enabled = false;
					}
				}
			}	 
		}

		private bool  ADwin_Error_Check()
		{
			int err;
			err = axADwin1.Last_Error;
			if (err != 0)
			{			
				// This stops polling, so later ticks do not keep querying a failed device.
				Timer1.Enabled = false;
				MessageBox.Show("ADwin-Error No.: " + err+ 
						" - " + axADwin1.Get_Last_Error_Text(err),
				"ADwin-Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				
				// Last_Error is reset so the next check does not report the same error again.
				axADwin1.Last_Error = 0;
				Linfo.ForeColor = Color.Red;
				Linfo.Text    = "Error!";
				return true;
			}
			else
				return false;
		}
	}
}
