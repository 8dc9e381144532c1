/*
 * Checks how Form1 starts and closes. In simulation it shows a fixed board name and 16 input and
 * 16 output tiles; otherwise it takes the board name from the driver. The driver may be open only
 * once, so a second start while it is open shows an error and disposes the form. Each group button
 * shows its own TabControl and runs only that group's timer.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ETK_Demo.Tests
{
	public class StartTests
	{
		[Fact]
		public void SimulationShowsBoardNameGroupButtonsAndGpioTiles()
		{
			Ui.WithForm(true, form =>
			{
				Assert.Equal("EPIA demo", Ui.Get<Label>(form, "lblBoard").Text);
				Assert.Equal(new[] { "CONTROL", "MONITOR", "FLASH PORT", "ABOUT" },
					Ui.All<L7Button>(form).Select(b => b.Text).ToArray());
				Assert.Equal(16, Ui.Get<CGpioButton[]>(form, "btnGpIn").Length);
				Assert.Equal(16, Ui.Get<CGpioButton[]>(form, "btnGpOut").Length);
			});
		}

		[Fact]
		public void BoardNameComesFromDriverAndCloseReleasesIt()
		{
			Ui.Run(() =>
			{
				Form1 form = Ui.Start(false);
				Assert.Equal("SIM-BOARD", Ui.Get<Label>(form, "lblBoard").Text);
				Ui.Close(form);

				// The driver was closed, so a new start opens it again without an error box.
				using (Answerer dialogs = new Answerer())
				{
					Form1 again = Ui.Start(false);
					Ui.Close(again);
					Assert.Empty(dialogs.Seen);
				}
			});
		}

		[Fact]
		public void StartWhileDriverIsOpenShowsErrorAndCloses()
		{
			Ui.Run(() =>
			{
				Form1 first = Ui.Start(false);
				try
				{
					using (Answerer dialogs = new Answerer())
					{
						Form1 second = Ui.Start(false);
						Assert.Equal(new[] { "SMART ETK is already initialized, it cannot be opened twice." }, dialogs.Texts);
						// The form that failed to open the driver must already be disposed when
						// Start returns.
						Assert.True(second.IsDisposed);
					}
				}
				finally
				{
					Ui.Close(first);
				}
			});
		}

		[Fact]
		public void GroupButtonsShowOneGroupAndItsTimers()
		{
			Ui.WithForm(false, form =>
			{
				string[] groups = { "HwControlPages", "MonitorPages", "FlashPages", "InfoPages" };
				foreach (L7Button button in Ui.All<L7Button>(form))
				{
					Ui.Click(button);
					// The button's position in Ui.All's order picks the matching entry of groups,
					// so the button order and the array order must agree.
					int shown = Ui.All<L7Button>(form).IndexOf(button);
					for (int i = 0; i < groups.Length; ++i)
						Assert.Equal(i == shown, Ui.Get<TabControl>(form, groups[i]).Visible);
					Assert.Equal(shown == 0, Ui.Get<Timer>(form, "gpioTimer").Enabled);
					Assert.Equal(shown == 1, Ui.Get<Timer>(form, "monitorTimer").Enabled);
				}

				TabControl about = Ui.Get<TabControl>(form, "InfoPages");
				string[] lines = Ui.All<Label>(about).Select(l => l.Text).ToArray();
				// The version line uses the assembly version of Form1's own assembly.
				Assert.Contains("SMART ETK Version: " + typeof(Form1).Assembly.GetName().Version, lines);
				Assert.Contains("Support OS: ", lines);
				Assert.Contains("Ubuntu", lines);
				Assert.Contains(Properties.Resources.strReleaseDate, lines);
				Assert.Contains(Properties.Resources.strViaCopyright, lines);
			});
		}
	}
}
