/*
 * Base user control that, once loaded, applies view settings read from an XML file for its class
 * and then localized strings to its child controls, menu items, tool strip items and ribbon parts.
 * The Load handler calls UpdateView. UpdateView first records the top-level menu, tool and ribbon
 * strips, because Controls.Find does not reach their items, and then runs RefreshViewCfg and
 * RefreshLocale in that order. Both resolve targets by name through the same chain: the control
 * itself for "this", any nested control, then the recorded menus, tool strips and ribbons, with
 * the first match winning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using UniLib.Common;
using UniLib.DataDef;
using UniLib.Logger;

namespace UniForm.Views
{
    public class UserControlBase : UserControl
    {
        /// <summary>
        /// Read once from the localizer's current language when the instance is constructed; it is
        /// not re-read here afterwards.
        /// </summary>
        protected LanguageDef Lan { get; set; } = UniLibLocalizer.CurrentLanguage;
        private UniLibLocalizer? _localizer = null;
        protected ViewState _viewcfg;
        private IContainer components = null;
        List<MenuStrip> _menus = new List<MenuStrip>();
        List<Ribbon> _ribbons = new List<Ribbon>();
        List<ToolStrip> _tools = new List<ToolStrip>();
        public UserControlBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created on first use from the runtime type, so a derived view passes its own type rather
        /// than UserControlBase.
        /// </summary>
        protected UniLibLocalizer Localizer {
            get
            {
                if (_localizer == null)
                {
                    _localizer = new UniLibLocalizer(this.GetType());
                }
                return _localizer;
            }
        }

        private void UserControlBase_Load(object sender, EventArgs e)
        {
            UpdateView();
        }
        public void UpdateView()
        {
            try
            {
                // Only direct children are scanned, so a strip nested inside a panel is not
                // recorded and its items cannot be reached by name.
                foreach (Control control in this.Controls)
                {
                    // MenuStrip derives from ToolStrip, so this test must come before the
                    // ToolStrip test, or menus would be filed with the tool strips.
                    if (control is MenuStrip m)
                    {
                        _menus.Add(m);
                    }
                    else if (control is ToolStrip t)
                    {
                        _tools.Add(t);
                    }
                    else if (control is Ribbon r)
                    {
                        _ribbons.Add(r);
                    }
                }
                // The strip lists must be filled before these calls, since both search them. The
                // locale pass runs last, so its value wins when both set the same property.
                RefreshViewCfg();
                RefreshLocale();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void RefreshViewCfg()
        {
            // Declared outside the loop so that both catch blocks can log which entry was being
            // applied.
            string controlName = "";
            string className = this.GetType().ToString();
            try
            {
                // The file path is built from the full type name. A read that yields nothing, or
                // an object of another type, leaves _viewcfg null, and then no settings are
                // applied.
                _viewcfg = mConfig.XmlRead(UniFormFuncs.GetLocalePath(className), typeof(ViewState), false) as ViewState;
                if (_viewcfg == null)
                {
                    return;
                }

                for (int i = 0; i < _viewcfg.ViewList.Count; i++)
                {
                    try
                    {
                        bool found = false;
                        controlName = _viewcfg.ViewList[i].ctrlname;
                        // The special name "this" targets the control itself and skips the name
                        // search.
                        if (controlName == "this")
                        {
                            ViewFunc.SetValue(this, _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                            continue;
                        }
                        // Searches all nested controls; when several share a name, only the first
                        // match is used.
                        var ctls = this.Controls.Find(_viewcfg.ViewList[i].ctrlname, true);
                        if (ctls != null && ctls.Length != 0)
                        {
                            ViewFunc.SetValue(ctls[0], _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                            continue;
                        }

                        // Menu and tool strip items are not Controls, so they are searched through
                        // Items.Find, which with true also descends into drop-down items.
                        foreach (var m in _menus)
                        {
                            var items = m.Items.Find(controlName, true);
                            if (items != null && items.Length != 0)
                            {
                                ViewFunc.SetValue(items[0], _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            continue;
                        }

                        foreach (var m in _tools)
                        {
                            var items = m.Items.Find(controlName, true);
                            if (items != null && items.Length != 0)
                            {
                                ViewFunc.SetValue(items[0], _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            continue;
                        }

                        // Ribbons are tried last. An entry that matches nothing anywhere is
                        // skipped without a log entry.
                        foreach (var m in _ribbons)
                        {
                            var items = FindControlFromRibbon(m, controlName);

                            if (items != null)
                            {
                                ViewFunc.SetValue(items, _viewcfg.ViewList[i].element, _viewcfg.ViewList[i].mString);
                                found = true;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing entry is logged by name and the remaining entries are still applied.
                        Log.Error("Error when init control [" + controlName + "]  Info:" + ex.Message + ex.InnerException + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                // Each entry has its own catch, so only a failure outside the loop ends up here.
                Log.Error("Error when init control [" + controlName + "]  Info:" + ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        public void RefreshLocale()
        {
            try
            {
                var keys = Localizer.GetAllKeys();
                // Only keys containing a dot address controls. For example, "btnOk.Text" passes
                // "Text" and the localized value for btnOk; for "a.b.c" only "a" and "b" are used.
                foreach (string  key in keys.Where(a => a.Contains(".")))
                {
                    var ss = key.Split('.');
                    SetControlParameter(ss[0], ss[1], Localizer[key]);
                }

                   
            }catch (Exception ex)
            {
                Log.Error(ex);
            }
            
        }

        /// <summary>
        /// Repeats the RefreshViewCfg lookup chain for a single value and silently ignores an
        /// unmatched name. Exceptions are not caught here, so they reach RefreshLocale's catch and
        /// stop the remaining keys.
        /// </summary>
        private void SetControlParameter (string ctrlName, string paramname, string value)
        {
            bool found = false;
            if (ctrlName == "this")
            {
                ViewFunc.SetValue(this, paramname, value);
                return;
            }
            var ctls = this.Controls.Find(ctrlName, true);
            if (ctls != null && ctls.Length != 0)
            {
                ViewFunc.SetValue(ctls[0], paramname, value);
                return;
            }

            foreach (var m in _menus)
            {
                var items = m.Items.Find(ctrlName, true);
                if (items != null && items.Length != 0)
                {
                    ViewFunc.SetValue(items[0], paramname, value);
                    found = true;
                    break;
                }
            }
            if (found)
            {
                return;
            }

            foreach (var m in _tools)
            {
                var items = m.Items.Find(ctrlName, true);
                if (items != null && items.Length != 0)
                {
                    ViewFunc.SetValue(items[0], paramname, value);
                    found = true;
                    break;
                }
            }
            if (found)
            {
                return;
            }

            foreach (var m in _ribbons)
            {
                var items = FindControlFromRibbon(m, ctrlName);
                if (items != null)
                {
                    ViewFunc.SetValue(items, paramname, value);
                    found = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Checks tab names first, then for each tab its panel names followed by the items of each
        /// of its panels. Returns the first match, which may be a tab, panel or item, or null when
        /// nothing matches or the search throws.
        /// </summary>
        private object? FindControlFromRibbon(Ribbon r,string name)
        {
            try
            {
                var tab = r.Tabs.Find(a => a.Name == name);
                if(tab != null)
                {
                    return tab;
                }
                foreach(RibbonTab i in r.Tabs)
                {
                    var panel  = i.Panels.FirstOrDefault(a => a.Name == name);
                    if(panel != null)
                    {
                        return panel;
                    }
                    foreach(RibbonPanel pan in i.Panels)
                    {
                        var item = pan.Items.FirstOrDefault(a => a.Name == name);
                        if(item != null)
                        {
                            return item;
                        }
                    }
                }
            }catch(Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Disposes the component container only on an explicit Dispose, not during finalization,
        /// then lets the base class release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Load fires after all constructors have finished, so children added by a derived class's
        /// constructor already exist when UpdateView scans them.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "UserControlBase";
            this.Load += new EventHandler(this.UserControlBase_Load);
            this.ResumeLayout(false);
        }
    }
}
