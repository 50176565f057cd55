using System.Linq;
using UniLib.Common;
using UniLib.DataDef;

namespace UniLib.Modules
{
    public class MtdInterface
    {
        private static readonly MtdInterface _instance = new MtdInterface();

        public static MtdInterface GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// The method's values in force at the time: for each item, the one of the last step that
        /// starts at or before it. A null method means the current one, config/Method.xml under the
        /// program's folder; null when there is none.
        /// </summary>
        public MtdValues GetMtdMoment(MtdMethod method, double time)
        {
            method = method ?? mConfig.XmlRead<MtdMethod>(mConfig.GetRootPath() + "/config/Method.xml");
            if (method == null)
            {
                return null;
            }
            var moment = new MtdValues();
            foreach (var step in method.Steps.Where(s => s.Time <= time).OrderBy(s => s.Time))
            {
                foreach (var item in step.List)
                {
                    int index = moment.List.FindIndex(i => i.Name == item.Name);
                    if (index < 0)
                    {
                        moment.List.Add(item);
                    }
                    else
                    {
                        moment.List[index] = item;
                    }
                }
            }
            return moment;
        }
    }
}
