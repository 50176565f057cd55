/*
 * Geometry tests that decide whether two views touch and which point indices to bind. The circle
 * test accepts a point of the second view within a distance equal to the first view's Diameter.
 * The line test accepts a point of the first view lying on a segment of the second. The rectangle
 * test accepts a point of the second view inside the first view's bounds.
 */
using System;
using System.Drawing;
using System.Linq;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.Help
{
    public class PointHelp
    {
        private bool PointIsCircle(PointF p, PointF f, double r)
        {
            // Euclidean distance: (0,0) and (3,4) are 5 apart, so they match when r is 5 or more.
            double d = Math.Pow(Math.Pow((p.X - f.X), 2) + Math.Pow((p.Y - f.Y), 2), 0.5);
            return d <= r;
        }

        public bool PointIsCircle(ControlView controlView1, ControlView controlView2, out int id1, out int id2)
        {
            id1 = id2 = 0;
            foreach (var item1 in controlView1.ShapePoints)
            {
                foreach (var item2 in controlView2.ShapePoints)
                {
                    // Only the first matching pair is used. The loop order, over the first view's
                    // points and then the second's, decides which pair that is.
                    if (PointIsCircle(item2.Value, item1.Value, controlView1.Diameter))
                    {
                        id1 = GetID1(controlView1, item1.Key);
                        id2 = GetID2(controlView2, item2.Key);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Projects pf onto p1→p2. t &lt; 0 or t &gt; r means the foot of the projection falls off
        /// the segment. Example: p1 (0,0), p2 (10,0), pf (4,0) gives t=40, r=100, a foot at (4,0)
        /// and distance 0. For a zero-length segment, t/r is NaN and the result is false.
        /// </summary>
        private bool PointIsInLine(Point pf, Point p1, Point p2, double range)
        {
            double t = (p2.X - p1.X) * (pf.X - p1.X) + (p2.Y - p1.Y) * (pf.Y - p1.Y);
            if (t < 0)
            {
                return false;
            }
            double r = (p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y);
            if (t > r)
            {
                return false;
            }
            double ret = t / r;
            double x = p1.X + (p2.X - p1.X) * ret;
            double y = p1.Y + (p2.Y - p1.Y) * ret;
            return Math.Sqrt((pf.X - x) * (pf.X - x) + (y - pf.Y) * (y - pf.Y)) <= range;
        }

        public bool PointIsInLine(ControlView controlView1, ControlView controlView2, out int id1, out int id2)
        {
            id1 = 0;
            id2 = 0;
            foreach (var item1 in controlView1.ShapePoints)
            {
                // With a range of 0, the point has to lie exactly on the segment, and id2 stays 0.
                if (controlView2.ShapeLine.Any(l => PointIsInLine(item1.Value, l.StartPoint, l.EndPoint, 0)))
                {
                    id1 = GetID1(controlView1, item1.Key);
                    return true;
                }
            }
            return false;
        }

        public bool ContainsRectangle(ControlView controlView1, ControlView controlView2)
        {
            Rectangle rectangle = new Rectangle(controlView1.Location, controlView1.Size);
            if (controlView2.ShapePoints.Any(k => rectangle.Contains(k.Value)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A view with line segments always binds at point 0. Only a view without lines keeps its
        /// shape point key.
        /// </summary>
        private int GetID1(ControlView controlView, int id)
        {
            if (controlView.ShapeLine == null || controlView.ShapeLine.Count == 0)
            {
                return id;
            }
            return 0;
        }

        /// <summary>
        /// Count rises only when link logging is on. Two shape points always give 0, and three or
        /// more keep the key unless lines exist and Count is above 2.
        /// </summary>
        private int GetID2(ControlView controlView, int id)
        {
            if (controlView.ShapeLine != null && controlView.Count > 2)
            {
                return 0;
            }
            if (controlView.ShapePoints.Count == 2)
            {
                return 0;
            }
            if (controlView.ShapePoints.Count >= 3)
            {
                return id;
            }
            return 0;
        }
    }
}
