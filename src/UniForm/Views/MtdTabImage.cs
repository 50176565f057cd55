/*
 * Pairs an image with a string key, which starts empty rather than null.
 */
using System.Drawing;

namespace UniForm.Views
{
    public class MtdTabImage
    {
        //图形
        public System.Drawing.Image Image;
        public string Key = "";
    }
}
