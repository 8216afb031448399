// Stand-in for the measurement device and its control, which can't be had here; written from Form1's calls.
// A Windows path names a file under the folder in STUB_DRIVE_C, which stands for drive C:.
// Analog input 1 is the text file in STUB_ADC1: one integer a line, begun again after its last line.
using System;
using System.Collections.Generic;
using System.IO;

namespace ADWINCONTROLLib
{
	public class ADwinClass
	{
		private static readonly string[] errorTexts = {
			"No error",
			"Boot file not found",
			"Device not booted",
			"Process file not found",
			"No process loaded",
			"Signal file of analog input 1 not found",
			"Data array does not exist"
		};
		private bool booted;
		private bool processLoaded;
		private int[] pars = new int[81];
		private Dictionary<int, int[]> dataArrays = new Dictionary<int, int[]>();

		public int DeviceNo { get; set; }
		public int Show_Errors { get; set; }
		public int Last_Error { get; set; }

		private static string OnDriveC(string file)
		{
			return Environment.GetEnvironmentVariable("STUB_DRIVE_C") + "/" + file.Substring(2).Replace('\\', '/').TrimStart('/');
		}

		public void Boot(string file)
		{
			if (!File.Exists(OnDriveC(file)))
			{
				Last_Error = 1;
				return;
			}
			booted = true;
			processLoaded = false;
			pars = new int[81];
			dataArrays.Clear();
		}

		public void Load_Process(string file)
		{
			if (!booted)
				Last_Error = 2;
			else if (!File.Exists(OnDriveC(file)))
				Last_Error = 3;
			else
				processLoaded = true;
		}

		// The loaded process samples analog input 1 a thousand times into DATA_1[1..1000], then sets Par_10 to 1.
		public void Start_Process(int no)
		{
			string signalFile = Environment.GetEnvironmentVariable("STUB_ADC1");
			if (!processLoaded)
			{
				Last_Error = 4;
				return;
			}
			if (!File.Exists(signalFile))
			{
				Last_Error = 5;
				return;
			}
			string[] lines = File.ReadAllLines(signalFile);
			int[] data = new int[1001];
			for (int i = 1; i <= 1000; i++)
				data[i] = int.Parse(lines[(i - 1) % lines.Length]);
			dataArrays[1] = data;
			pars[10] = 1;
		}

		public int Get_Par(int no)
		{
			return pars[no];
		}

		public unsafe void GetData_Long(int DataNo, out int Data, int Startindex, int Count)
		{
			Data = 0;
			int[] data;
			if (!dataArrays.TryGetValue(DataNo, out data))
			{
				Last_Error = 6;
				return;
			}
			fixed (int* p = &Data)
				for (int i = 0; i < Count; i++)
					p[i] = data[Startindex + i];
		}

		public string Get_Last_Error_Text(int err)
		{
			return errorTexts[err];
		}
	}
}
