/*
 * A borderless base form that shows device data on named child controls through WinForms data
 * binding. The same view-state XML is read twice: realStat takes live module data and prevStat
 * takes values replayed from a method moment, while showStat is whichever of the two is currently
 * bound. Init must run after SysCtrl is set; it indexes the bind entries, binds controls,
 * subscribes to controller and module events and records the layout for re-centering. When the
 * form closes, DeInit removes those subscriptions and disposes the form. Subclasses draw through
 * the Pipe_Refresh, PipeInit and Notify_SysCtrl hooks, which run after values change.
 */
using System;
using System.Collections.Generic;
using UniLib.Modules;
using System.Drawing;
using System.Windows.Forms;
using UniLib.Common;
using UniLib.DataDef;
using UniLib.Logger;
using UniLib.DataDef.DevConfig;

namespace UniForm.Views
{
    public class ViewDevice : FormBase
    {
        public delegate void ViewNotify(object param);

        /// <summary>
        /// Supplies data lookups, range updates, status and the events this view subscribes to. If
        /// it is still null when Init runs, Init stops after loading the states, with no indexing,
        /// binding or subscriptions.
        /// </summary>
        protected ISysCtrl _sysctrl;

        public ISysCtrl SysCtrl
        {
            set { _sysctrl = value; }
        }

        /// <summary>
        /// Read in Init from DevCfgUsrCfg.xml under the root path, with true as the last XmlRead
        /// argument where the view-state reads pass false.
        /// </summary>
        protected DevCfgUsrCfg _devCfg = null;

        /// <summary>
        /// Preview copy of the view state; only UpdatePreview writes its values, from the method
        /// moment at a given time.
        /// </summary>
        protected ViewState prevStat;

        /// <summary>
        /// Live copy of the view state; Notify_DataChanged writes into it. It also supplies RePos,
        /// RawWidth and RawHeight to the resize handler.
        /// </summary>
        protected ViewState realStat;

        /// <summary>
        /// Points at prevStat or realStat. Binding, tooltips and the double-click handler all read
        /// entries from this one, so SetPreview must rebind after switching it.
        /// </summary>
        protected ViewState showStat;
        /// <summary>
        /// When false, Resize leaves every control at its current position.
        /// </summary>
        public bool ToScreenCenter = true;
        /// <summary>
        /// Maps a bind entry name to its index in BindList. It is built from showStat while that
        /// still equals realStat, and it is used to index realStat, so both lists must come from
        /// the same file in the same order. For a duplicate name, the last index wins.
        /// </summary>
        protected Dictionary<string, int> _showIndexs = new Dictionary<string, int>();

        /// <summary>
        /// Design-time Visible value of each bound Label or Panel, captured in ViewInit before
        /// UI_DataBinding overwrites Visible from the user's permission.
        /// </summary>
        private Dictionary<string, bool> _ctrlVisibles = new Dictionary<string, bool>();

        /// <summary>
        /// Original location, size and font of the form's direct child controls, taken once in
        /// Init; Resize always offsets from these raw locations, so offsets do not accumulate.
        /// </summary>
        private List<DeviceItem> _deviceItems = new List<DeviceItem>();

        /// <summary>
        /// Marks controls already given a hand cursor and a double-click handler by
        /// ToolTip_Refresh. The first stored value is NaN, so the first comparison with ds.Set is
        /// always unequal and the tooltip gets set.
        /// </summary>
        private Dictionary<Control, double> _setValues = new Dictionary<Control, double>();

        /// <summary>
        /// Translates data names for tooltip text.
        /// </summary>
        UniLibLocalizer DataLocalizer = new UniLibLocalizer(typeof(DataStruct));
        /// <summary>
        /// Translates this view's own labels, such as the "Set" prefix in tooltips.
        /// </summary>
        UniLibLocalizer DevLocalizer = new UniLibLocalizer(typeof(ViewDevice));

        #region Control
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;
        /// <summary>
        /// Set at the start of Init, even if Init later returns early or fails, so that DeInit runs
        /// its cleanup only once and only after an Init.
        /// </summary>
        private bool _hasInit = false;
        #endregion

        public ViewDevice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the method moment at the given time into prevStat. Each bind entry is matched
        /// first against moment entry names; when none match, it is matched against parameter
        /// names. For a matched entry, mDouble reads Params[0] when there is one parameter and
        /// Params[1] otherwise, so parameters [true, 12.5] give 12.5. mColor becomes READY when the
        /// first parameter is true and OFF otherwise. If several entries match, the later one
        /// overwrites. Any exception is logged and the hooks are skipped.
        /// </summary>
        public virtual void UpdatePreview(double time)
        {
            try
            {
                // A null result means there is no moment for this time, and the preview keeps its
                // previous values.
                MtdValues mv = MtdInterface.GetInstance().GetMtdMoment(null, time);
                if (mv == null)
                {
                    return;
                }
                for (int i = 0; i < prevStat.BindList.Count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < mv.List.Count; j++)
                    {
                        if (prevStat.BindList[i].name == mv.List[j].Name)
                        {
                            found = true;
                            if (prevStat.BindList[i].type == "mBool")
                            {
                                prevStat.BindList[i].mBool = Convert.ToBoolean(mv.List[j].Params[0].Value);
                            }
                            else if (prevStat.BindList[i].type == "mDouble")
                            {
                                if (mv.List[j].Params.Count == 1)
                                {
                                    prevStat.BindList[i].mDouble = Convert.ToDouble(mv.List[j].Params[0].Value);
                                }
                                else
                                {
                                    prevStat.BindList[i].mDouble = Convert.ToDouble(mv.List[j].Params[1].Value);
                                }
                            }
                            else if (prevStat.BindList[i].type == "mString")
                            {
                                prevStat.BindList[i].mString = mv.List[j].Params[0].Value.ToString();
                            }
                            else if (prevStat.BindList[i].type == "mColor")
                            {
                                if (Convert.ToBoolean(mv.List[j].Params[0].Value))
                                {
                                    prevStat.BindList[i].mColor = ModuleDef.READY;
                                }
                                else
                                {
                                    prevStat.BindList[i].mColor = ModuleDef.OFF;
                                }
                            }
                        }
                    }
                    // In this parameter-name path, mColor becomes READY whenever a parameter
                    // matches, whatever its value, and mString entries are left unchanged.
                    if (!found)
                    {
                        for (int j = 0; j < mv.List.Count; j++)
                        {
                            for (int k = 0; k < mv.List[j].Params.Count; k++)
                            {
                                if (prevStat.BindList[i].name == mv.List[j].Params[k].Name)
                                {
                                    if (prevStat.BindList[i].type == "mBool")
                                    {
                                        prevStat.BindList[i].mBool = Convert.ToBoolean(mv.List[j].Params[k].Value);
                                    }
                                    else if (prevStat.BindList[i].type == "mDouble")
                                    {
                                        prevStat.BindList[i].mDouble = Convert.ToDouble(mv.List[j].Params[k].Value);
                                    }
                                    else if (prevStat.BindList[i].type == "mColor")
                                    {
                                        prevStat.BindList[i].mColor = ModuleDef.READY;
                                    }
                                }
                            }
                        }
                    }
                }
                // Lets subclasses redraw from the new values, then passes them the controller's
                // current status and configuration.
                Pipe_Refresh();
                Notify_SysCtrl(_sysctrl.Status, _sysctrl.UsrCfg);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Switches the bound state, then rebinds before pushing values so the controls follow the
        /// newly chosen state. Preview loads the moment at time 0. Live re-sends the controller
        /// status and redraws.
        /// </summary>
        public virtual void SetPreview(bool isPreview)
        {
            try
            {
                if (isPreview)
                {
                    showStat = prevStat;
                    UI_DataBinding();
                    UpdatePreview(0);
                }
                else
                {
                    showStat = realStat;
                    UI_DataBinding();
                    this.Notify_SysCtrl(_sysctrl.Status,_sysctrl.UsrCfg);
                    Pipe_Refresh();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }



        /// <summary>
        /// Maps a data state to a text colour; unknown states fall back to gray, as does the path
        /// after a logged exception.
        /// </summary>
        protected Color GetColor(DataState state)
        {
            try
            {
                switch (state)
                {
                    case DataState.State_none:
                        return Color.Gray;
                    case DataState.State_error:
                        return Color.Red;
                    case DataState.State_normal:
                        return Color.Black;
                    case DataState.State_warning:
                        return Color.Purple;
                    case DataState.State_ok:
                        return Color.Green;
                    default:
                        return Color.Gray;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
            return Color.Gray;
        }

        /// <summary>
        /// file is appended to mConfig.GetRootPath(), and the same file is read once for each
        /// state. The order matters: the name index comes before anything that uses it, ViewInit
        /// records visibility before binding overrides it, and events are hooked only once controls
        /// are bound.
        /// </summary>
        protected void Init(string file)
        {
            try 
            {
                _hasInit = true;
                prevStat = mConfig.XmlRead(mConfig.GetRootPath() + file, typeof(ViewState), false) as ViewState;
                realStat = mConfig.XmlRead(mConfig.GetRootPath() + file, typeof(ViewState), false) as ViewState;
                _devCfg = mConfig.XmlRead<DevCfgUsrCfg>(mConfig.GetRootPath() + "/DevCfgUsrCfg.xml", true);
                showStat = realStat;
                if (_sysctrl == null)
                {
                    return;
                }
                // Indexes showStat, which equals realStat at this point; see _showIndexs.
                for (int i = 0; i < showStat.BindList.Count; i++)
                {
                    _showIndexs[showStat.BindList[i].name] = i;
                }
                ViewInit();
                UI_DataBinding();
                ToolTip_Refresh();
                // DeInit removes exactly these handlers, including one DataChanged handler per
                // module present now. Modules added later are not subscribed.
                _sysctrl.SysStateChanged += new SysStatNotify(Notify_SysCtrl);
                _sysctrl.MtdChanged += Notify_MethodChanged;
                for (int i = 0; i < _sysctrl.Modules.Count; i++)
                {
                    _sysctrl.Modules[i].DataChanged += new ModuleDef.DataChangedFunc(Notify_DataChanged);
                }
                Pipe_Refresh();
                // Records only the form's direct children; nested controls move with their parents
                // on resize.
                DeviceItemInit(this);
                // For mColor entries whose name contains the given text, each direct child of the
                // entry's control that is not itself bound gets the display pressure unit
                // description as its text.
                foreach (var item in realStat.BindList)
                {
                    if (item.name.Contains("压力")&&item.type=="mColor")
                    {
                        var ctrls = Controls.Find(item.ctrlname,true);
                        if (ctrls != null&&ctrls.Length>0)
                        {
                            foreach (Control ctrl in ctrls[0].Controls)
                            {
                                if(realStat.BindList.Find(a=>a.ctrlname ==ctrl.Name) == null)
                                {
                                    ctrl.Text = mConfig.UsrCfg.DisplayPresUnit.GetDescription();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Tooltips are refreshed again once the form is shown, and the PipeInit hook runs at that
        /// point.
        /// </summary>
        private void ViewDevice_Shown(object sender, EventArgs e)
        {
            try
            {
                ToolTip_Refresh();
                PipeInit();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }

        }

        /// <summary>
        /// Undoes Init: detaches the controller and module handlers, clears the bindings of
        /// showStat's controls and disposes the form. It is reached from FormClosed, and _hasInit
        /// makes a repeated call return at once.
        /// </summary>
        protected void DeInit()
        {
            try
            {
                if (!_hasInit)
                {
                    return;
                }
                _hasInit = false;
                _sysctrl.SysStateChanged -= new SysStatNotify(Notify_SysCtrl);
                _sysctrl.MtdChanged -= Notify_MethodChanged;
                for (int i = 0; i < _sysctrl.Modules.Count; i++)
                {
                    _sysctrl.Modules[i].DataChanged -= Notify_DataChanged;
                }
                UI_DataUnbinding();
                this.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Hook run from Shown; it does nothing here.
        /// </summary>
        protected virtual void PipeInit()
        {

        }

        /// <summary>
        /// Applies the static ViewList settings through ViewFunc.SetValue, using each entry's
        /// element and string value, then records the current visibility of bound Labels and
        /// Panels. Controls that are not found are skipped, and ctrlname names the failing control
        /// in the log.
        /// </summary>
        protected void ViewInit()
        {
            string ctrlname = "";
            try
            {
                for (int i = 0; i < showStat.ViewList.Count; i++)
                {
                    ctrlname = showStat.ViewList[i].ctrlname;
                    Control[] ctrls = Controls.Find(showStat.ViewList[i].ctrlname, true);
                    if (ctrls.Length == 0)
                    {
                        continue;
                    }
                    ViewFunc.SetValue(ctrls[0], showStat.ViewList[i].element, showStat.ViewList[i].mString);
                }
                for (int i = 0; i < showStat.BindList.Count; i++)
                {
                    ctrlname = showStat.BindList[i].ctrlname;
                    Control[] ctrls = Controls.Find(showStat.BindList[i].ctrlname, true);
                    if (ctrls.Length == 0)
                    {
                        continue;
                    }
                    var ctrl = ctrls[0];
                    if (ctrl is Label || ctrl is Panel)
                    {
                        _ctrlVisibles[ctrlname] = ctrl.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error when init control [" + ctrlname + "]  Info:" + ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Rebinds showStat in three passes: clear every old binding, add the new ones, then seed
        /// values from the controller so controls do not wait for the first DataChanged event.
        /// </summary>
        protected void UI_DataBinding()
        {
            int i = 0;
            string ctrlname = "";
            try
            {
                // Bound Labels and Panels are shown only when the user may read device data.
                bool enabled = UserInterfaceForm.GetInstance().IsReadable(UserPermitItemDef.DeviceDataView);
                for (i = 0; i < showStat.BindList.Count; i++)
                {
                    ctrlname = showStat.BindList[i].ctrlname;
                    Control[] ctrls = Controls.Find(showStat.BindList[i].ctrlname, true);
                    if (ctrls.Length == 0)
                    {
                        continue;
                    }
                    var ctrl = ctrls[0];
                    // All old bindings are cleared in a first pass so no control is left bound to
                    // the previous state when two entries share a control. Mono keeps a cleared
                    // binding listening to its source, so it is told never to update the control.
                    foreach (Binding binding in ctrl.DataBindings)
                    {
                        binding.ControlUpdateMode = ControlUpdateMode.Never;
                    }
                    ctrl.DataBindings.Clear();
                }


                // A missing control is logged here and skipped, but the other entries are still
                // bound.
                for (i = 0; i < showStat.BindList.Count; i++)
                {
                    ctrlname = showStat.BindList[i].ctrlname;
                    Control[] ctrls = Controls.Find(showStat.BindList[i].ctrlname, true);
                    if (ctrls.Length == 0)
                    {
                        Log.Error($"Error when binding control [{ctrlname}]: {ctrlname} not found ");
                        continue;
                    }
                    var ctrl = ctrls[0];
                    if (ctrl is Label || ctrl is Panel)
                    {
                        ctrl.Visible = enabled;
                    }
                    // The entry index stored in Tag is what DataCfg_DoubleClick uses to find the
                    // data name.
                    ctrl.Tag = i;
                    // Binds the control property named by element to the member of the entry named
                    // by its type, for example mDouble or mColor.
                    ctrl.DataBindings.Add(showStat.BindList[i].element, showStat.BindList[i], showStat.BindList[i].type);
                }
                // An mColor entry also writes the numeric value into the entry just before it. For
                // example, data with value 3.2 and State_ok at index 5 makes entry 5 green and
                // sets entry 4's mDouble to 3.2.
                for (i = 0; i < showStat.BindList.Count; i++)
                {
                    ctrlname = showStat.BindList[i].ctrlname;
                    DataStruct ds = _sysctrl.GetData(showStat.BindList[i].name);
                    if (ds != null)
                    {
                        if(showStat.BindList[i].type == "mColor")
                        {
                            showStat.BindList[i].mColor = GetColor(ds.State);
                            showStat.BindList[i-1].mDouble = ds.Value;
                        }
                        else if (showStat.BindList[i].type == "mDouble")
                        {
                            showStat.BindList[i].mDouble = ds.Value;
                        }
                        else if (showStat.BindList[i].type == "mBool")
                        {
                            showStat.BindList[i].mBool = Convert.ToBoolean(ds.Value);
                        }
                        else if (showStat.BindList[i].type == "mString")
                        {
                            // String entries show the data comment, not its value.
                            showStat.BindList[i].mString = ds.Comment;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error when binding control [" + ctrlname + "]  Info:" + ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Clears the bindings of every control named in showStat. An exception ends the loop and
        /// is logged with the current control name.
        /// </summary>
        protected void UI_DataUnbinding()
        {
            int i = 0;
            string ctrlname = "";
            try
            {
                for (i = 0; i < showStat.BindList.Count; i++)
                {
                    ctrlname = showStat.BindList[i].ctrlname;
                    Control[] ctrls = Controls.Find(showStat.BindList[i].ctrlname, true);
                    var ctrl = ctrls[0];
                    ctrl.DataBindings.Clear();

                }
            }
            catch (Exception ex)
            {
                Log.Error("Error when binding control [" + ctrlname + "]  Info:" + ex.Message + ex.InnerException + ex.StackTrace);
            }

        }

        /// <summary>
        /// Records each direct child of parent with its name and its original location, size and
        /// font.
        /// </summary>
        private void DeviceItemInit(Control parent)
        {
            try
            {
                foreach (Control item in parent.Controls)
                {
                    DeviceItem deviceItem = new DeviceItem();
                    deviceItem.Body = item;
                    deviceItem.Name = item.Name;
                    deviceItem.RawLoc = item.Location;
                    deviceItem.RawSize = item.Size;
                    deviceItem.RawFont = item.Font;
                    _deviceItems.Add(deviceItem);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens a range dialog prefilled with the data's current Min and Max, and passes the
        /// edited range to the controller only on OK. The entry is found through the index stored
        /// in the control's Tag.
        /// </summary>
        private void DataCfg_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                ViewParamData configForm = new ViewParamData();
                var obj = sender as Control;
                var name = showStat.BindList[(int)obj.Tag].name;
                var data = _sysctrl.GetData(name);
                configForm.MaxData = data.Max;
                configForm.MinData = data.Min;
                if (configForm.ShowDialog() == DialogResult.OK)
                {
                    _sysctrl.SetDataRange(name, configForm.MinData, configForm.MaxData);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Refreshes the tooltip and double-click setup for one data name. Nothing happens when the
        /// data is unknown, has a NaN Min, or has no bind entry or control. The text is the
        /// localized name, a newline, then the localized "Set" label and the set value with two
        /// decimals, so 3.5 shows as 3.50.
        /// </summary>
        protected virtual void ToolTip_SingleRefresh(string name)
        {
            try
            {
                var ds = _sysctrl.GetData(name);
                if (ds == null)
                {
                    return;
                }
                if (double.IsNaN(ds.Min))
                {
                    return;
                }
                var index = showStat.BindList.FindIndex(a => a.name == name);
                if (index < 0)
                {
                    return;
                }
                var ctrls = Controls.Find(showStat.BindList[index].ctrlname, true);
                if (ctrls == null || ctrls.Length < 1)
                {
                    return;
                }
                var ctrl = ctrls[0];
                toolTip1.SetToolTip(ctrl, DataLocalizer[name] + "\n" + DevLocalizer["Set"] + ds.Set.ToString("0.00"));
                ctrl.Tag = index;
                ctrl.Cursor = Cursors.Hand;
                // Removing before adding keeps exactly one handler attached, however often this
                // runs.
                ctrl.DoubleClick -= DataCfg_DoubleClick;
                ctrl.DoubleClick += DataCfg_DoubleClick;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets up tooltips and double-click range editing for every mDouble entry that has data
        /// with a non-NaN Min. It locks on the form, the same lock Notify_DataChanged holds, so
        /// list walks and value writes do not overlap.
        /// </summary>
        protected virtual void ToolTip_Refresh()
        {
            try
            {
                lock (this)
                {
                    for (int i = 0; i < showStat.BindList.Count; i++)
                    {

                        if (showStat.BindList[i].type != "mDouble")
                        {
                            continue;
                        }
                        string name = showStat.BindList[i].name;
                        var ds = _sysctrl.GetData(name);
                        if (ds == null)
                        {
                            continue;
                        }
                        if(double.IsNaN(ds.Min))
                        {
                            continue;
                        }
                        var ctrls = Controls.Find(showStat.BindList[i].ctrlname, true);
                        if (ctrls == null || ctrls.Length < 1)
                        {
                            continue;
                        }
                        var ctrl = ctrls[0];
                        // Per-control setup happens only once; afterwards only the tooltip text is
                        // refreshed.
                        if (!_setValues.ContainsKey(ctrl))
                        {
                            ctrl.Tag = i;
                            ctrl.Cursor = Cursors.Hand;
                            ctrl.DoubleClick -= DataCfg_DoubleClick;
                            ctrl.DoubleClick += DataCfg_DoubleClick;
                            _setValues[ctrl] = double.NaN;
                        }
                        if (_setValues[ctrl] != ds.Set)
                        {
                            toolTip1.SetToolTip(ctrl, DataLocalizer[name] + "\n" + DevLocalizer["Set"] + ds.Set.ToString("0.00"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Redraw hook called after values change; it does nothing here.
        /// </summary>
        protected virtual void Pipe_Refresh()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Subscribed to SysStateChanged in Init and also called directly after value updates; it
        /// returns true here.
        /// </summary>
        protected virtual bool Notify_SysCtrl(SysCtrlStatus status, SysCtrlUsrCfg cfg)
        {
            return true;
        }

        /// <summary>
        /// Writes a batch of module data into realStat, whether or not preview is shown, so live
        /// values are still current when SetPreview(false) rebinds. Names missing from _showIndexs
        /// are ignored. mColor entries also fill the preceding entry's mDouble, as in
        /// UI_DataBinding.
        /// </summary>
        protected void Notify_DataChanged(List<DataStruct> data)
        {
            try
            {
                lock (this)
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        int index = 0;
                        if (_showIndexs.TryGetValue(data[i].Name, out index))
                        {
                            if (realStat.BindList[index].type == "mColor")
                            {
                                realStat.BindList[index].mColor = GetColor(data[i].State);
                                realStat.BindList[index - 1].mDouble = data[i].Value;
                            }
                            else if (realStat.BindList[index].type == "mDouble")
                            {
                                realStat.BindList[index].mDouble = data[i].Value;
                            }
                            else if (realStat.BindList[index].type == "mBool")
                            {
                                realStat.BindList[index].mBool = Convert.ToBoolean(data[i].Value);
                            }
                            else if (realStat.BindList[index].type == "mString")
                            {
                                realStat.BindList[index].mString = data[i].Comment;
                            }
                        }
                    }
                    // Redraw runs inside the lock so it sees a complete batch. ToolTip_Refresh
                    // then takes the lock again on its own.
                    Pipe_Refresh();
                }
                ToolTip_Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }


        /// <summary>
        /// When called from a non-UI thread, it queues itself onto the form's thread and returns
        /// true at once; on the UI thread it refreshes the tooltips. It returns true in every case.
        /// </summary>
        protected virtual bool Notify_MethodChanged(object obj)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() => { Notify_MethodChanged(obj); }));
                    return true;
                }
                ToolTip_Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }

            return true;
        }
        #region ctrls
        /// <summary>
        /// Snapshot of one child control's original layout, used by Resize to re-center.
        /// </summary>
        public class DeviceItem
        {
            public Control Body;
            public string Name;
            public Point RawLoc;
            public Size RawSize;
            public Font RawFont;
        }
        #endregion

        #region control
        /// <summary>
        /// Wires FormClosed to DeInit, Shown to the tooltip and pipe setup, and Resize to
        /// re-centering. The tooltip is owned by components, so it is disposed with the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ViewDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.ClientSize = new System.Drawing.Size(784, 456);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ViewDevice";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ViewDevice_FormClosed);
            this.Shown += new System.EventHandler(this.ViewDevice_Shown);
            this.Resize += ViewDevice_Resize;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The owned components are released only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// When RePos is set, shifts every recorded control by half of the growth beyond the raw
        /// size. For example, a width of 1024 against a RawWidth of 784 gives 120, so a control at
        /// x=10 moves to 130. A form no larger than the raw size gets an offset of 0, which
        /// restores the original positions. Each control has its own catch, so one failure does not
        /// stop the rest.
        /// </summary>
        private void ViewDevice_Resize(object sender, EventArgs e)
        {
            try
            {
                if (!ToScreenCenter)
                {
                    return;
                }
                if (realStat == null)
                {
                    return;
                }
                if (realStat.RePos)//自动对中
                {
                    int horizonDelta = 0;
                    int verticalDelta = 0;
                    if (this.Width > realStat.RawWidth)
                    {
                        horizonDelta = (Width - realStat.RawWidth) / 2;
                    }
                    if (this.Height > realStat.RawHeight)
                    {
                        verticalDelta = (Height - realStat.RawHeight) / 2;
                    }
                    foreach (var item in _deviceItems)
                    {
                        try
                        {
                            item.Body.Location = new Point(item.RawLoc.X + horizonDelta, item.RawLoc.Y + verticalDelta);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(item.Name + "  " + ex.Message + ex.InnerException + ex.StackTrace);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
            }
        }

        /// <summary>
        /// Closing the form runs DeInit, which detaches the handlers and disposes the form.
        /// </summary>
        private void ViewDevice_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                DeInit();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
