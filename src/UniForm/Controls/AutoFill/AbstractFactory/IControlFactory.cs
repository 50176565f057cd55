/*
 * A generic factory base maps a string key to a T. UniViewFactory uses it to map seven fixed keys
 * to new IUniView linkers, one for each kind of diagram control. Every call returns a fresh
 * instance, so no linker state carries from one call to the next, except what the linkers keep in
 * static fields.
 */
using UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory;
using UniForm.Controls.AutoFill.Method;

namespace UniForm.Controls.AutoFill.AbstractFactory
{
    public abstract class IControlFactory<T>
    {
        public abstract T GetsObject(string key);
    }

    public class UniViewFactory : IControlFactory<IUniView>
    {
        public UniViewFactory()
        {
        }

        /// <summary>
        /// This sets the static UniViewHelp.IsLinkInfo, so it switches link logging for every
        /// linker, including ones created earlier. The parameterless constructor leaves the flag as
        /// it is.
        /// </summary>
        public UniViewFactory(bool islinkinfo)
        {
            UniViewHelp.IsLinkInfo = islinkinfo;
        }

        /// <summary>
        /// Keys are compared ordinally and case-sensitively, so "pipeline" returns null. A null key
        /// throws NullReferenceException instead of returning null.
        /// </summary>
        public override IUniView GetsObject(string key)
        {
            if (key.Equals("Pipeline"))
            {
                return new UniViewPipeline();
            }
            if (key.Equals("Valve"))
            {
                return new UniViewValve();
            }
            if (key.Equals("Column"))
            {
                return new UniViewColumn();
            }
            if (key.Equals("SwitchBV"))
            {
                return new UniViewSwitchBV();
            }
            if (key.Equals("PipeArrow"))
            {
                return new UniViewPipeArrow();
            }
            if (key.Equals("TabControl"))
            {
                return new UniViewTabControl();
            }
            if (key.Equals("Pump"))
            {
                return new UniViewPump();
            }
            return null;
        }
    }
}
