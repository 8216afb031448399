/*
 * Runs Form1 against ADwinClass on a throwaway drive C: in the temp folder, with STUB_DRIVE_C and
 * STUB_ADC1 pointed at it before each form is built. Helpers pump the message loop so timer ticks
 * run on the test thread, and they close modal error dialogs to read their captions.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using bas_dmo3;
using Xunit;

namespace tests
{
	public class Form1Tests
	{
		private static readonly string[] signal = { "120", "-35", "2047", "0", "-2048", "512", "7" };

		// Lays out a drive C: and a signal file for the stand-in, then shows a Form1 as Main would.
		private static Form1 Open(bool bootFile = true, bool processFile = true, bool signalFile = true)
		{
			// A fresh Guid folder per call keeps tests from seeing each other's files.
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			string samples = Path.Combine(root, "ADwin", "ADbasic", "samples_ADwin");
			Directory.CreateDirectory(samples);
			if (bootFile)
				File.WriteAllText(Path.Combine(root, "ADwin", "adwin9.btl"), "");
			if (processFile)
				File.WriteAllText(Path.Combine(samples, "BAS_DMO3.t91"), "");
			if (signalFile)
				File.WriteAllLines(Path.Combine(root, "adc1.txt"), signal);
			// These are process-wide, so each Open repoints them; they must be set before Form1 is
			// built, since startup boots at once.
			Environment.SetEnvironmentVariable("STUB_DRIVE_C", root);
			Environment.SetEnvironmentVariable("STUB_ADC1", Path.Combine(root, "adc1.txt"));
			Form1 form = new Form1();
			form.Show();
			return form;
		}

		private static void PumpUntil(Func<bool> done, int milliseconds = 5000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Ends at done or at the timeout without failing, so callers assert afterwards;
			// DoEvents lets Form1's timer tick here.
			while (!done() && watch.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		// Runs act; a timer started before it closes the modal dialog it opens and returns its caption.
		private static string CaptionOfDialog(Action act)
		{
			string caption = null;
			Timer closer = new Timer { Interval = 100 };
			// act blocks while the dialog is modal, so the dialog's own message loop runs this
			// tick; the caption stays null if no dialog appears.
			closer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms)
					if (!(open is Form1))
					{
						caption = open.Text;
						open.Close();
						return;
					}
			};
			closer.Start();
			act();
			closer.Dispose();
			return caption;
		}

		[Fact]
		public void StartUpBootsAndLoadsTheProcess()
		{
			using (Form1 form = Open())
			{
				Assert.Equal("Boot and Load_Process were successful", form.Controls["Linfo"].Text);
				Assert.True(form.Controls["BStart"].Enabled);
			}
		}

		[Fact]
		public void StartRunsTheProcess()
		{
			using (Form1 form = Open())
			{
				((Button)form.Controls["BStart"]).PerformClick();
				Assert.Equal("Process started sucessfully", form.Controls["Linfo"].Text);
				Assert.Equal(1, form.axADwin1.Get_Par(10));
			}
		}

		[Fact]
		public void TimerReadsDataIntoTheListAndStops()
		{
			using (Form1 form = Open())
			{
				ListBox list = (ListBox)form.Controls["listBox1"];
				((Button)form.Controls["BStart"]).PerformClick();
				// 1002 items are a heading, a blank line and DATA_1[1..1000]; with 7 signal lines,
				// index 1000 reads line (1000-1) % 7 = 5, giving 512.
				PumpUntil(() => list.Items.Count == 1002);
				Assert.Equal(1002, list.Items.Count);
				Assert.Equal("bas_dmo3 values out of DATA_1", list.Items[0]);
				Assert.Equal("", list.Items[1]);
				Assert.Equal("DATA_1[0001]  Value = " + signal[0], list.Items[2]);
				Assert.Equal("DATA_1[1000]  Value = " + signal[999 % signal.Length], list.Items[1001]);
				// If the list stays empty for 500 ms after clearing, the timer stopped after one
				// read.
				list.Items.Clear();
				PumpUntil(() => list.Items.Count > 0, 500);
				Assert.Empty(list.Items);
			}
		}

		[Fact]
		public void QuitClosesTheWindow()
		{
			Form1 form = Open();
			((Button)form.Controls["bExit"]).PerformClick();
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void DeviceErrorsShowADialogAndClear()
		{
			Form1 form = null;
			Assert.Equal("ADwin-Error", CaptionOfDialog(() => form = Open(bootFile: false)));
			Assert.Equal("Boot ADwin System failed!", form.Controls["Linfo"].Text.Trim());
			Assert.False(form.Controls["BStart"].Enabled);
			form.Dispose();

			Assert.Equal("ADwin-Error", CaptionOfDialog(() => form = Open(processFile: false)));
			Assert.Equal("Error!", form.Controls["Linfo"].Text);
			Assert.Equal(Color.Red, form.Controls["Linfo"].ForeColor);
			Assert.False(form.Controls["BStart"].Enabled);
			// Zero shows that the form cleared error 3 after its dialog.
			Assert.Equal(0, form.axADwin1.Last_Error);
			form.Dispose();

			using (form = Open(signalFile: false))
			{
				// Without the signal file, Start_Process sets error 5 and never writes DATA_1.
				Assert.Equal("ADwin-Error", CaptionOfDialog(((Button)form.Controls["BStart"]).PerformClick));
				Assert.Equal("Error!", form.Controls["Linfo"].Text);
				Assert.Empty(((ListBox)form.Controls["listBox1"]).Items);
			}
		}
	}
}
