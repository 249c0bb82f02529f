// Stand-in for the vendor's update service (SofwareServices, GetVersionInfo) and its download mirrors.
// It answers the updater's SOAP call from a data file and serves the files under mirror/ beside it.
// Usage: SoftwareServices.Stub.exe [prefix, default http://localhost:8080/] [data file, default versions.txt beside it]

#region Namespace Imports

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;

#endregion

namespace SoftwareServices.Stub
{
	public static class Program
	{
		private const String ServiceNamespace = "http://svc.vendor.example/";

		private static readonly String BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;

		public static void Main(String[] args)
		{
			String prefix = args.Length > 0 ? args[0] : "http://localhost:8080/";
			String dataFile = args.Length > 1 ? args[1] : Path.Combine(BaseDirectory, "versions.txt");
			Start(prefix, dataFile);
			Console.WriteLine("Stand-in update service listening on " + prefix);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Starts listening on the prefix and answers each request on a background thread.
		/// </summary>
		public static HttpListener Start(String prefix, String dataFile)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			var thread = new Thread(() =>
			{
				while(listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = listener.GetContext();
					}
					catch(HttpListenerException)
					{
						return;
					}
					catch(ObjectDisposedException)
					{
						return;
					}
					Answer(context, dataFile);
				}
			});
			thread.IsBackground = true;
			thread.Start();
			return listener;
		}

		private static void Answer(HttpListenerContext context, String dataFile)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			String action = (request.Headers["SOAPAction"] ?? "").Trim('"');
			if(request.HttpMethod == "POST" && request.Url.AbsolutePath.EndsWith("/softwareservices.asmx", StringComparison.OrdinalIgnoreCase)
				&& action == ServiceNamespace + "GetVersionInfo")
			{
				XElement appName = XDocument.Load(request.InputStream).Descendants(XName.Get("appName", ServiceNamespace)).FirstOrDefault();
				String[] entry = appName == null ? null : File.ReadAllLines(dataFile)
					.Select(line => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
					.FirstOrDefault(fields => fields.Length == 5 && fields[0] == appName.Value);
				String body;
				if(entry == null)
				{
					response.StatusCode = 500;
					body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>Unknown application: "
						+ SecurityElement.Escape(appName == null ? "" : appName.Value) + "</faultstring></soap:Fault>";
				}
				else
				{
					body = "<GetVersionInfoResponse xmlns=\"" + ServiceNamespace + "\"><GetVersionInfoResult>"
						+ String.Concat(entry.Skip(1).Select(field => "<string>" + SecurityElement.Escape(field == "-" ? "" : field) + "</string>"))
						+ "</GetVersionInfoResult></GetVersionInfoResponse>";
				}
				Write(response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
					+ "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>"));
				return;
			}
			String file = Path.Combine(BaseDirectory, "mirror", Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/'));
			if(request.HttpMethod == "GET" && File.Exists(file))
			{
				Write(response, "application/octet-stream", File.ReadAllBytes(file));
			}
			else
			{
				response.StatusCode = 404;
				Write(response, "text/plain", Encoding.UTF8.GetBytes("Not found"));
			}
		}

		private static void Write(HttpListenerResponse response, String contentType, Byte[] content)
		{
			response.ContentType = contentType;
			response.ContentLength64 = content.Length;
			response.OutputStream.Write(content, 0, content.Length);
			response.Close();
		}
	}
}
