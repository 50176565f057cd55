/*
 * Picks the IShape strategy for a control from the simple name of its runtime type, and for a
 * Pipeline also from its PipeType. Every call creates a new strategy instance. Names or pipe types
 * that have no mapping return null, which ControlsHelp then stores as a null view.
 */
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy
{
    public class ShapeStrategyFactory
    {
        /// <summary>
        /// Elbow types reuse the two rectangle strategies with different corner pairs and docks.
        /// TYPE_2 uses corners 1 and 4 with lines on Top and Right, and TYPE_5 uses the same
        /// corners with Left and Bottom. TYPE_3 uses corners 2 and 3 with Bottom and Right, and
        /// TYPE_4 uses them with Top and Left.
        /// </summary>
        private static IShape GetStrategy(Pipeline.PipeType pipeType)
        {
            IShape shape = null;

            switch (pipeType)
            {
                case Pipeline.PipeType.TYPE_0:
                    shape = new Rectangle1_2();
                    break;
                case Pipeline.PipeType.TYPE_1:
                    shape = new Rectangle1_3();
                    break;
                case Pipeline.PipeType.TYPE_2:
                    shape = new Rectangle1_4(new List<Dock>
                        {
                            Dock.Top,
                            Dock.Right
                        });
                    break;
                case Pipeline.PipeType.TYPE_3:
                    shape = new Rectangle2_3(new List<Dock>
                        {
                            Dock.Bottom,
                            Dock.Right
                        });
                    break;
                case Pipeline.PipeType.TYPE_4:
                    shape = new Rectangle2_3(new List<Dock>
                        {
                            Dock.Top,
                            Dock.Left
                        });
                    break;
                case Pipeline.PipeType.TYPE_5:
                    shape = new Rectangle1_4(new List<Dock>
                        {
                            Dock.Left,
                            Dock.Bottom
                        });
                    break;
                case Pipeline.PipeType.TYPE_6:
                    shape = new THREE2LEFTShape();
                    break;
                case Pipeline.PipeType.TYPE_7:
                    shape = new THREE2UPShape();
                    break;
                case Pipeline.PipeType.TYPE_8:
                    shape = new THREE2RIGHTShape();
                    break;
                case Pipeline.PipeType.TYPE_9:
                    shape = new THREE2DOWNShape();
                    break;
                case Pipeline.PipeType.TYPE_10:
                    shape = new FOURWAYShape();
                    break;
                default:
                    break;
            }
            return shape;
        }

        public static IShape GetStrategy(Control control)
        {
            IShape shape = null;
            // Only the simple type name is compared, with no namespace and no inheritance. A
            // subclass with another name gets no strategy, even though ShapeHelp's "is" checks
            // would match it.
            if (control.GetType().Name.Equals("Valve"))
            {
                shape = new ValveShape();
            }
            else if (control.GetType().Name.Equals("Pipeline"))
            {
                shape = GetStrategy((control as Pipeline).Pipetype);
            }
            else if (control.GetType().Name.Equals("Column"))
            {
                shape = new ColumnShape();
            }
            else if (control.GetType().Name.Equals("SwitchBV"))
            {
                shape = new SwitchBVShape();
            }
            else if (control.GetType().Name.Equals("PipeArrow"))
            {
                shape = new PipeArrowShape();
            }
            return shape;
        }
    }
}
