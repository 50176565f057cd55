using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs.Instrument;
using UniLib.Common;
using UniLib.DataDef;

namespace Workstation
{
    /// <summary>
    /// The rows of a readings file, "Name,Value,State,Min,Max,Set" (Min empty for no range), fed to
    /// the instrument stand-in: the first row of each name at start, then one row a second, round again
    /// at the end.
    /// </summary>
    internal class Readings
    {
        private readonly List<DataStruct> _rows;
        private int _next;

        public Readings(string file)
        {
            _rows = File.ReadAllLines(file).Skip(1).Where(l => l.Trim().Length > 0).Select(Parse).ToList();
            foreach (var row in _rows.GroupBy(r => r.Name).Select(g => g.First()))
            {
                Instrument.SetData(row);
            }
        }

        public Instrument Instrument { get; } = new Instrument();

        public void PushNext()
        {
            var row = _rows[_next];
            _next = (_next + 1) % _rows.Count;
            var old = Instrument.GetData(row.Name);
            Instrument.Push(new DataStruct { Name = row.Name, Value = row.Value, State = row.State, Comment = row.Comment, Min = old.Min, Max = old.Max, Set = row.Set });
        }

        private static DataStruct Parse(string line)
        {
            var cells = line.Split(',');
            return new DataStruct
            {
                Name = cells[0],
                Value = cells[1].ToDouble(),
                State = (DataState)Enum.Parse(typeof(DataState), cells[2]),
                Min = cells[3].Length == 0 ? double.NaN : cells[3].ToDouble(),
                Max = cells[4].Length == 0 ? double.NaN : cells[4].ToDouble(),
                Set = cells[5].ToDouble(),
            };
        }
    }
}
