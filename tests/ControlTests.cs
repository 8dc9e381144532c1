/*
 * Drives Form1's CONTROL pages (GPIO tiles, SMBus and LCD backlight) on the shared UI thread.
 * Through Ui, it clicks controls the way mouse input reaches them and reads private fields by
 * name. The LCD test starts the form twice, so its second half checks what Form1 read back from
 * the driver rather than what one form kept.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ETK_Demo.Tests
{
	// The CONTROL group on the driver stand-in, whose input k reads the level last written to output k.
	public class ControlTests
	{
		/// <summary>
		/// These are press heights for Ui.ClickAt. The asserts below show that a press at 5 selects
		/// a tile, and a press at 40 makes a selected output high while an unselected one stays
		/// low.
		/// </summary>
		const int SelectStrip = 5, LevelStrip = 40;

		[Fact]
		public void GpioSelectedOutputDrivesItsInputAndUnselectedOutputIgnoresClicks()
		{
			Ui.WithForm(false, form =>
			{
				CGpioButton[] ins = Ui.Get<CGpioButton[]>(form, "btnGpIn");
				CGpioButton[] outs = Ui.Get<CGpioButton[]>(form, "btnGpOut");
				Ui.ClickAt(ins[2], SelectStrip);
				Ui.ClickAt(ins[3], SelectStrip);
				Ui.ClickAt(outs[2], SelectStrip);
				Ui.ClickAt(outs[2], LevelStrip);
				Ui.ClickAt(outs[3], LevelStrip);
				Assert.True(outs[2].IsHigh());
				Assert.False(outs[3].IsHigh());

				// Inputs are checked only after 700 ms of pumped messages, so the form's timers
				// have had time to run and read the levels back.
				Ui.Pump(700);
				Assert.True(ins[2].IsHigh());
				Assert.False(ins[3].IsHigh());

				Ui.Click(Ui.Find<Label>(form, "SELECT ALL"));
				Assert.True(ins.Concat(outs).All(b => b.Selected));
				Ui.Click(Ui.Find<Label>(form, "CANCEL ALL SELECT"));
				Assert.True(ins.Concat(outs).All(b => !b.Selected));
			});
		}

		[Fact]
		public void SmbusWriteThenReadGivesTheValueAndEmptyAddressIsRejected()
		{
			Ui.WithForm(false, form =>
			{
				TabPage page = Ui.Get<TabPage>(form, "tabPageSMBUS");
				Ui.Get<TabControl>(form, "HwControlPages").SelectedTab = page;
				Label submit = Ui.Get<Label>(form, "lblSubmit");
				Assert.True(submit.Visible);
				// The read/write toggle is found by its 237 by 93 size alone; Single fails the
				// test if no label, or more than one label, has that size.
				Label readWrite = Ui.All<Label>(page).Single(l => l.Size == new Size(237, 93));
				TextBoxBase addr = Ui.Get<TextBoxBase>(form, "edtSmbusAddr");
				TextBoxBase offset = Ui.Get<TextBoxBase>(form, "edtSmbusOffset");
				TextBoxBase value = Ui.Get<TextBoxBase>(form, "edtSmbusValue");

				// The first toggle makes the next submit a write of C3 to offset 1A at address 50.
				// The second toggle turns it back, so the following submit reads and must refill
				// the emptied value box.
				Ui.Click(readWrite);
				addr.Text = "50";
				offset.Text = "1A";
				value.Text = "C3";
				Ui.Click(submit);
				Ui.Click(readWrite);
				value.Text = "";
				Ui.Click(submit);
				Assert.Equal("C3", value.Text);

				// The default Answerer answers OK and records each box, so the empty address must
				// raise exactly one message.
				using (Answerer dialogs = new Answerer())
				{
					addr.Text = "";
					Ui.Click(submit);
					Assert.Equal(new[] { "Data is wrong!" }, dialogs.Texts);
				}
			});
		}

		static int LitStrips(Form1 form)
		{
			// A strip counts as lit when the top-left pixel of its image matches that of the LCD_d
			// resource.
			Color lit = Ui.Colour(Properties.Resources.LCD_d);
			return Ui.Get<PictureBox[]>(form, "PicBrightnessDegree").Count(p => Ui.Colour(p.Image) == lit);
		}

		static Label RightArrow(Form1 form)
		{
			TabPage page = Ui.Get<TabPage>(form, "tabPageLCD");
			// Both arrows share the 64 by 107 size, so the one with the largest Left is the right
			// arrow; Last fails if there is none.
			return Ui.All<Label>(page).Where(l => l.Size == new Size(64, 107)).OrderBy(l => l.Left).Last();
		}

		[Fact]
		public void LcdStartsFromDriverAndItsChangesReachIt()
		{
			Ui.Run(() =>
			{
				// The stand-in starts at raw brightness 113 (level 5), backlight on, DC mode.
				Form1 form = Ui.Start(false);
				Assert.Equal(5, form.BltBrightness);
				Assert.Equal(5, LitStrips(form));
				Assert.True(Ui.Get<bool>(form, "LcdPower"));
				Assert.True(Ui.Get<RadioButton>(form, "rbDcModeBlt").Checked);

				// These three changes are made on the first form only; the second start must show
				// them, so they have to reach the driver.
				Ui.Click(RightArrow(form));
				Ui.Click(Ui.Get<Label>(form, "lblLcdPower"));
				Ui.Click(Ui.Get<RadioButton>(form, "rbPwmModeBlt"));
				Ui.Close(form);

				form = Ui.Start(false);
				try
				{
					Assert.Equal(6, form.BltBrightness);
					Assert.Equal(6, LitStrips(form));
					Assert.False(Ui.Get<bool>(form, "LcdPower"));
					Assert.True(Ui.Get<RadioButton>(form, "rbPwmModeBlt").Checked);

					// The arrows stop at level 10.
					Label right = RightArrow(form);
					// Six clicks from level 6 would reach 12 without the cap, and the form must
					// stop at 10.
					for (int i = 0; i < 6; ++i) Ui.Click(right);
					Assert.Equal(10, form.BltBrightness);
					Assert.Equal(10, LitStrips(form));
				}
				finally
				{
					Ui.Close(form);
				}
			});
		}
	}
}
