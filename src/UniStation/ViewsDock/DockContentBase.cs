/*
 * Base dock window that, when first shown, collects its top-level menu strips, tool strips and
 * ribbons. It then applies two layers of per-control settings: a ViewState file looked up by the
 * full type name, and localizer keys in the form ControlName.Property. Both layers resolve a name
 * in the same order: "this" means the window, then any nested control, then menu items, then tool
 * strip items, then ribbon tabs, panels and panel items. The localizer pass runs after the view
 * file, so a property set by both ends up with the localized value.
 */
using System;
using System.Diagnostics;
using UniLib.DataDef;
using UniLib.Common;
using UniLib.Logger;
using UniForm.Views;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.ComponentModel;
using System.Drawing;

namespace UniStation.ViewsDock
{
    /// <summary>
    /// Derived windows inherit HideOnClose = true and the refresh on Shown from
    /// InitializeComponent.
    /// </summary>
    public class DockContentBase : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// The initializer runs once at construction, so a later language change reaches this
        /// property only if it is assigned again.
        /// </summary>
        protected LanguageDef Lan { get; set; } = UniLibLocalizer.CurrentLanguage;
        protected ViewState _viewcfg;

        /// <summary>
        /// Filled by UpdateView from direct children only, so strips placed inside nested
        /// containers are not collected.
        /// </summary>
        private List<MenuStrip> _menus = new List<MenuStrip>();
        private List<ToolStrip> _tools = new List<ToolStrip>();

        private List<Ribbon> _ribbons = new List<Ribbon>();

        private System.ComponentModel.IContainer components = null;

        public DockContentBase()
        {
            InitializeComponent();
        }

        private UniLibLocalizer _localizer;

        /// <summary>
        /// Created on first use from the runtime type, so each derived window gets its own
        /// localizer.
        /// </summary>
        protected UniLibLocalizer Localizer
        {
            get
            {
                if (_localizer == null)
                {
                    _localizer = new UniLibLocalizer(this.GetType());
                }
                return _localizer;
            }
        }

        //刷新视图
        public void UpdateView()
        {
            // The strips must be collected before both refreshes, because name lookups fall back
            // to them. Exceptions are logged, not rethrown.
            try
            {
                foreach (Control control in this.Controls)
                {
                    // MenuStrip is tested before ToolStrip because MenuStrip derives from
                    // ToolStrip; in the other order, menus would go into _tools.
                    if (control is MenuStrip menuStrip)
                        _menus.Add(menuStrip);
                    else if (control is ToolStrip toolStrip)
                        _tools.Add(toolStrip);
                    else if (control is Ribbon ribbon)
                        _ribbons.Add(ribbon);
                }
                RefreshViewCfg();
                RefreshLocale();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Reads the ViewState file for this class's full type name and leaves the controls
        /// untouched when the result is null. An entry that throws is logged with its control name
        /// and skipped.
        /// </summary>
        public void RefreshViewCfg()
        {
            string name = "";
            string clsname = this.GetType().ToString();
            try
            {
                // Each ViewList entry gives a control name, a property name (element) and a string
                // value for that property.
                _viewcfg = mConfig.XmlRead(UniFormFuncs.GetLocalePath(clsname), typeof(ViewState)) as ViewState;
                if (_viewcfg == null) return;
                for (int i = 0; i < _viewcfg.ViewList.Count; i++)
                {
                    try
                    {
                        bool found = false;
                        name = _viewcfg.ViewList[i].ctrlname;
                        if (name == "this")
                            ViewFunc.SetValue(this, _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                        else
                        {
                            // The search recurses into child containers, and only the first match
                            // is set.
                            Control[] findControls = this.Controls.Find(_viewcfg.ViewList[i].ctrlname, true);
                            if (findControls != null && findControls.Length > 0)
                            {
                                ViewFunc.SetValue(findControls[0], _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                            }
                            else
                            {
                                //子菜单
                                foreach (MenuStrip m in _menus)
                                {
                                    // Passing true makes the search include drop-down items, not
                                    // just the top-level items.
                                    var findItems = m.Items.Find(name, true);
                                    if (findItems != null && findItems.Length > 0)
                                    {
                                        ViewFunc.SetValue(findItems[0], _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    foreach (ToolStrip t in _tools)
                                    {
                                        var findItems = t.Items.Find(name, true);
                                        if (findItems != null && findItems.Length > 0)
                                        {
                                            ViewFunc.SetValue(findItems[0], _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (!found)
                                    {
                                        foreach (Ribbon ribbon in _ribbons)
                                        {
                                            var findItems = FindControlFromRibbon(ribbon, name);
                                            if (findItems != null)
                                            {
                                                ViewFunc.SetValue(findItems, _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing entry is logged by name and the remaining entries are still applied.
                        Log.Error("Error when init control [" + name + "]  Info:" + ex.Message + ex.InnerException + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when reading the file itself throws; name is then empty.
                Log.Error("Error when init control [" + name + "]  Info:" + ex.Message + ex.InnerException + ex.StackTrace);
            }

        }

        /// <summary>
        /// Only keys that contain a dot are applied. The text before the first dot names the
        /// control and the next part names the property, so "btnOk.Text" sets Text on btnOk; any
        /// further parts are ignored. An exception stops the remaining keys.
        /// </summary>
        public void RefreshLocale()
        {
            try
            {
                foreach (string key in Localizer.GetAllKeys().Where(a => a.Contains(".")))
                {
                    //按照格式（ControlName.parametername:value）
                    string[] arr = key.Split('.');
                    SetControlParameter(arr[0], arr[1], Localizer[key]);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

        }
        /// <summary>
        /// Uses the same lookup order as RefreshViewCfg and stops at the first match. If no
        /// control, strip item or ribbon element has the name, it does nothing.
        /// </summary>
        private void SetControlParameter(string ctrlName, string paramname, string value)
        {
            bool found = false;
            if (ctrlName == "this")
            {
                ViewFunc.SetValue(this, paramname, value);
                return;
            }
            Control[] findControls = this.Controls.Find(ctrlName, true);
            if (findControls != null && findControls.Length > 0)
            {
                ViewFunc.SetValue(findControls[0], paramname, value);
                return;
            }
            //菜单栏或工具栏

            //子菜单
            foreach (var menustrip in _menus)
            {
                var findItems = menustrip.Items.Find(ctrlName, true);
                if (findItems != null && findItems.Length > 0)
                {
                    ViewFunc.SetValue(findItems[0], paramname, value);
                    found = true;
                    break;
                }
            }

            if (found) return;
            foreach (var toolstrip in _tools)
            {
                var findItems = toolstrip.Items.Find(ctrlName, true);
                if (findItems != null && findItems.Length > 0)
                {
                    ViewFunc.SetValue(findItems[0], paramname, value);
                    found = true;
                    break;
                }
            }
            if (found) return;
            foreach (var ribbon in _ribbons)
            {
                var findItems = FindControlFromRibbon(ribbon, ctrlName);

                if (findItems != null)
                {
                    ViewFunc.SetValue(findItems, paramname, value);
                    found = true;
                    break;
                }
            }
        }
        private void DockContentBase_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Searches by Name: tabs first, then each tab's panels, then the items directly inside
        /// each panel. Returns the first match, or null; lookup errors are logged and also give
        /// null.
        /// </summary>
        private object FindControlFromRibbon(Ribbon r,string name)
        {
            try
            {
                var t = r.Tabs.Find(a => { return a.Name == name; });
                if (t != null) return t;
                foreach (RibbonTab tab in r.Tabs)
                {
                    var p = tab.Panels.FirstOrDefault(a => { return a.Name == name; });
                    if (p != null) return p;
                    foreach (RibbonPanel panel in tab.Panels)
                    {
                        var item = panel.Items.FirstOrDefault(a => { return a.Name == name; });
                        if (item != null) return item;
                    }
                }    
            }
             catch (Exception ex)
            {
               Log.Error(ex); 
            }
            
            return null;
        }

        /// <summary>
        /// Shown as a plain window, outside a DockPanel, a close by the user or the code hides it, as
        /// HideOnClose asks; within a DockPanel the panel does that.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only CloseReason.UserClosing is cancelled. Other reasons, such as application exit
            // or Windows shutdown, close the window normally.
            if (HideOnClose && DockPanel == null && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Visible = false;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Shown fires on the first display, after the designer code and any derived constructors
        /// have created their controls.
        /// </summary>
        private void DockContentBase_Shown(object sender, EventArgs e)
        {
            UpdateView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets HideOnClose, which OnFormClosing relies on, and wires the Load and Shown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 441);
            this.HideOnClose = true;
            this.Name = "DockContentBase";
            this.TabText = "DockContentBase";
            this.Text = "DockContentBase";
            this.Load += new System.EventHandler(this.DockContentBase_Load);
            this.Shown += new System.EventHandler(this.DockContentBase_Shown);
            this.ResumeLayout(false);
        }
    }
}
