using UniLib.Common;

namespace UniForm.Views
{
    public static class UniFormFuncs
    {
        /// <summary>
        /// The view-settings file of a class in the current language:
        /// Locale/&lt;language&gt;/&lt;className&gt;.xml under the program's folder.
        /// </summary>
        public static string GetLocalePath(string className)
        {
            return mConfig.GetRootPath() + "/Locale/" + UniLibLocalizer.CurrentLanguage + "/" + className + ".xml";
        }
    }
}
