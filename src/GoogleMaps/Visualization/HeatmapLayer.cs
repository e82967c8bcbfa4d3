/*
 * An ASP.NET extender control that attaches a heatmap layer to a GoogleMap control on the page and
 * passes its points and appearance options to an embedded client script. Points come from the Add
 * and AddRange methods or from data binding. In data binding, PerformSelect fetches the data,
 * ProcessData raises DataBinding when bound by data source ID, and PerformDataBinding turns the
 * data into weighted locations. OnInit asks the target map to load the visualization library.
 * GetScriptDescriptors sends the collected locations and only the options that hold a value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Web.UI;
using GoogleMaps.Common;
using GoogleMaps.UI;

[assembly: WebResource("GoogleMaps.Visualization.HeatmapLayer.js", "text/javascript")]

namespace GoogleMaps.Visualization
{
	[ToolboxData(@"<{0}:HeatmapLayer runat=server></{0}:HeatmapLayer>")]
	[PersistChildren(true)]
	[TargetControlType(typeof(GoogleMap))]
	public sealed class HeatmapLayer : DataBoundExtenderControl
	{
		/// <summary>
		/// Shared point list filled by the Add methods and by data binding, and read by
		/// GetScriptDescriptors.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<WeightedLocation> locations = new List<WeightedLocation>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string dataLatitudeField;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string dataLongitudeField;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string dataWeightField;
		/// <summary>
		/// Nullable options mean "not set": GetScriptDescriptors skips a null one, so the client
		/// keeps its own default.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool? dissipating;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<CssColor> gradient = new List<CssColor>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? maxIntensity;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? opacity;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? radius;

		[Category("Data"), Description("The name of the latitude heatmap point field in the data source, if data source is used to populate heatmap data.")]
		public string DataLatitudeField
		{
			get { return this.dataLatitudeField; }
			set { this.dataLatitudeField = value; }
		}

		[Category("Data")]
		[Description("The name of the longitude heatmap point field in the data source, if data source is used to populate heatmap data.")]
		public string DataLongitudeField
		{
			get { return this.dataLongitudeField; }
			set { this.dataLongitudeField = value; }
		}

		[Category("Data")]
		[Description("The name of the weight heatmap point field in the data source, if data source is used to populate heatmap data.")]
		public string DataWeightField
		{
			get { return this.dataWeightField; }
			set { this.dataWeightField = value; }
		}

		[Category("Appearance")]
		[Description("Specifies whether heatmaps dissipate on zoom. By default, the radius of influence of a data point is specified by the radius option only. When dissipating is disabled, the radius option is interpreted as a radius at zoom level 0.")]
		public bool? Dissipating
		{
			get { return this.dissipating; }
			set { this.dissipating = value; }
		}

		[Category("Appearance")]
		[Description("The color gradient of the heatmap, specified as a list colors.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public List<CssColor> Gradient
		{
			get { return this.gradient; }
			set { this.gradient = value; }
		}

		[Category("Appearance")]
		[Description("The maximum intensity of the heatmap. By default, heatmap colors are dynamically scaled according to the greatest concentration of points at any particular pixel on the map. This property allows you to specify a fixed maximum.")]
		public double? MaxIntensity
		{
			get { return this.maxIntensity; }
			set { this.maxIntensity = value; }
		}

		[Category("Appearance")]
		[Description("The opacity of the heatmap, expressed as a number between 0 and 1. Defaults to 0.6.")]
		public double? Opacity
		{
			get { return this.opacity; }
			set { this.opacity = value; }
		}

		[Category("Appearance")]
		[Description("The radius of influence for each data point, in pixels.")]
		public int? Radius
		{
			get { return this.radius; }
			set { this.radius = value; }
		}

		/// <summary>
		/// Wrapped with the one-argument WeightedLocation constructor, unlike data binding, which
		/// passes weight 1 explicitly.
		/// </summary>
		public void Add(LatLng location)
		{
			this.locations.Add(new WeightedLocation(location));
		}

		public void Add(WeightedLocation location)
		{
			this.locations.Add(location);
		}

		public void AddRange(IEnumerable<LatLng> items)
		{
			// Points are wrapped one at a time as the sequence is enumerated; a null sequence
			// throws.
			foreach (var item in items.Select(x => new WeightedLocation(x)))
				this.locations.Add(item);
		}

		public void AddRange(IEnumerable<WeightedLocation> items)
		{
			foreach (var item in items)
				this.locations.Add(item);
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// The client type name matches the embedded script, and the behavior attaches to the
			// map's ClientID, not this control's.
			var descriptor = new ScriptBehaviorDescriptor("GoogleMaps.Visualization.HeatmapLayer", targetControl.ClientID);

			// Locations are always sent, even when the list is empty.
			descriptor.AddProperty("locations", this.locations.Select(x => x.ToScriptObject()));

			if (this.Dissipating.HasValue)
				descriptor.AddProperty("dissipating", this.Dissipating.Value);

			// An empty gradient is left out so the client default applies; each CssColor
			// contributes its Value string.
			if (this.Gradient.Any())
				descriptor.AddProperty("gradient", this.Gradient.Select(x => x.Value).ToArray());

			if (this.MaxIntensity.HasValue)
				descriptor.AddProperty("maxIntensity", this.MaxIntensity.Value);

			if (this.Opacity.HasValue)
				descriptor.AddProperty("opacity", this.Opacity.Value);

			if (this.Radius.HasValue)
				descriptor.AddProperty("radius", this.Radius);

			yield return descriptor;
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			// This resource name must match the WebResource attribute at the top of the file.
			yield return new ScriptReference("GoogleMaps.Visualization.HeatmapLayer.js", GetType().Assembly.FullName);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// The target is looked up in the same template control; if it is missing or not a
			// GoogleMap, no library is requested.
			if (!(this.TemplateControl.FindControl(this.TargetControlID) is GoogleMap map))
				return;

			map.Libraries.Add(GoogleMapLibrary.Visualization);
		}

		protected override void PerformDataBinding(IEnumerable data)
		{
			base.PerformDataBinding(data);

			// A typed collection replaces any points added earlier, while the field-based path
			// below appends to them.
			if (data is IEnumerable<WeightedLocation> weightedLocations)
			{
				this.locations = weightedLocations.ToList();
				return;
			}

			if (data is IEnumerable<LatLng> locations)
			{
				this.locations = locations.Select(x => new WeightedLocation(x, 1)).ToList();
				return;
			}

			// A null argument fails both type patterns above, so it reaches this check and leaves
			// the existing points unchanged.
			if (data == null)
				return;

			// Field names are needed only for untyped data, so an empty or whitespace latitude or
			// longitude field throws here.
			if (string.IsNullOrWhiteSpace(this.DataLatitudeField))
				throw new InvalidOperationException(Resources.ExceptionDataSourceHasNoDataFields);

			if (string.IsNullOrWhiteSpace(this.DataLongitudeField))
				throw new InvalidOperationException(Resources.ExceptionDataSourceHasNoDataFields);

			// Without a weight field each point gets weight 1.0; for example, a row with latitude
			// 51.5 and longitude -0.12 becomes WeightedLocation(51.5, -0.12, 1.0).
			var useWeightField = !string.IsNullOrWhiteSpace(this.DataWeightField);

			foreach (var item in data)
			{
				// Each value is unboxed with a cast to double, so a field holding an int or
				// decimal throws InvalidCastException.
				this.locations.Add(new WeightedLocation(
					(double)DataBinder.Eval(item, this.DataLatitudeField),
					(double)DataBinder.Eval(item, this.DataLongitudeField),
					useWeightField ? (double)DataBinder.Eval(item, this.DataWeightField) : 1.0));
			}
		}

		protected override void PerformSelect()
		{
			// When the control is bound by DataSourceID, DataBinding is raised later in
			// ProcessData instead, so it fires once on either path.
			if (!this.IsBoundUsingDataSourceID)
				OnDataBinding(EventArgs.Empty);

			// The view calls ProcessData with the selected data; the data-bound flags are set
			// after that call.
			GetData().Select(CreateDataSourceSelectArguments(), ProcessData);
			RequiresDataBinding = false;
			MarkAsDataBound();

			OnDataBound(EventArgs.Empty);
		}

		/// <summary>
		/// Select callback: raises the deferred DataBinding event for DataSourceID binding before
		/// converting the data.
		/// </summary>
		private void ProcessData(IEnumerable enumerable)
		{
			if (IsBoundUsingDataSourceID)
				OnDataBinding(EventArgs.Empty);

			PerformDataBinding(enumerable);
		}
	}
}
