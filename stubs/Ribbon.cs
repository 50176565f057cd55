// Stand-in for the ribbon control of the RibbonWinForms library, which is not served here. It holds
// the tabs, panels and items by name, and their Text, which view settings and translations set.
// It draws nothing.
using System.Collections.Generic;

namespace System.Windows.Forms
{
    public class Ribbon : Control
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }

    public class RibbonTab
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonItem
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }
}
