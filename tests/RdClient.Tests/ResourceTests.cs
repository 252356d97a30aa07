/*
 * Checks two resource-backed pieces: that the event log viewer's image list holds three images,
 * and that format strings format without throwing when given as many arguments as their callers
 * pass.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class ResourceTests
{
	[Fact]
	public void EventLogViewerHasAnImageForInformationWarningAndError()
	{
		using (EventLogViewer viewer = new EventLogViewer())
		{
			// The image list is read by reflection from the private instance field "imageList", so
			// renaming that field makes this line fail with a null reference rather than a failed
			// assertion.
			ImageList images = (ImageList)typeof(EventLogViewer).GetField("imageList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
			Assert.Equal(3, images.Images.Count);
		}
	}

	[Fact]
	public void FormatStringsTakeTheirCallersArguments()
	{
		// Each format string with as many arguments as its callers pass: none may be null or throw.
		Func<string>[][] byArgumentCount = {
			new Func<string>[] { ResourceStrings.brk },
			new Func<string>[] { ResourceStrings.bhk, ResourceStrings.bir, ResourceStrings.bru, ResourceStrings.brv,
				ResourceStrings.GetConnected, ResourceStrings.GetConnecting, ResourceStrings.GetHostStateInvalid,
				ResourceStrings.GetLocalHostRefused, ResourceStrings.GetSettingsLoadFailed, ResourceStrings.GetUnknownDisconnectReason,
				ResourceStrings.GetFailedToConnectToVdiServer, () => ResourceStrings.MSG_INVALID_SHUTDOWN_ERROR_CODE,
				() => ResourceStrings.SplashScreenCopyrightText },
			new Func<string>[] { ResourceStrings.brj, ResourceStrings.GetConnectionFailed, ResourceStrings.GetLogOffSent,
				ResourceStrings.GetLogOffFailed, ResourceStrings.GetRestartSent, ResourceStrings.GetRestartFailed,
				ResourceStrings.GetShutdownSent, ResourceStrings.GetShutdownFailed, ResourceStrings.GetSuspendSent,
				ResourceStrings.GetSuspendFailed, ResourceStrings.GetVmSaveSent, ResourceStrings.GetVmSaveFailed,
				ResourceStrings.GetVmShutdownSent, ResourceStrings.GetVmShutdownFailed, ResourceStrings.GetVmStarting,
				() => ResourceStrings.MSG_INVALID_SHUTDOWN_STATUS },
			new Func<string>[] { ResourceStrings.GetVmStartFailed, ResourceStrings.GetWakeOnLanFailed },
		};
		// The index of each group is its argument count, so group 2 is formatted with { "a0", "a1"
		// }; string.Format throws FormatException if a string has a placeholder index at or beyond
		// that count, while extra arguments are ignored.
		for (int count = 0; count < byArgumentCount.Length; count++)
		{
			object[] args = new object[count];
			for (int i = 0; i < count; i++)
			{
				args[i] = "a" + i;
			}
			foreach (Func<string> format in byArgumentCount[count])
			{
				Assert.NotNull(string.Format(format(), args));
			}
		}
	}
}
