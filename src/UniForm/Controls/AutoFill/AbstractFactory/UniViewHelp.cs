/*
 * Holds the matching and graph-walking logic shared by the linkers. SetBindPoints pairs one view
 * against a list by geometry: first a point on a line, then a point within a circle. It records
 * each pair in a static dictionary and passes the pair to a caller-supplied BindLink.
 * SetSourceNodes then walks the recorded pairs depth-first from a starting point, applying the
 * callback along the way and skipping points already in the visited list. Because the dictionary
 * is static, a walk only sees pairs recorded by linkers that ran earlier, across every instance
 * and linker type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UniForm.Controls.AutoFill.Help;
using UniForm.Controls.AutoFill.Shared;
using UniForm.Controls.AutoFill.Method;
using UniLib.Logger;

namespace UniForm.Controls.AutoFill.AbstractFactory
{
    public class UniViewHelp : ControlsHelp
    {
        /// <summary>
        /// Each entry maps a source bind point to the points linked to it. GetBindPoints scans
        /// every entry and compares Name and PointID in both directions, so lookups find a link
        /// from either end.
        /// </summary>
        private static ConcurrentDictionary<BindPoint, List<BindPoint>> keyValues = new ConcurrentDictionary<BindPoint, List<BindPoint>>();
        /// <summary>
        /// When this is true, Info logs each link and increments the views' Count. PointHelp.GetID2
        /// reads Count, so this flag can change which point ID a later match returns.
        /// </summary>
        public static bool IsLinkInfo;
        /// <summary>
        /// Holds the source views that bound during the current pass. A candidate whose name is
        /// already here gets skipped.
        /// </summary>
        public List<ControlView> bindcontrolViews;

        /// <summary>
        /// Both counters are incremented inside the log expression, so they only advance while
        /// IsLinkInfo is true.
        /// </summary>
        private void Info(ControlView controlView1, BindPoint bindPoint1, ControlView controlView2, BindPoint bindPoint2)
        {
            if (IsLinkInfo)
            {
                Log.Error($"{controlView1.Name}(当前绑定了{++controlView1.Count}次 当前绑定点{bindPoint1.PointID}) 关联 {controlView2.Name}(当前绑定了{++controlView2.Count}次 当前绑定点{bindPoint2.PointID})");
            }
        }
        private void Info(ControlView controlView1, ControlView controlView2)
        {
            if (IsLinkInfo)
            {
                Log.Error($"{controlView1.Name}(当前绑定了{++controlView1.Count}次) 关联 {controlView2.Name}(当前绑定了{++controlView2.Count}次)");
            }
        }

        /// <summary>
        /// Views with a negative X or Y are ignored, both as the source and as candidates. Each
        /// candidate gets fresh bind points, and Contains fills in their PointIDs before the pair
        /// is recorded.
        /// </summary>
        public void SetBindPoints(List<ControlView> controlViews, ControlView controlView, Action<BindPoint, BindPoint> BindLink)
        {
            if (controlView.Location.X < 0 || controlView.Location.Y < 0)
            {
                return;
            }
            controlViews.ForEach(
                c =>
                {
                    if (c.Location.X < 0 || c.Location.Y < 0)
                    {
                        return;
                    }
                    var bindPoint1 = new BindPoint() { Name = controlView.Name, SourceNodes = controlView.SourceNodes };
                    var bindPoint2 = new BindPoint() { Name = c.Name, SourceNodes = c.SourceNodes };
                    if (!Contains(controlView, c, bindPoint1, bindPoint2))
                    {
                        return;
                    }
                    // Example: pipelines A and B touch. While A is processed, B matches and A is
                    // added here. While B is processed, candidate A is found here and skipped, so
                    // the pair is linked once.
                    if (bindcontrolViews.Any(b => b.Name == c.Name))
                    {
                        return;
                    }
                    // A new key gets a one-element list. If an equal key already exists,
                    // bindPoint2 is appended to its list.
                    keyValues.AddOrUpdate(bindPoint1, new List<BindPoint>() { bindPoint2 }, (a, b) =>
                    {
                        b.Add(bindPoint2);
                        return b;
                    });
                    BindLink(bindPoint1, bindPoint2);
                    // The source is added, not the candidate, and it can be added once for each
                    // candidate it matched.
                    bindcontrolViews.Add(controlView);
                    Info(controlView, bindPoint1, c, bindPoint2);
                }
            );
        }

        /// <summary>
        /// A view never matches itself by name. The line test runs first, and the first test that
        /// passes supplies both IDs. The line test always leaves id2 at 0.
        /// </summary>
        private bool Contains(ControlView controlView1, ControlView controlView2, BindPoint bindPoint1, BindPoint bindPoint2)
        {
            if (controlView1.Name == controlView2.Name)
            {
                return false;
            }
            if (PointIsInLine(controlView1, controlView2, out var id1, out var id2))
            {
                bindPoint1.PointID = id1;
                bindPoint2.PointID = id2;
                return true;
            }

            if (PointIsCircle(controlView1, controlView2, out id1, out id2))
            {
                bindPoint1.PointID = id1;
                bindPoint2.PointID = id2;
                return true;
            }

            return false;
        }

        /// <summary>
        /// FindKeyValues runs before this point is marked visited, because it returns nothing for
        /// points already visited. That check is also what ends the recursion on cycles.
        /// </summary>
        public void SetSourceNodes(BindPoint bindPoint, List<BindPoint> findbindPoints, Action<BindPoint, BindPoint> BindLink)
        {
            var findkeyValues = FindKeyValues(bindPoint, findbindPoints, BindLink);
            findbindPoints.Add(bindPoint);
            if (findkeyValues != null && findkeyValues.Count > 0)
            {
                findkeyValues.ForEach(x => SetSourceNodes(x, findbindPoints, BindLink));
            }
        }

        /// <summary>
        /// Points already visited yield nothing. If SourceNodes is false, the result is the point's
        /// direct neighbours and the callback is not called. If it is true, the result depends on
        /// the control type: a SwitchBV yields neighbours of every point with its name, a Pipeline
        /// a Valve expand as described below, and any other type yields an empty list. Visited
        /// points are removed from the result at the end.
        /// </summary>
        private List<BindPoint> FindKeyValues(BindPoint bindPoint, List<BindPoint> findbindPoints, Action<BindPoint, BindPoint> BindLink)
        {
            List<BindPoint> bindpoints = new List<BindPoint>();
            if (!findbindPoints.Any(x => x.Name == bindPoint.Name && x.PointID == bindPoint.PointID))
            {
                if (bindPoint.SourceNodes)
                {
                    var control = GetControl(bindPoint.Name);
                    if (control is SwitchBV)
                    {
                        bindpoints = GetBindPoints(bindPoint.Name);
                    }
                    else if (control is Pipeline)
                    {
                        bindpoints = GetBindPoints(bindPoint);
                        bindpoints.ForEach(x => BindLink(bindPoint, x));
                        // Text holds comma-separated point IDs. The neighbours of those points are
                        // added to the walk, but BindLink was only applied to the current point's
                        // own neighbours.
                        foreach (int id in GetID(control.Text))
                        {
                            bindpoints.AddRange(GetBindPoints(new BindPoint { Name = bindPoint.Name, PointID = id }));
                        }
                    }
                    else if (control is Valve)
                    {
                        bindpoints.AddRange(GetBindPoints(bindPoint));
                        bindpoints.ForEach(x => BindLink(bindPoint, x));
                        // Valve points are paired: 0 with 1, 2 with 3. The partner is marked
                        // visited right away and its neighbours are continued from here, without
                        // calling BindLink.
                        if (bindPoint.PointID % 2 == 0)
                        {
                            var bp = new BindPoint { Name = bindPoint.Name, PointID = bindPoint.PointID + 1 };
                            findbindPoints.Add(bp);
                            bindpoints.AddRange(GetBindPoints(bp));
                        }
                        else
                        {
                            var bp = new BindPoint { Name = bindPoint.Name, PointID = bindPoint.PointID - 1 };
                            findbindPoints.Add(bp);
                            bindpoints.AddRange(GetBindPoints(bp));
                        }
                    }
                }
                else
                {
                    bindpoints = GetBindPoints(bindPoint);
                }
            }
            // This drops every visited point, including the valve partner added above.
            findbindPoints.ForEach(x => bindpoints.RemoveAll(y => y.Name == x.Name && y.PointID == x.PointID));
            return bindpoints;
        }

        /// <summary>
        /// Matches work in both directions: an entry keyed by the point contributes its whole list,
        /// and an entry listing the point contributes its key. continue makes each entry count
        /// once, but different entries can still produce duplicates.
        /// </summary>
        private List<BindPoint> GetBindPoints(BindPoint bindPoint)
        {
            List<BindPoint> bindpoints = new List<BindPoint>();
            foreach (var kvp in keyValues)
            {
                if (kvp.Key.Name == bindPoint.Name && kvp.Key.PointID == bindPoint.PointID)
                {
                    bindpoints.AddRange(kvp.Value);
                    continue;
                }
                if (kvp.Value.Any(x => x.Name == bindPoint.Name && x.PointID == bindPoint.PointID))
                {
                    bindpoints.Add(kvp.Key);
                    continue;
                }
            }
            return bindpoints;
        }

        /// <summary>
        /// Same as the overload above, but it matches on name alone, so every point of the control
        /// counts.
        /// </summary>
        private List<BindPoint> GetBindPoints(string name)
        {
            List<BindPoint> bindpoints = new List<BindPoint>();
            foreach (var kvp in keyValues)
            {
                if (kvp.Key.Name == name)
                {
                    bindpoints.AddRange(kvp.Value);
                    continue;
                }
                if (kvp.Value.Any(x => x.Name == name))
                {
                    bindpoints.Add(kvp.Key);
                }
            }
            return bindpoints;
        }

        /// <summary>
        /// Example: "1, x,3" gives [1, 3]. int.Parse accepts surrounding spaces, and any entry it
        /// can't parse is dropped silently.
        /// </summary>
        private List<int> GetID(string text)
        {
            List<int> ids = new List<int>();
            var strs = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in strs)
            {
                try
                {
                    ids.Add(int.Parse(item));
                }
                catch { }
            }
            return ids;
        }
    }
}
