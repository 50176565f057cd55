using UniForm.Controls.AutoFill.Method;

namespace UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory
{
    /// <summary>
    /// Only the shown page of a TabControl is linked, since hidden controls are skipped. When the page
    /// changes, the caches are cleared and the page now shown is linked, kind by kind.
    /// </summary>
    public class UniViewTabControl : UniViewHelp, IUniView
    {
        private static readonly (string Key, Type Type)[] LinkOrder =
        {
            ("Pipeline", typeof(Pipeline)), ("Valve", typeof(Valve)), ("Column", typeof(Column)),
            ("SwitchBV", typeof(SwitchBV)), ("Pump", typeof(Pump)), ("PipeArrow", typeof(PipeArrow)),
        };

        public void SetLink(Control control, Type type)
        {
            foreach (TabControl tabControl in GetControls(control, type))
            {
                tabControl.SelectedIndexChanged -= TabControl_SelectedIndexChanged;
                tabControl.SelectedIndexChanged += TabControl_SelectedIndexChanged;
            }
        }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var page = (sender as TabControl).SelectedTab;
            if (page == null)
            {
                return;
            }
            ClearCache();
            var factory = new UniViewFactory();
            foreach (var link in LinkOrder)
            {
                factory.GetsObject(link.Key).SetLink(page, link.Type);
            }
        }
    }
}
