/*
 * Renders an ASP.NET AJAX script control as a div. The page loads the Maps JavaScript API and the
 * embedded GoogleMap.js script, then creates a client GoogleMaps.GoogleMap component bound to the
 * div's client id. The Libraries collection shapes the API address.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Configuration;
using System.Web.UI;

[assembly: WebResource("GoogleMaps.GoogleMap.js", "text/javascript")]

namespace GoogleMaps
{
	[ToolboxData(@"<{0}:GoogleMap runat=server></{0}:GoogleMap>")]
	public class GoogleMap : ScriptControl
	{
		private readonly HashSet<GoogleMapLibrary> libraries = new HashSet<GoogleMapLibrary>();

		[Browsable(false)]
		public ICollection<GoogleMapLibrary> Libraries
		{
			get { return this.libraries; }
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			yield return new ScriptControlDescriptor("GoogleMaps.GoogleMap", this.ClientID);
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			// The API's address comes from appSettings, Google's by default; a key in its query
			// string stays beside the libraries.
			var url = WebConfigurationManager.AppSettings["GoogleMaps.ApiUrl"] ?? "https://maps.googleapis.com/maps/api/js";

			// A libraries parameter is added only when libraries are present, and the HashSet
			// keeps each one once; for example '/maps.js?key=k' with Visualization becomes
			// '/maps.js?key=k&libraries=visualization'.
			if (this.libraries.Any())
				url += (url.Contains("?") ? "&" : "?") + "libraries=" + string.Join(",", this.libraries.Select(x => x.ToString().ToLowerInvariant()));

			yield return new ScriptReference(url);
			yield return new ScriptReference("GoogleMaps.GoogleMap.js", typeof(GoogleMap).Assembly.FullName);
		}
	}
}
