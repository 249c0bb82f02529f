using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace TaskZallevan.Updater.Tests
{
	public class SoftwareServicesTests
	{
		[Fact]
		public void GetVersionInfo_ReturnsTheListedVersionLinksAndCountryCode()
		{
			// Port 0 lets the system pick a free port, which is released at once so the stub can
			// listen on it.
			var freePort = new TcpListener(IPAddress.Loopback, 0);
			freePort.Start();
			Int32 port = ((IPEndPoint) freePort.LocalEndpoint).Port;
			freePort.Stop();
			String dataFile = Path.GetTempFileName();
			File.WriteAllText(dataFile, "TestApp 2.1.0.0 - http://localhost/europe/TestApp.txt CA\n");
			HttpListener server = SoftwareServices.Stub.Program.Start("http://localhost:" + port + "/", dataFile);
			try
			{
				using(var service = new SofwareServices.SoftwareServices())
				{
					service.UseDefaultCredentials = false;
					service.Credentials = new NetworkCredential("InternetGuest", "YOUR_PASSWORD");
					service.Url = "http://localhost:" + port + "/softwareservices.asmx";
					// The stub drops the name field and returns "-" as an empty string, which
					// gives these four entries.
					Assert.Equal(new[] { "2.1.0.0", "", "http://localhost/europe/TestApp.txt", "CA" }, service.GetVersionInfo("TestApp"));
				}
			}
			finally
			{
				server.Close();
				File.Delete(dataFile);
			}
		}
	}
}
