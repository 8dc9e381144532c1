/*
 * Tests Form1's FLASH PORT page by clicking its buttons while an Answerer fills file dialogs and
 * answers message boxes. Backup writes the ROM image to a temp file, so tests read it back to see
 * what a flash changed. Press waits for flashTimer to stop, which makes each backup or flash
 * finish before the next step. Flash clears the recorded boxes so that only those raised by
 * flashing remain.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ETK_Demo.Tests
{
	// The FLASH PORT group on the driver stand-in, whose ROM image carries its BIOS ID.
	public class FlashTests
	{
		const string MatchQuestion = "Would you like to flash BIOS now?\nWe recommend you strongly to backup current BIOS before flashing.";
		const string RestartQuestion = "Succeed in flash BIOS.\nWould you like to restart system to take effect?";

		static string TempFile(string name)
		{
			// Any leftover from an earlier run is deleted so a test never reads a stale file;
			// File.Delete does nothing when the file is absent.
			string path = Path.Combine(Path.GetTempPath(), "etk-flash-" + name);
			File.Delete(path);
			return path;
		}

		static void Press(Form1 form, string button)
		{
			Ui.Click(Ui.Find<S7Button>(form, button));
			// Waits up to 20 seconds of pumped messages for flashTimer to turn off, then fails
			// with "timed out".
			Ui.PumpUntil(() => !Ui.Get<Timer>(form, "flashTimer").Enabled);
		}

		static byte[] Backup(Form1 form, Answerer dialogs, string name)
		{
			dialogs.FileName = TempFile(name);
			Press(form, "Backup BIOS");
			// Only the last box is checked, so boxes the same answerer saw earlier do not matter.
			Assert.Equal("Successfully!", dialogs.Seen.Last().Text);
			return File.ReadAllBytes(dialogs.FileName);
		}

		static void Flash(Form1 form, Answerer dialogs, string file)
		{
			dialogs.FileName = file;
			Ui.Click(Ui.Find<S7Button>(form, "Browse"));
			dialogs.Seen.Clear();
			Press(form, "Flash BIOS");
		}

		[Fact]
		public void BiosInformationShowsTheDriverStrings()
		{
			Ui.WithForm(false, form =>
			{
				// Rows: BIOS ID, date, sign-on, flash type, chipset, OEM sign-on.
				Assert.Equal(new[] { "SIMB0102", "08/01/2026", "08/01/2026-SIM-SIMB0102-00", "SIM-SPI-64K", "SIM-CHIPSET", "SIM-BOARD BIOS 1.02" },
					Ui.Get<TextBox[]>(form, "lblListBiosInfo").Select(t => t.Text).ToArray());
			});
		}

		[Fact]
		public void BackupSavesTheRomImageToTheChosenFile()
		{
			Ui.WithForm(false, form =>
			{
				using (Answerer dialogs = new Answerer())
				{
					byte[] rom = Backup(form, dialogs, "backup.bin");
					Assert.Equal(new[] { "Successfully!" }, dialogs.Texts);
					Assert.Equal(65536, rom.Length);
					Assert.Contains("SIMB0102", Encoding.ASCII.GetString(rom));
				}
			});
		}

		[Fact]
		public void FlashWithTheBoardsIdAsksYesFirstAndWritesEverySector()
		{
			Ui.WithForm(false, form =>
			{
				// The answerer says Yes to every box except the restart question, so the form is
				// still open afterwards.
				using (Answerer dialogs = new Answerer(d => d.Text == RestartQuestion ? DialogResult.No : DialogResult.Yes))
				{
					byte[] image = Backup(form, dialogs, "match.bin");
					// Flipping the first, middle and last bytes (indices 0, 32768 and 65535 for
					// the 64 KB image) makes the later backup differ from the board's unless the
					// whole image was written.
					image[0] ^= 0xFF;
					image[image.Length / 2] ^= 0xFF;
					image[image.Length - 1] ^= 0xFF;
					File.WriteAllBytes(dialogs.FileName, image);

					// A backup between browsing and flashing leaves the browsed image to flash.
					Ui.Click(Ui.Find<S7Button>(form, "Browse"));
					Backup(form, dialogs, "between.bin");
					dialogs.Seen.Clear();
					Press(form, "Flash BIOS");
					Assert.Equal(new[] { MatchQuestion, RestartQuestion }, dialogs.Texts);
					Assert.Equal(MessageBoxDefaultButton.Button1, dialogs.Seen[0].Default);
					Assert.False(form.IsDisposed);
					Assert.Equal(image, Backup(form, dialogs, "after-match.bin"));
				}
			});
		}

		[Fact]
		public void FlashWithAnotherIdWarnsDefaultingToNoAndNoWritesNothing()
		{
			Ui.WithForm(false, form =>
			{
				// The answerer says No to every box, so the warning that follows is declined.
				using (Answerer dialogs = new Answerer(d => DialogResult.No))
				{
					byte[] before = Backup(form, dialogs, "before.bin");
					string foreign = TempFile("foreign.bin");
					// A zero-filled image of the same size lacks the SIMB0102 string, so the ID
					// check fails.
					File.WriteAllBytes(foreign, new byte[before.Length]);

					Flash(form, dialogs, foreign);
					Assert.Single(dialogs.Seen);
					Assert.StartsWith("Warning! The model ID of BIOS image file is incorrect.", dialogs.Seen[0].Text);
					Assert.Equal(MessageBoxDefaultButton.Button2, dialogs.Seen[0].Default);
					// Declining must leave the ROM byte for byte as it was.
					Assert.Equal(before, Backup(form, dialogs, "after-foreign.bin"));
				}
			});
		}

		[Fact]
		public void FlashWithAFileThatIsGoneFailsToLoad()
		{
			Ui.WithForm(false, form =>
			{
				using (Answerer dialogs = new Answerer())
				{
					string gone = TempFile("gone.bin");
					File.WriteAllBytes(gone, new byte[16]);
					dialogs.FileName = gone;
					Ui.Click(Ui.Find<S7Button>(form, "Browse"));
					// The file exists when it is browsed but is gone before flashing, so loading
					// it at flash time fails.
					File.Delete(gone);
					Press(form, "Flash BIOS");
					Assert.Equal(new[] { "Load from ROM file is fail" }, dialogs.Texts);
				}
			});
		}

		[Fact]
		public void BrowseEnablesFlashOnceAFileIsChosenAndCancelChangesNothing()
		{
			Ui.WithForm(false, form =>
			{
				S7Button flash = Ui.Get<S7Button>(form, "btnFlashBios");
				TextBox name = Ui.Get<TextBox>(form, "edtFlashFileName");
				string rom = TempFile("browse.bin");
				File.WriteAllBytes(rom, new byte[16]);
				using (Answerer dialogs = new Answerer())
				{
					// FileName is still null here, so the Answerer cancels the dialog and the page
					// must stay as it was.
					Ui.Click(Ui.Find<S7Button>(form, "Browse"));
					Assert.False(flash.Enabled);
					Assert.Equal("", name.Text);

					dialogs.FileName = rom;
					Ui.Click(Ui.Find<S7Button>(form, "Browse"));
					Assert.True(flash.Enabled);
					Assert.Equal(rom, name.Text);
				}
			});
		}
	}
}
