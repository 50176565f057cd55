using System.Collections.Generic;

namespace UniLib.DataDef
{
    /// <summary>
    /// The values of a method at one moment: each item by name with its parameters.
    /// </summary>
    public class MtdValues
    {
        public List<MtdItem> List { get; set; } = new List<MtdItem>();
    }

    public class MtdItem
    {
        public string Name { get; set; } = "";
        public List<MtdParam> Params { get; set; } = new List<MtdParam>();
    }

    public class MtdParam
    {
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
    }

    /// <summary>
    /// A method file (config/Method.xml): steps, each with the time from which its items apply.
    /// </summary>
    public class MtdMethod
    {
        public List<MtdStep> Steps { get; set; } = new List<MtdStep>();
    }

    public class MtdStep
    {
        public double Time { get; set; }
        public List<MtdItem> List { get; set; } = new List<MtdItem>();
    }
}
