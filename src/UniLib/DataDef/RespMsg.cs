namespace UniLib.DataDef
{
    /// <summary>
    /// The answer of a check: whether it passed, and what to tell the user when it did not.
    /// </summary>
    public class RespMsg
    {
        public bool Result { get; set; }
        public string Info { get; set; } = "";
    }
}
