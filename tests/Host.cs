using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

// Pages rendered at once by tests in parallel sometimes come back empty, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GoogleMaps.Tests
{
	/// <summary>
	/// ASP.NET hosted in its own application domain over a folder of pages, so that a test renders a
	/// real .aspx page through the library as a site would.
	/// </summary>
	public class Host : MarshalByRefObject
	{
		private static readonly string Folder = Path.Combine(Path.GetTempPath(), "GoogleMaps.Tests." + Guid.NewGuid());
		private static readonly Lazy<Host> Instance = new Lazy<Host>(Create);
		private static int pages;

		private static Host Create()
		{
			Directory.CreateDirectory(Path.Combine(Folder, "bin"));
			foreach (var name in new[] { "GoogleMaps.dll", "GoogleMaps.Tests.dll" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(Folder, "bin", name));

			// The Maps API's address carries a key, which must stay beside the libraries.
			File.WriteAllText(Path.Combine(Folder, "web.config"),
				"<configuration><appSettings><add key='GoogleMaps.ApiUrl' value='/maps.js?key=k' /></appSettings></configuration>");
			return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Folder);
		}

		public string Get(string page, string query)
		{
			var writer = new StringWriter();
			HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
			return writer.ToString();
		}

		public static string Get(string url)
		{
			var parts = url.Split(new[] { '?' }, 2);
			return Instance.Value.Get(parts[0].TrimStart('/'), parts.Length > 1 ? parts[1] : "");
		}

		/// <summary>
		/// Writes a page whose Page_Load runs the code and whose form holds the markup, and returns
		/// what the server answers for it.
		/// </summary>
		public static string Render(string code, string form)
		{
			var host = Instance.Value;
			var name = "Page" + Interlocked.Increment(ref pages) + ".aspx";
			File.WriteAllText(Path.Combine(Folder, name), @"<%@ Page Language='C#' %>
<%@ Register Assembly='GoogleMaps' Namespace='GoogleMaps' TagPrefix='gm' %>
<%@ Register Assembly='GoogleMaps' Namespace='GoogleMaps.Visualization' TagPrefix='gm' %>
<%@ Import Namespace='GoogleMaps.Common' %>
<script runat='server'>void Page_Load(object sender, EventArgs e) { " + code + @" }</script>
<html><body><form runat='server'>" + form + "</form></body></html>");
			return host.Get(name, "");
		}
	}
}
