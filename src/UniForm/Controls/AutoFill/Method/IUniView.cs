namespace UniForm.Controls.AutoFill.Method
{
    /// <summary>
    /// Links the diagram controls of one type found under a control.
    /// </summary>
    public interface IUniView
    {
        void SetLink(Control control, Type type);
    }
}
