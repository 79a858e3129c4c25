/*
 * Hosts the extraction and merge tool controls in two tabs and shares one presenter among this
 * control and both children. The injected presenter is wired in the Presenter setter, which also
 * subscribes to each child's tab-changed event so the header label shows that child's text. Data
 * source validation for one or two targets is delegated to helper classes, and a reflection
 * failure is reported in a message box. Event-broker subscriptions refresh or reset the extraction
 * control when symbology changes or the map starts up, while database copying always throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.Infrastructure.Interface.Enum;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.Tools.SubmodelManager;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI.Properties;
using EventArgs = LANNOLOR.Amelia.Infrastructure.Interface.EventArgs<LANNOLOR.Amelia.Infrastructure.Interface.Enum.InvokeReason>;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
  public partial class SubmodelManagerForm : UserControl, ISubmodelManager, ICloneDatabase, ISmartPartInfoProvider
  {
    #region Fields

    /// <summary>
    /// Set only by the Presenter setter; GetSmartPartInfo and both Validate overloads dereference
    /// it, so they need that setter to have run first.
    /// </summary>
    private SubmodelManagerPresenter _presenter;

    #endregion

    #region ctor

    public SubmodelManagerForm()
    {
      InitializeComponent();
    }

    #endregion

    #region ISubmodelManager methods

    /// <summary>
    /// CreateNew lets the ObjectBuilder build a fresh presenter and assign it here, which links the
    /// presenter back to this view and hands the same instance to both tool controls.
    /// </summary>
    [CreateNew]
    public SubmodelManagerPresenter Presenter
    {
      set
      {
        _presenter = value;
        _presenter.View = this;

        submodelExtractionToolControl1.Presenter = value;
        // Child tab changes push their header text into labelControl1 through these handlers.
        submodelExtractionToolControl1.OnTabChanged += SubmodelExtractionToolControl1_OnTabChanged;

        submodelMergeToolControl1.Presenter = value;
        submodelMergeToolControl1.OnTabChanged += SubmodelMergeToolControl1_OnTabChanged;
      }
    }

    public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
    {
      return _presenter.GetSmartPartInfo(smartPartInfoType);
    }

    /// <summary>
    /// The data source check runs first, and only a passing source is compared with the open
    /// project's root module data. Either failure returns false with its message in error, but only
    /// the reflection failure also shows a message box.
    /// </summary>
    public bool Validate(ProjectModuleSelectionData target, out string error)
    {
      //validate databsource
      bool valDsResult = DatasourceHelper.Validate(target, out error, false);
      if (valDsResult)
      {
        //validate self-self reflection
        IProjectFileOperations projectFileOperation = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);
        // The true argument makes Get demand the service rather than quietly returning nothing.
        valDsResult = ValidateSelfReflection(projectFileOperation.ProjectRootNodeData.ModuleData, target, out error);
        if (!valDsResult)
        {
          // Out parameters cannot be captured by a lambda, so the message is copied to a local
          // first.
          string err = error;
          // BeginInvoke queues the message box, so it opens after this call has returned its
          // result.
          this.BeginInvoke(new MethodInvoker(() => XtraMessageBox.Show(this, err, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand)));
          return valDsResult;
        }
      }
      return valDsResult;
    }

    /// <summary>
    /// Validate 2 data sources for SubmodelExtraction and SubmodelMerge
    /// </summary>
    /// <param name="target1">Model database</param>
    /// <param name="target2">Change request database</param>
    /// <param name="error">Output error message</param>
    public bool Validate(ProjectModuleSelectionData target1, ProjectModuleSelectionData target2, out string error)
    {
      //validate databsource
      bool valDsResult = DatasourceHelper.Validate(target1, out error, false);
      // Both targets are checked up front, so crError is ready if target1 passes but target2 does
      // not.
      string crError;
      bool valCrResult = DatasourceHelper.Validate(target2, out crError, false);
      if (valDsResult)
      {
        if (valCrResult)
        {
          //validate reflection
          valDsResult = ValidateReflection(target1, target2, out error);
          if (!valDsResult)
          {
            string err = error;
            this.BeginInvoke(new MethodInvoker(() => XtraMessageBox.Show(this, err, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand)));
          }
          return valDsResult;
        }
        // Example: target1 is valid and target2 is invalid, so error becomes target2's message,
        // false is returned and no message box is shown.
        error = crError;
      }
      // This line is also reached when target1 fails, and then error keeps target1's message.
      return false;
    }

    public bool ValidateReflection(ProjectModuleSelectionData target1, ProjectModuleSelectionData target2, out string error)
    {
      return SubmodelManagerHelper.ValidateReflection(target1, target2, out error);
    }

    public bool ValidateSelfReflection(ProjectModuleSelectionData source, ProjectModuleSelectionData target,
      out string error)
    {
      return DatasourceHelper.ValidateSelfReflection(source, target, out error);
    }

    public IDataSource CreateDatabase(ProjectModuleSelectionData target, int srid, out string error)
    {
      return DatasourceHelper.CreateDatabase(target, srid, out error);
    }

    #endregion

    #region Subscribers

    /// <summary>
    /// This function is handler for the symbology setting modified event
    /// </summary>
    [EventSubscription("topic://Symbology/SymbologySettingModified", ThreadOption.UserInterface)]
    public void OnSymbologySettingModified(object sender,
      DataEventArgs<Dictionary<string, IProjectData>> args)
    {
      // Symbology edits can change the polygon layers, so the extraction control rebuilds its
      // list.
      submodelExtractionToolControl1.UpdatePolygonLayer();
    }

    [EventSubscription("topic://SymbologyViewModule/SymbologyRemoveLayerEvent", ThreadOption.UserInterface)]
    public void OnSymbologyRemoveLayer(object sender,
      DataEventArgs<Dictionary<string, IProjectData>> args)
    {
      submodelExtractionToolControl1.UpdatePolygonLayer();
    }

    [EventSubscription("MapInitialized", ThreadOption.UserInterface)]
    public void OnHandleMapInitialized(object sender, EventArgs e)
    {
      // Only the startup reason resets the extraction control, and any other map initialization is
      // ignored.
      if (e.Data == InvokeReason.StartUp)
      {
        submodelExtractionToolControl1.ResetControl();
        submodelExtractionToolControl1.ResetDatabaseControls();
        submodelExtractionToolControl1.UpdatePolygonLayer();
      }
    }

    #endregion

    #region Not Supported

    public void CopyDatabase(BaseDataSource source, BaseDataSource target)
    {
      // Copying is not available from this view, so every call throws.
      throw new InvalidOperationException();
    }


    #endregion

    #region Event handler

    private void SubmodelExtractionToolControl1_OnTabChanged(object sender, string e)
    {
      labelControl1.Text = e;
    }

    private void SubmodelMergeToolControl1_OnTabChanged(object sender, string e)
    {
      labelControl1.Text = e;
    }

    private void TabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
      // The page's TabIndex chooses which child refreshes its header text. 0 selects extraction, 1
      // selects merge, and any other value clears the label.
      switch (e.Page.TabIndex)
      {
        case 0:
          submodelExtractionToolControl1.UpdateSelectedTab();
          break;
        case 1:
          submodelMergeToolControl1.UpdateSelectedTab();
          break;
        default:
          labelControl1.Text = string.Empty;
          break;
      }
    }

    #endregion

  }
}
