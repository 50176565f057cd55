using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace UniLib.DataDef
{
    /// <summary>
    /// A screen's layout file: property values set on controls (ViewList), controls bound to data
    /// (BindList), and the design size that the screen centres its controls against.
    /// </summary>
    public class ViewState
    {
        public List<ViewItem> ViewList { get; set; } = new List<ViewItem>();
        public List<ViewItem> BindList { get; set; } = new List<ViewItem>();
        public bool RePos { get; set; }
        public int RawWidth { get; set; }
        public int RawHeight { get; set; }
    }

    /// <summary>
    /// One entry: the data name, the control, the control's property, and for a bound entry which
    /// of the values (mBool, mDouble, mString, mColor) it shows. Each value raises its Changed event,
    /// which data binding listens to.
    /// </summary>
    public class ViewItem
    {
        private bool _mBool;
        private double _mDouble;
        private string _mString = "";
        private Color _mColor;

        public string name { get; set; } = "";
        public string ctrlname { get; set; } = "";
        public string element { get; set; } = "";
        public string type { get; set; } = "";

        public event EventHandler mBoolChanged;
        public event EventHandler mDoubleChanged;
        public event EventHandler mStringChanged;
        public event EventHandler mColorChanged;

        public bool mBool
        {
            get { return _mBool; }
            set { _mBool = value; mBoolChanged?.Invoke(this, EventArgs.Empty); }
        }

        public double mDouble
        {
            get { return _mDouble; }
            set { _mDouble = value; mDoubleChanged?.Invoke(this, EventArgs.Empty); }
        }

        public string mString
        {
            get { return _mString; }
            set { _mString = value; mStringChanged?.Invoke(this, EventArgs.Empty); }
        }

        [XmlIgnore]
        public Color mColor
        {
            get { return _mColor; }
            set { _mColor = value; mColorChanged?.Invoke(this, EventArgs.Empty); }
        }
    }
}
