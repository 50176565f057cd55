/*
 * xUnit tests of AutoFill on live WinForms forms. Each test places parts at chosen coordinates so
 * that their ends overlap, links them, then sets a Gas colour at one point and checks which points
 * take it. NewForm and Link prepare the form and run the linking for the listed keys. The last
 * tests call the shape strategies and the PointHelp geometry directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UniForm.Controls;
using UniForm.Controls.AutoFill.AbstractFactory;
using UniForm.Controls.AutoFill.Help;
using UniForm.Controls.AutoFill.Method;
using UniForm.Controls.AutoFill.PipelineStrategy;
using UniForm.Controls.AutoFill.Shared;
using Xunit;

namespace UniForm.Tests
{
    public class AutoFillTests
    {
        /// <summary>
        /// Show and DoEvents create the handles and run pending messages before any linking; every
        /// test's coordinates fit in the borderless 500 by 300 client area.
        /// </summary>
        private static Form NewForm(params Control[] controls)
        {
            ControlsHelp.ClearCache();
            var form = new Form { FormBorderStyle = FormBorderStyle.None, ClientSize = new Size(500, 300) };
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Every key must be one the factory knows, since GetsObject gives null for any other and
        /// SetLink would then be called on null.
        /// </summary>
        private static void Link(Control root, params (string Key, Type Type)[] kinds)
        {
            var factory = (UniViewFactory)FactoryProducer.GetFactory("IUniView");
            foreach (var kind in kinds)
            {
                factory.GetsObject(kind.Key).SetLink(root, kind.Type);
            }
        }

        private static readonly (string, Type)[] AllKinds =
        {
            ("Pipeline", typeof(Pipeline)), ("Valve", typeof(Valve)), ("Column", typeof(Column)),
            ("SwitchBV", typeof(SwitchBV)), ("Pump", typeof(Pump)), ("TabControl", typeof(TabControl)),
            ("PipeArrow", typeof(PipeArrow)),
        };

        private static Pipeline Pipe(string name, Pipeline.PipeType type, int x, int y, int w, int h, string text = "")
        {
            return new Pipeline { Name = name, Pipetype = type, Location = new Point(x, y), Size = new Size(w, h), Text = text };
        }

        /// <summary>
        /// arrow → a → tee (outlets 1, 2) → b → valve port 2, partner 3 → c → switch → g → valve2;
        /// tee → e → column → f → pump.
        /// </summary>
        private class Diagram
        {
            /// <summary>
            /// The arrow's Text names this label, and changing the label's Text later in the test
            /// changes what the arrow feeds.
            /// </summary>
            public Label Flow = new Label { Name = "d1Flow", Location = new Point(400, 10), Text = "1" };
            public PipeArrow Arrow = new PipeArrow { Name = "d1Arrow", Location = new Point(10, 97), Size = new Size(30, 6), ForeColor = Color.Blue, Text = "d1Flow" };
            /// <summary>
            /// Neighbours overlap by 6 pixels: A ends at 140 inside the tee from 134, the tee ends
            /// where B starts at 174, and B ends at 234 inside V from 228.
            /// </summary>
            public Pipeline A = Pipe("d1A", Pipeline.PipeType.TYPE_0, 40, 100, 100, 6);
            public Pipeline Tee = Pipe("d1Tee", Pipeline.PipeType.TYPE_9, 134, 97, 40, 30, "1,2");
            public Pipeline B = Pipe("d1B", Pipeline.PipeType.TYPE_0, 174, 100, 60, 6);
            public Valve V = new Valve { Name = "d1V", Location = new Point(228, 80), Size = new Size(40, 40) };
            /// <summary>
            /// C spans y 40 to 84, reaching up into S (y 10 to 50) and down into V (from y 80); G
            /// spans x 150 to 208, from V2's right edge to S's left edge.
            /// </summary>
            public Pipeline C = Pipe("d1C", Pipeline.PipeType.TYPE_1, 248, 40, 6, 44);
            public SwitchBV S = new SwitchBV { Name = "d1S", Location = new Point(208, 10), Size = new Size(40, 40) };
            public Pipeline G = Pipe("d1G", Pipeline.PipeType.TYPE_0, 150, 40, 58, 6);
            public Valve V2 = new Valve { Name = "d1V2", Location = new Point(110, 20), Size = new Size(40, 40) };
            /// <summary>
            /// E starts at the tee's bottom edge, 97 + 30 = 127, and runs down through K; F starts
            /// at K's right edge, 214, and ends inside P.
            /// </summary>
            public Pipeline E = Pipe("d1E", Pipeline.PipeType.TYPE_1, 154, 127, 6, 40);
            public Column K = new Column { Name = "d1K", Location = new Point(154, 156), Size = new Size(60, 10) };
            public Pipeline F = Pipe("d1F", Pipeline.PipeType.TYPE_0, 214, 161, 60, 6);
            public Pump P = new Pump { Name = "d1P", Location = new Point(262, 150), Size = new Size(30, 30) };

            public Control[] All => new Control[] { Flow, Arrow, A, Tee, B, V, C, S, G, V2, E, K, F, P };
        }

        [Fact]
        public void LinkedDiagram_CarriesTheArrowGas_AndTraceMarksInletsAndSources()
        {
            var d = new Diagram();
            using (var form = NewForm(d.All))
            {
                Link(form, AllKinds);

                // The arrow's Blue reaches B and every part along the tee's lower branch, while C,
                // beyond valve V, stays White.
                foreach (var part in new GasControl[] { d.A, d.Tee, d.B, d.E, d.K, d.F, d.P })
                {
                    Assert.Equal(Color.Blue, part.Points[0].Gas);
                }
                Assert.Equal(Color.White, d.C.Points[0].Gas);
                Assert.Equal(PIPE_DIR.DIR_IN, d.Tee.Points[0].Dir);
                Assert.Equal(PIPE_DIR.DIR_NONE, d.Tee.Points[1].Dir);
                // Each valve has exactly one source node, the first point of the pipe that feeds
                // it: B for V and G for V2.
                Assert.Same(d.B.Points[0], Assert.Single(d.V.SourceNodes));
                Assert.Same(d.G.Points[0], Assert.Single(d.V2.SourceNodes));

                // Only the label's text changes here: at 0.5 F is White, at 0.8 A is White, and at
                // 0.9 F is Blue again.
                d.Flow.Text = "0.5";
                Assert.Equal(Color.White, d.F.Points[0].Gas);
                d.Flow.Text = "0.8";
                Assert.Equal(Color.White, d.A.Points[0].Gas);
                d.Flow.Text = "0.9";
                Assert.Equal(Color.Blue, d.F.Points[0].Gas);
            }
        }

        [Fact]
        public void Trace_PassesASwitchStoredAsTheValueOfItsPairs()
        {
            // The switch covers x 104 to 144 and y 10 to 50, so the inlet, ending at 110, and the
            // outlet, starting at 144, both meet it at y 40.
            var inlet = Pipe("w1In", Pipeline.PipeType.TYPE_0, 10, 40, 100, 6);
            var outlet = Pipe("w1Out", Pipeline.PipeType.TYPE_0, 144, 40, 100, 6);
            using (var form = NewForm(inlet, new SwitchBV { Name = "w1S", Location = new Point(104, 10), Size = new Size(40, 40) }, outlet))
            {
                // Built directly rather than through Link: bind points are set between each pipe
                // and the switch with no-op callbacks, and the trace starts from a BindPoint named
                // only w1In.
                var help = new UniViewPipeline { bindcontrolViews = new List<ControlView>() };
                var switches = help.GetControlViews(help.GetControls(form, typeof(SwitchBV)));
                help.GetControlViews(help.GetControls(form, typeof(Pipeline))).ForEach(p => help.SetBindPoints(switches, p, (a, b) => { }));
                var visited = new List<BindPoint>();

                help.SetSourceNodes(new BindPoint { Name = "w1In" }, visited, (a, b) => { });

                // visited gathers every point the trace reached, so finding w1Out shows that the
                // trace crossed the switch.
                Assert.Contains(visited, p => p.Name == "w1Out");
            }
        }

        [Fact]
        public void TabControl_LinksThePageShownWhenThePageChanges()
        {
            var tabs = new TabControl { Name = "t1Tabs", Location = new Point(0, 0), Size = new Size(400, 250) };
            tabs.TabPages.Add(new TabPage("one") { Name = "t1One" });
            var two = new TabPage("two") { Name = "t1Two" };
            // Both pipes are on the second page and overlap from x 104 to 110, while the first
            // page is the one shown at linking.
            var first = Pipe("t1A", Pipeline.PipeType.TYPE_0, 10, 50, 100, 6);
            var second = Pipe("t1B", Pipeline.PipeType.TYPE_0, 104, 50, 100, 6);
            two.Controls.AddRange(new Control[] { first, second });
            tabs.TabPages.Add(two);
            using (var form = NewForm(tabs))
            {
                Link(form, AllKinds);
                // While the second page is hidden, gas set on the first pipe does not reach the
                // second.
                first.Points[0].Gas = Color.Green;
                Assert.Equal(Color.White, second.Points[0].Gas);

                // Once the second page is selected and the form has processed the change, gas
                // passes between the pipes on it.
                tabs.SelectedIndex = 1;
                Application.DoEvents();
                first.Points[0].Gas = Color.Red;

                Assert.Equal(Color.Red, second.Points[0].Gas);
            }
        }

        [Fact]
        public void Factory_GivesNullForUnknownKeys()
        {
            // Keys must match exactly, including case: "pipeline" gives null, while "Pipeline"
            // works in the other tests.
            Assert.Null(FactoryProducer.GetFactory("IOther"));
            var factory = (UniViewFactory)FactoryProducer.GetFactory("IUniView");
            Assert.Null(factory.GetsObject("pipeline"));
            Assert.IsAssignableFrom<IUniView>(factory.GetsObject("Pump"));
        }

        [Fact]
        public void PipeWithAnInlet_TakesGasOnlyThroughIt()
        {
            var left = Pipe("p1L", Pipeline.PipeType.TYPE_0, 10, 100, 60, 6);
            // Left ends at 70 inside the tee (x 64 to 94), right starts at 94, and the tee reaches
            // down to y 106, over both pipes at y 100.
            var tee = Pipe("p1T", Pipeline.PipeType.TYPE_7, 64, 70, 30, 36);
            var right = Pipe("p1R", Pipeline.PipeType.TYPE_0, 94, 100, 60, 6);
            using (var form = NewForm(left, tee, right))
            {
                Link(form, ("Pipeline", typeof(Pipeline)));
                left.Points[0].Gas = Color.Blue;
                Assert.Equal(Color.Blue, right.Points[0].Gas);

                // Once Points[1] is marked as an inlet, gas set on the right no longer reaches the
                // tee's first point, but gas from the left still passes through to the right.
                tee.Points[1].Dir = PIPE_DIR.DIR_IN;
                right.Points[0].Gas = Color.Red;
                Assert.Equal(Color.Blue, tee.Points[0].Gas);
                left.Points[0].Gas = Color.Green;
                Assert.Equal(Color.Green, right.Points[0].Gas);
            }
        }

        [Fact]
        public void Shapes_GiveThePointsOfEachPipeType()
        {
            using (var form = NewForm(
                Pipe("s1H", Pipeline.PipeType.TYPE_0, 10, 10, 100, 6),
                Pipe("s1V", Pipeline.PipeType.TYPE_1, 10, 30, 6, 100),
                Pipe("s1X", Pipeline.PipeType.TYPE_10, 200, 10, 40, 40)))
            {
                // A horizontal pipe ends at x + width − height, 10 + 100 − 6 = 104, with one line
                // between its two points; the vertical pipe likewise ends at 30 + 100 − 6 = 124.
                var h = ShapeStrategyFactory.GetStrategy(form.Controls["s1H"]).GetControlView(form.Controls["s1H"]);
                Assert.Equal(new[] { new Point(10, 10), new Point(104, 10) }, h.ShapePoints.Values);
                Assert.Equal(new Point(104, 10), Assert.Single(h.ShapeLine).EndPoint);

                var v = ShapeStrategyFactory.GetStrategy(form.Controls["s1V"]).GetControlView(form.Controls["s1V"]);
                Assert.Equal(new[] { new Point(10, 30), new Point(10, 124) }, v.ShapePoints.Values);

                // TYPE_10 gives the midpoint of each edge of its 40 by 40 box and sets
                // SourceNodes; a Label gets no strategy at all.
                var x = ShapeStrategyFactory.GetStrategy(form.Controls["s1X"]).GetControlView(form.Controls["s1X"]);
                Assert.Equal(new[] { new Point(220, 10), new Point(200, 30), new Point(240, 30), new Point(220, 50) }, x.ShapePoints.Values);
                Assert.True(x.SourceNodes);
                Assert.Null(ShapeStrategyFactory.GetStrategy(new Label()));
            }
        }

        [Fact]
        public void PointHelp_TouchesOnALine_InACircle_AndInsideARectangle()
        {
            var help = new PointHelp();
            UniForm.Controls.AutoFill.Shared.ControlView View(int x, int y, int diameter, params Point[] points) => new UniForm.Controls.AutoFill.Shared.ControlView
            {
                Location = new Point(x, y), Size = new Size(20, 20), Diameter = diameter,
                ShapePoints = new System.Collections.Generic.Dictionary<int, Point> { { 0, points[0] }, { 1, points[1] } },
                ShapeLine = new System.Collections.Generic.List<UniForm.Controls.AutoFill.Shared.Line>
                {
                    new UniForm.Controls.AutoFill.Shared.Line { StartPoint = points[0], EndPoint = points[1] },
                },
            };
            var line = View(0, 0, 6, new Point(0, 0), new Point(100, 0));

            // Against the line from (0,0) to (100,0): a point on it touches, while a point one
            // pixel below, or one pixel past the end at 101, does not.
            Assert.True(help.PointIsInLine(View(50, 0, 6, new Point(50, 0), new Point(50, 40)), line, out _, out _));
            Assert.False(help.PointIsInLine(View(50, 1, 6, new Point(50, 1), new Point(50, 40)), line, out _, out _));
            Assert.False(help.PointIsInLine(View(101, 0, 6, new Point(101, 0), new Point(140, 0)), line, out _, out _));

            // The first point is far away, and the second, (103,4), lies √(3² + 4²) = 5 from the
            // end (100,0), so diameter 5 touches and 4 does not.
            Assert.True(help.PointIsCircle(View(0, 0, 5, new Point(200, 200), new Point(103, 4)), line, out _, out _));
            Assert.False(help.PointIsCircle(View(0, 0, 4, new Point(200, 200), new Point(103, 4)), line, out _, out _));

            // A 20 by 20 box at x 90 to 110 covers the line's last ten pixels, while one starting
            // at 101 lies past its end at 100.
            Assert.True(help.ContainsRectangle(View(90, -5, 0, new Point(0, 0), new Point(0, 0)), line));
            Assert.False(help.ContainsRectangle(View(101, -5, 0, new Point(0, 0), new Point(0, 0)), line));
        }
    }
}
