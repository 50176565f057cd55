namespace UniForm.Views
{
    /// <summary>
    /// Base of the program's own windows.
    /// </summary>
    public class FormBase : Form
    {
    }
}
