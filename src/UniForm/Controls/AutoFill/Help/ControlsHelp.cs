/*
 * Collects visible controls of one exact type by walking the control tree, and turns each into a
 * ControlView using the strategy that ShapeStrategyFactory picks. Both caches are static, so every
 * instance shares them: found controls are keyed by type full name and built views by control
 * name. Once a type is cached, later calls return that same list whatever root is passed, so
 * ClearCache must run before a changed layout is read again. The GetControl lookups only see
 * controls already gathered by GetControls.
 */
using System.Collections.Concurrent;
using UniForm.Controls.AutoFill.PipelineStrategy;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.Help;

public class ControlsHelp : PointHelp
{
    private static object objlock = new object();
    private static List<ControlView> controlViewsCache = new List<ControlView>();
    private static ConcurrentDictionary<string, List<Control>> controlsCache = new ConcurrentDictionary<string, List<Control>>();

    /// <summary>
    /// 清理缓存
    /// </summary>
    public static void ClearCache()
    {
        controlViewsCache.Clear();
        controlsCache.Clear();
    }

    /// <summary>
    /// 根据指定类型获取控件
    /// </summary>
    public List<Control> GetControls(Control control, Type type)
    {
        // The key is only the type's full name, so on a hit the root control passed in is ignored.
        if (controlsCache.ContainsKey(type.FullName))
        {
            return controlsCache[type.FullName];
        }

        List<Control> controls = new List<Control>();
        GetControls(control, type, controls);
        controlsCache.TryAdd(type.FullName, controls);
        return controls;
    }

    /// <summary>
    /// A hidden control ends the walk for its whole subtree, and a matching control is added
    /// without its children being searched.
    /// </summary>
    private void GetControls(Control control, Type type, List<Control> controls)
    {
        if (!control.Visible)
        {
            return;
        }
        if (control.GetType() == type)
        {
            controls.Add(control);
        }
        else
        {
            foreach (Control item in control.Controls)
            {
                GetControls(item, type, controls);
            }
        }
    }

    /// <summary>
    /// 获取控件Point数组
    /// </summary>
    public List<ControlView> GetControlViews(List<Control> controls)
    {
        var controlViews = new List<ControlView>();
        controls.ForEach(c =>
        {
            //当缓存里有的时候，则不重新计算值
            var controlView = controlViewsCache.FirstOrDefault(v => v.Name == c.Name);

            if (controlView == null)
            {
                var shape = ShapeStrategyFactory.GetStrategy(c);
                if (shape != null)
                {
                    controlView = shape.GetControlView(c);
                }

                if (controlView != null)
                {
                    lock (objlock)
                    {
                        controlViewsCache.Add(controlView);
                    }
                }
            }

            // The result keeps one entry per input control, and that entry is null when no
            // strategy exists or it returns no view.
            controlViews.Add(controlView);
        });
        return controlViews;
    }

    public ControlView GetControlView(string name)
    {
        var controlView = controlViewsCache.FirstOrDefault(v => v.Name == name);
        return controlView;
    }

    /// <summary>
    /// 根据name从控件缓存的列表取控件
    /// </summary>
    public Control GetControl(string name)
    {
        // Searches the cached type lists in the dictionary's enumeration order and returns the
        // first control with the name.
        foreach (var item in controlsCache)
        {
            var control = item.Value.FirstOrDefault(c => c.Name == name);
            if (control != null)
            {
                return control;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据type 和name从控件缓存的列表取控件
    /// </summary>
    public Control GetControl(Type type, string name)
    {
        if (controlsCache.ContainsKey(type.FullName))
        {
            return controlsCache[type.FullName].FirstOrDefault(c => c.Name == name);
        }
        return null;
    }
}
