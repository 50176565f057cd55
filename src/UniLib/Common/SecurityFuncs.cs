using System;
using UniLib.DataDef;

namespace UniLib.Common
{
    public static class SecurityFuncs
    {
        /// <summary>
        /// A trial licence passes only when it is there, was issued for this PC's hardware id and this
        /// instrument's serial, and has not expired.
        /// </summary>
        public static RespMsg CheckLicenseKey(LicenseKey key, string sn, string hwid)
        {
            var back = new RespMsg();
            if (key == null)
            {
                back.Info = "The license file is invalid!";
            }
            else if (string.IsNullOrEmpty(hwid) || key.HWID != hwid)
            {
                back.Info = "The license does not belong to this computer!";
            }
            else if (key.SN != sn)
            {
                back.Info = "The license does not belong to this instrument!";
            }
            else if (key.ExpiryDate < DateTime.Now)
            {
                back.Info = "The trial period has expired, please purchase the genuine copy!";
            }
            else
            {
                back.Result = true;
            }
            return back;
        }
    }
}
