/*
 * Checks that CanReachHost and its out value agree: true for localhost, false for a name under
 * .invalid, a top-level domain that never resolves.
 */
using System;
using Xunit;

namespace TaskZallevan.Updater.Tests
{
	public class DownloadManagerTests
	{
		[Fact]
		public void CanReachHost_AnswersForLocalhostAndNotForAnUnresolvableName()
		{
			Boolean isHostReachable;
			Assert.True(DownloadManager.CanReachHost("localhost", out isHostReachable));
			Assert.True(isHostReachable);

			Assert.False(DownloadManager.CanReachHost("no-such-host.invalid", out isHostReachable));
			Assert.False(isHostReachable);
		}
	}
}
