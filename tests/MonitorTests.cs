using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ETK_Demo.Tests
{
	// The MONITOR group on the driver stand-in.
	public class MonitorTests
	{
		static void ShowPage(Form1 form, string page)
		{
			// Clicking MONITOR shows MonitorPages and, as StartTests checks, turns on
			// monitorTimer.
			Ui.Click(Ui.Find<L7Button>(form, "MONITOR"));
			Ui.Get<TabControl>(form, "MonitorPages").SelectedTab = Ui.Get<TabPage>(form, page);
			Ui.Pump(0);
		}

		static string[] Texts(Form1 form, string field)
		{
			return Ui.Get<TextBox[]>(form, field).Select(t => Ui.Clean(t.Text)).ToArray();
		}

		static string[][] Rows(ListView list)
		{
			// Builds one string array per item, with the first column included and each cell
			// cleaned.
			return list.Items.Cast<ListViewItem>().Select(i =>
				i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => Ui.Clean(s.Text)).ToArray()).ToArray();
		}

		static int DriverSecondsLeft(Form1 form)
		{
			return (int)Ui.Call(form, "CalculateWdtRemainderSec");
		}

		[Fact]
		public void WatchdogStartRefreshAndStopReachTheDriver()
		{
			Ui.WithForm(false, form =>
			{
				ShowPage(form, "tabPageWdt");
				using (Answerer dialogs = new Answerer())
				{
					Ui.Get<TextBox>(form, "edtWdtSec").Text = "3";
					Ui.Click(Ui.Get<Label>(form, "lblWdtStart"));
					// Starting with 3 seconds shows one warning, which the Answerer's OK accepts.
					Assert.Equal(new[] { "This function will cause reboot when time is up." }, dialogs.Texts);
				}
				Assert.True(Ui.Get<Label>(form, "lblWdtStop").Visible);
				Assert.Equal(3, DriverSecondsLeft(form));

				// Thread.Sleep blocks the UI thread, so no form timer ticks; the drop below 3 must
				// come from the time CalculateWdtRemainderSec works out.
				Thread.Sleep(1100);
				Assert.True(DriverSecondsLeft(form) < 3);
				// Refresh must restart the count at the full 3 seconds.
				Ui.Click(Ui.Get<Label>(form, "lblRefresh"));
				Assert.Equal(3, DriverSecondsLeft(form));

				Ui.Click(Ui.Get<Label>(form, "lblWdtStop"));
				Assert.Equal(0, DriverSecondsLeft(form));
				Assert.True(Ui.Get<Label>(form, "lblWdtStart").Visible);
			});
		}

		[Fact]
		public void WatchdogRejectsTimeoutOutOfRangeAndNonNumber()
		{
			Ui.WithForm(false, form =>
			{
				ShowPage(form, "tabPageWdt");
				using (Answerer dialogs = new Answerer())
				{
					// 0 and 256 are both out of range and an empty box is not a number; each one
					// must leave the watchdog stopped.
					foreach (string timeout in new[] { "0", "256", "" })
					{
						Ui.Get<TextBox>(form, "edtWdtSec").Text = timeout;
						Ui.Click(Ui.Get<Label>(form, "lblWdtStart"));
					}
					Assert.Equal(new[] { "Timeout second over range", "Timeout second over range", "Data is wrong!" },
						dialogs.Texts.Where((t, i) => i % 2 == 1).ToArray());
				}
				Assert.True(Ui.Get<Label>(form, "lblWdtStart").Visible);
				Assert.Equal(0, DriverSecondsLeft(form));
			});
		}

		[Fact]
		public void VoltageRowsShowTheirRailsAndNotSupportedRailShowsNA()
		{
			Ui.WithForm(false, form =>
			{
				ShowPage(form, "tabPageVoltage");
				// Rows: +12V, -12V, VSB, +5V, +3.3V, VBAT, CPU VCore.
				Assert.Equal(new[] { "12.1200 V", "N/A", "5.0200 V", "4.9600 V", "3.3100 V", "3.0500 V", "1.2500 V" },
					Texts(form, "edtVoltageValues"));
			});
		}

		[Fact]
		public void FanAndTemperatureRowsShowTheirReadings()
		{
			Ui.WithForm(false, form =>
			{
				ShowPage(form, "tabPageFanTemperature");
				Assert.Equal(new[] { "3150 RPM", "2480 RPM", "48.50 °C", "36.25 °C" },
					Texts(form, "edtFanTemperatureValues"));
			});
		}

		[Fact]
		public void CpuAndMemoryRowsShowTheDriverInfo()
		{
			Ui.WithForm(false, form =>
			{
				ShowPage(form, "tabPageCpuMem");
				// Rows: Name, Package, Speed, Model (hex), Family, Stepping (hex).
				Assert.Equal(new[] { "SIM CPU 1600", "SIM-BGA", "1600", "1C", "6", "A" }, Texts(form, "edtCpuValues"));
				// The {0:0,0} format uses the current culture's group separator, so 4194304
				// becomes 4,194,304 KB under en-US and the expected text follows the test
				// machine's culture.
				Assert.Equal(new[] { 4194304, 3145728, 8388608, 6291456 }.Select(kb => String.Format("{0:0,0} KB", kb)).ToArray(),
					Texts(form, "edtMemValues"));
			});
		}

		[Fact]
		public void HddInfoListsPartitionsAgainEachTimeItIsShown()
		{
			Ui.WithForm(false, form =>
			{
				string[][] expected =
				{
					new[] { "C: SYSTEM", "40960 MB", "12288 MB", "NTFS" },
					new[] { "D: DATA", "81920 MB", "40000 MB", "FAT32" },
					new[] { "E: LINUX", "20480 MB", "19000 MB", "LINUX" },
				};
				ShowPage(form, "tabPageHddInfo");
				Assert.Equal(expected, Rows(Ui.Get<ListView>(form, "lViewHddInfo")));
				ShowPage(form, "tabPageCpuMem");
				// Leaving the page and coming back must rebuild the list with the same three rows,
				// not append a second copy.
				ShowPage(form, "tabPageHddInfo");
				Assert.Equal(expected, Rows(Ui.Get<ListView>(form, "lViewHddInfo")));
			});
		}

		[Fact]
		public void SmartListsDrivesAndTheSelectedDrivesAttributes()
		{
			Ui.WithForm(false, form =>
			{
				ShowPage(form, "tabPageSmart");
				ListView drives = Ui.Get<ListView>(form, "listviewDrive");
				ListView smart = Ui.Get<ListView>(form, "listviewSmart");
				Assert.Equal(new[]
				{
					new[] { "SIM-DISK-A100", "SA0001", "238475 MB" },
					new[] { "SIM-DISK-B200", "SB0002", "38147 MB" },
				}, Rows(drives));

				// Columns: ID, Name, Value, Threshold, Worst.
				drives.Items[0].Selected = true;
				// Pumping lets the selection change reach the form, which then fills listviewSmart
				// for that drive.
				Ui.Pump(0);
				Assert.Equal(new[]
				{
					new[] { "01", "Raw Read Error Rate", "100", "6", "97" },
					new[] { "09", "Power On Hours", "98", "0", "95" },
					new[] { "C2", "Temperature Celsius", "36", "0", "45" },
					new[] { "05", "Reallocated Sector Count", "100", "36", "99" },
				}, Rows(smart));

				drives.Items[1].Selected = true;
				Ui.Pump(0);
				// The second drive's three rows must replace the first drive's four.
				Assert.Equal(new[]
				{
					new[] { "03", "Spin Up Time", "97", "21", "94" },
					new[] { "0C", "Power Cycle Count", "99", "20", "96" },
					new[] { "C7", "UDMA CRC Error Count", "200", "0", "198" },
				}, Rows(smart));
			});
		}
	}
}
