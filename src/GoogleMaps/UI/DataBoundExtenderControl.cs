/*
 * A data-bound control that also acts as an ASP.NET AJAX extender for another control named by
 * TargetControlID. During pre-render it resolves that target, checks that both controls sit under
 * the same UpdatePanel and registers itself with the page's ScriptManager. During render it
 * registers its script descriptors, and subclasses supply the descriptors and references that the
 * interface methods pass on. The ScriptManager is looked up on first use and then cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace GoogleMaps.UI {
  public abstract class DataBoundExtenderControl : DataBoundControl, IExtenderControl {
    private string _targetControlID;
    private ScriptManager _scriptManager;

    protected abstract IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl);
    protected abstract IEnumerable<ScriptReference> GetScriptReferences();

    /// <summary>
    /// Throws if the control has no Page or the page has no ScriptManager; after the first
    /// successful lookup the cached instance is returned without checking again.
    /// </summary>
    private ScriptManager ScriptManager {
      get {
        if (_scriptManager == null) {
          if (Page != null) {
            _scriptManager = ScriptManager.GetCurrent(Page);
            if (_scriptManager == null)
              throw new InvalidOperationException(String.Format("'{0}' could not be registered. A ScriptManager control must exist on the current page.", ID));
          }
          else 
            throw new InvalidOperationException("Invalid access: The control does not have a Page associated with it.");
        }
        return _scriptManager;
      }
    }

    [IDReferenceProperty]
    [Category("Behavior")]
    [DefaultValue("")]
    public string TargetControlID {
      get { return _targetControlID ?? String.Empty; }
      set { _targetControlID = value; }
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override bool Visible {
      get { return base.Visible; }
      set { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Starts at the control's parent rather than the control itself and returns the nearest
    /// enclosing UpdatePanel, or null when there is none; two controls outside any panel both give
    /// null and so count as matching.
    /// </summary>
    private static UpdatePanel GetUpdatePanelControl(Control control) {
      UpdatePanel updatePanel = null;
      control = control.Parent;
      while (control != null) {
        updatePanel = (control as UpdatePanel);
        if (updatePanel != null) break;
        control = control.Parent;
      }
      return updatePanel;
    }

    protected override void OnPreRender(EventArgs e) {
      base.OnPreRender(e);

      // Setup
      EnsureValidControlReferences();
    }

    /// <summary>
    /// The checks run before registration so a bad target fails here, and this registration in
    /// pre-render comes before the descriptor registration done in Render.
    /// </summary>
    private void EnsureValidControlReferences() {
      if (TargetControlID.Length == 0)
        throw new InvalidOperationException(String.Format("'{0}' could not initialize TargetControlID. The property cannot be null or empty.", ID));

      // FindControl searches within this control's naming container, so the ID must be reachable
      // from there.
      Control control = FindControl(TargetControlID);
      if (control == null)
        throw new InvalidOperationException(String.Format("'{0}' could not initialize TargetControlID - '{1}' can not be found on the page.  If the targeted control is not visible at design-time, this exception may occur.", ID, TargetControlID));

      if (GetUpdatePanelControl(this) != GetUpdatePanelControl(control))
        throw new InvalidOperationException("The extender control and its target control must be placed in the same UpdatePanel.");

      ScriptManager.RegisterExtenderControl(this, control);
    }

    protected override void Render(HtmlTextWriter writer) {
      base.Render(writer);

      // Throws unless the control is rendered inside a server-side form.
      Page.VerifyRenderingInServerForm(this);

      // Skipped in design mode, so the designer does not need a ScriptManager on the page.
      if (!DesignMode)
        ScriptManager.RegisterScriptDescriptors(this);
    }

    /// <summary>
    /// Explicit interface members forward to the protected abstract methods.
    /// </summary>
    IEnumerable<ScriptDescriptor> IExtenderControl.GetScriptDescriptors(Control targetControl) {
      return GetScriptDescriptors(targetControl);
    }

    IEnumerable<ScriptReference> IExtenderControl.GetScriptReferences() {
      return GetScriptReferences();
    }
  }
}
