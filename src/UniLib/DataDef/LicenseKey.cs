using System;

namespace UniLib.DataDef
{
    /// <summary>
    /// Content of a trial licence file (&lt;serial&gt;.ini, XML): the instrument's serial number, the
    /// hardware id of the PC it was issued for, and the last day it is valid.
    /// </summary>
    public class LicenseKey
    {
        public string SN { get; set; }
        public string HWID { get; set; }
        public DateTime ExpiryDate { get; set; }
    }
}
