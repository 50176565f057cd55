/*
 * Shared geometry for the shape strategies: it builds the base view (name, size, form-relative
 * location and a diameter that depends on the control type) and derives numbered points and lines
 * from it. Points 1 to 4 are the box corners, and the right and bottom ones are pulled in by the
 * diameter. Each dock picks two corner ids, giving one line per dock. Valve ports are spread
 * around an ellipse instead.
 */
using System;
using System.Collections.Generic;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy
{
    public class ShapeHelp
    {
        public ControlView GetControlViewInfo(Control control)
        {
            var view = new ControlView
            {
                Name = control.Name,
                Size = control.Size,
                Location = control.PointToScreen(control.FindForm().PointToClient(new Point(0, 0))),
                Diameter = GetDiameter(control)
            };
            return view;
        }

        /// <summary>
        /// Controls of any type not tested here get 0.
        /// </summary>
        private int GetDiameter(Control control)
        {
            int diameter = 0;
            if (control is Pipeline pipeline)
            {
                diameter = pipeline.Diameter;
            }
            else if (control is Column column)
            {
                diameter = column.Diameter + 5;
            }
            else if (control is SwitchBV)
            {
                // Half the diagonal of a square with side Height/2, which is Height/4 times root
                // 2. A height of 40 gives 14.
                float W = MathF.Pow(control.Height * 0.25F, 2);
                float H = MathF.Pow(control.Height * 0.25F, 2);
                diameter = (int)MathF.Sqrt(W + H);
            }
            else if (control is Valve)
            {
                // A width of 50 gives 50/10+5 = 10.
                diameter = control.Width / 10 + 5;
            }
            else if (control is PipeArrow)
            {
                diameter = (int)(control.Width * 0.3);
            }
            return diameter;
        }

        public List<Line> GetShapeLine(Point point, Size size, int diameter, List<Dock> docks)
        {
            List<Line> lines = new List<Line>();
            docks.ForEach(dock =>
            {
                int[] ints = GetID(dock);
                var points = GetLinePoints(point, size, ints, diameter);

                lines.Add(new Line
                {
                    StartPoint = points[ints[0]],
                    EndPoint = points[ints[1]]
                });
            });
            return lines;
        }

        /// <summary>
        /// Left joins corners 1 and 3, Top joins 1 and 2, Right joins 2 and 4, Bottom joins 3 and
        /// 4. Any other value leaves both ids at 0.
        /// </summary>
        private int[] GetID(Dock dock)
        {
            var ints = new int[2];
            switch (dock)
            {
                case Dock.Left:
                    ints[0] = 1;
                    ints[1] = 3;
                    break;
                case Dock.Top:
                    ints[0] = 1;
                    ints[1] = 2;
                    break;
                case Dock.Right:
                    ints[0] = 2;
                    ints[1] = 4;
                    break;
                case Dock.Bottom:
                    ints[0] = 3;
                    ints[1] = 4;
                    break;
            }
            return ints;
        }

        public Dictionary<int, Point> GetValvePoints(Point point, Size size, int portNum)
        {
            Dictionary<int, Point> points = new Dictionary<int, Point>();
            for (int i = 0; i < portNum; i++)
            {
                //按顺序画阀门的端口的位置
                int x = Convert.ToInt32(size.Width * 2 / 5 * Math.Cos(2 * Math.PI * i / portNum)) + (size.Width / 2);
                int y = Convert.ToInt32(size.Height * 2 / 5 * Math.Sin(2 * Math.PI * i / portNum)) + (size.Height / 2);
                points.Add(i, new Point(point.X + x, point.Y + y));
            }
            return points;
        }

        public Dictionary<int, Point> GetLinePoints(Point point, Size size, int[] ints, int diameter)
        {
            Dictionary<int, Point> points = new Dictionary<int, Point>();
            foreach (var item in ints)
            {
                points.Add(item, GetPoint(point, size, item, diameter));
            }
            return points;
        }

        private Point GetPoint(Point point, Size size, int id, int diameter)
        {
            if (id == 1)
            {
                return point;
            }
            else if (id == 2)
            {
                return new Point(point.X + size.Width - diameter, point.Y);
            }
            else if (id == 3)
            {
                return new Point(point.X, point.Y + size.Height - diameter);
            }
            else if (id == 4)
            {
                return new Point(point.X + size.Width - diameter, point.Y + size.Height - diameter);
            }
            // Ids outside 1 to 4 give the point (0,0).
            return default;
        }
    }
}
