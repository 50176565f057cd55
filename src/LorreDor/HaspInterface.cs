/*
 * Gates the application on a HASP protection key and, if the caller allows it, on a file-based
 * trial license instead. RunHasp logs in to the requested feature through HaspGetInfo, which keeps
 * the key session in _hasp and reads 16 bytes from the key's read-write memory. When that memory
 * holds all zeros, HaspGetInfo writes the current machine fingerprint into it. A successful
 * RunHasp starts a low-priority background thread that repeats the check every minute and asks the
 * application to exit once the check fails. When the key check fails and a trial is allowed,
 * HaspIsTrial checks a license file named after the local service serial number against the
 * hardware ID from GetHWID.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Aladdin.HASP;
using Sentinel.Ldk.LicGen;
using UniLib.Logger;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using UniLib.DataDef;
using UniLib.Common;
using UniLib.Modules;

namespace LorreDor
{
    /// <summary>
    /// One shared instance comes from GetInstance. The key session in _hasp and the trial flag are
    /// instance state that both the caller's thread and the monitor thread use through HaspGetInfo.
    /// </summary>
    public class HaspInterface
    {
        /// <summary>
        /// Set by RunHasp. When true, a failed login does not show the "No license available!" box,
        /// because the trial path shows its own message.
        /// </summary>
        private bool _allowTrial = false;
        //试用版
        private TimeSpan _maxTime = new TimeSpan(30, 0, 0, 0);
        public int TrailDays = -1;
        /// <summary>
        /// Open key session shared by every HaspGetInfo call. It is reset to null after any
        /// failure, so the next call logs in again.
        /// </summary>
        Aladdin.HASP.Hasp _hasp = null;
        /// <summary>
        /// Named system mutex created by HaspIsTrial, which disposes it only when that call created
        /// the name.
        /// </summary>
        private Mutex _mutex;

        #region  基本 
        /// <summary>
        /// Last hardware ID built by GetHWID or HaspGetInfo: the CPU, mainboard and mainboard UID
        /// values, each formatted with at least four digits and then concatenated.
        /// </summary>
        private string strHWID = "";
        private static HaspInterface privateSecurity = null;
        public HaspInterface()
         {
         }
        /// <summary>
        /// On the first call this also points the logger at logHasp.txt in the Log folder of the
        /// current working directory and sets the INFO level. Later calls return the same object.
        /// </summary>
        public static HaspInterface GetInstance()
        {
            if (privateSecurity == null)
            {
                Log.SetValue("logHasp.txt", Environment.CurrentDirectory+@"\Log\");
                Log.SetLevel(UniLib.Logger.LEVELS.INFO);
                privateSecurity = new HaspInterface();          
            }
            return privateSecurity;
        }
        /// <summary>
        /// Logs in to feature 0 with a new Hasp object that is independent of _hasp. If the login
        /// fails it logs out and returns null; otherwise it returns the logged-in session, which
        /// the caller then owns.
        /// </summary>
        public static Hasp GetDefaultHasp()
        {
            var feature = HaspFeature.FromFeature(0);
            var hasp = new Hasp(feature);
            var status = hasp.Login(VendorCode);
            if (status != HaspStatus.StatusOk)
            {
                hasp.Logout();
                return null;
            }
            return hasp;
        }
        /// <summary>
        /// Body of the monitor thread started by RunHasp; obj must be the boxed feature ID. Every
        /// 60 seconds it calls HaspGetInfo with no device check and no message boxes, and it
        /// requests Application.Exit when a check fails. The loop keeps running until an exception
        /// occurs; the exception is shown in a message box before the final exit request.
        /// </summary>
        private void Thread_KeyMonitor(object obj)
        {
            try
            {
                int FeatureID = (int)obj;
                while (true)
                {
                    if (!HaspGetInfo(FeatureID, false,false))
                    {
                        Application.Exit();
                    }

                    Thread.Sleep(60000);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.InnerException + ex.StackTrace);
            }

            Application.Exit();
        }

        /// <summary>
        /// Returns true when the key check passes, and only then starts the monitor thread. When
        /// the check fails, the short-circuit means HaspIsTrial runs only if allowTrial is true,
        /// and its Result becomes the return value. No monitor thread runs in trial mode.
        /// </summary>
        public bool RunHasp(int featureID,bool checkDevice=true, bool allowTrial = false)
        {
            _allowTrial = allowTrial;
            if (!HaspGetInfo(featureID,checkDevice))
            {
                return allowTrial && HaspIsTrial().Result;
            }
            // A background thread does not keep the process alive after the foreground threads
            // end. The lowest priority keeps the minute-long polling out of the way of the UI.
            Thread ThreadKeyMonitor = new Thread(new ParameterizedThreadStart(Thread_KeyMonitor))
            {
                Name = "HaspKey",
                IsBackground = true,
                Priority = ThreadPriority.Lowest
            };
            ThreadKeyMonitor.Start(featureID);
            
            return true;
        }
        /// <summary>
        /// The license file is &lt;ApplicationData&gt;\&lt;SN&gt;.ini, where SN is the P5100
        /// service serial read from config\P5100DB.db under the configured root path. The file is
        /// deserialized into a LicenseKey and checked against this machine's hardware ID. A missing
        /// file, a failed check or any exception shows a message box and returns back with the text
        /// in Info.
        /// </summary>
        public RespMsg HaspIsTrial()
        {
            RespMsg back=new RespMsg();
            bool createdNew = false;
            try
            {
                // Tries up to 30 times, 100 ms apart (about 3 seconds in all), to be the creator
                // of the named mutex. The code after the loop runs whether or not this call became
                // the creator.
                for(int i=0;i<30;i++)
                {
                    _mutex = new Mutex(false, "HaspTrailMutex", out createdNew);
                    if(createdNew) break;
                    Log.Error("HaspTrailMutex has already been running.");
                    Thread.Sleep(100);
                }
                // The static database path must be set before Sqliter reads the service record, so
                // these two lines must stay in this order.
                SqliteBase.DbPath = mConfig.GetRootPath() + "\\config\\P5100DB.db";
                string LocalSN = Sqliter.GetInstance().GetServiceData("P5100").SN;
                string filepath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                  @"\" + LocalSN + ".ini";
                if (File.Exists(filepath))
                {
                    var loadkey = mConfig.XmlRead<LicenseKey>(filepath);
                    back = SecurityFuncs.CheckLicenseKey(loadkey, LocalSN, GetHWID());
                    if (!back.Result)
                    {
                        MessageBox.Show(back.Info);
                        return back;
                    }
                    else
                    {
                        back.Result=true;
                        return back;
                    }
                }
                else
                {
                    back.Info = "No license available, please contact the service engineer!";
                    MessageBox.Show(back.Info);
                    return back;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
                back.Info = "The trial period has expired, please purchase the genuine copy!";
                MessageBox.Show(back.Info);
                return back;
            }
            finally
            {
                // Only the creator disposes the mutex, so this call releases the handle only when
                // it created the name.
                if(createdNew) _mutex.Dispose();
            }
           
        }
        /// <summary>
        /// Builds the hardware ID from the host fingerprint of the local license manager. The
        /// fingerprint is decoded through GetFingerPrintInfo, then the cpu, mainboard and
        /// mainboard_uid criteria of the first key are read, each counting as 0 when absent. For
        /// example, cpu 12, mainboard 345 and mainboard_uid 6 give "001203450006". If the
        /// fingerprint cannot be loaded, it shows a message box and returns an empty string.
        /// </summary>
        public string GetHWID()
        {
            string info = null;
            GetFingerPrintFromHW(ref info);
            sentinel_ldk_info list = null;
            GetFingerPrintInfo(ref list, info);
            if (list == null || list.Items == null || list.Items.Count == 0)
            {
                MessageBox.Show("Failed to load hardware information.");
                Log.Error("Failed to load hardware information.");
                return "";
            }
            List<criteria> features = (list.Items[0] as sentinel_ldk_key).configuration_info.system_fingerprint.fingerprint_info;
            criteria fea = features.Find(a => a.name == "cpu");
            // Convert.ToUInt32 throws on a value that is not numeric or is out of range. Nothing
            // here catches it, so the exception reaches the caller.
            UInt32 cpu = fea != null ? Convert.ToUInt32(fea.value) : 0;
            fea = features.Find(a => a.name == "mainboard");
            UInt32 mainboard = fea != null ? Convert.ToUInt32(fea.value) : 0;
            fea = features.Find(a => a.name == "mainboard_uid");
            UInt32 mainboard_uid = fea != null ? Convert.ToUInt32(fea.value) : 0;
            fea = features.Find(a => a.name == "hdd");
            if (fea != null) Convert.ToUInt32(fea.value);
            strHWID = cpu.ToString("0000") + mainboard.ToString("0000") + mainboard_uid.ToString("0000");
            return strHWID;
        }
        private const string VendorCode = "YOUR_VENDOR_CODE";
        #endregion
        #region hasp加密相关
        /// <summary>
        /// Logs in once and reuses the session. Each call then reads the first 16 bytes of
        /// read-write memory as four UInt32 values: cpu, mainboard, mainboard_uid and hdd. With
        /// checkDevice false, a successful read is enough. Otherwise it rebuilds the machine
        /// fingerprint, and when all four stored values are zero it writes the current values into
        /// the key. Every failure logs out, clears _hasp and returns false. showMsg controls only
        /// the message boxes, not the logging.
        /// </summary>
        private bool HaspGetInfo(int featureID, bool checkDevice= true,bool showMsg = true)
        {
            var feature = HaspFeature.FromFeature(featureID);
            HaspStatus status=HaspStatus.StatusOk;
            if (_hasp == null)
            {
                _hasp = new Hasp(feature);
                status = _hasp.Login(VendorCode);
                if (status != HaspStatus.StatusOk)
                {
                    // When a trial is allowed, this box is suppressed because HaspIsTrial reports
                    // its own result.
                    if (showMsg&&!_allowTrial)
                    {
                        MessageBox.Show(string.Format("No license available!"));
                    }
                    Log.Error(string.Format("Invalid license:{0}", status));
                    _hasp.Logout();
                    _hasp = null;
                    return false;
                }
            }
            
            HaspFile haspFile = _hasp.GetFile(HaspFileId.ReadWrite);
            int readSize = 4 * 4;
            byte[] readBuffer = new byte[readSize];
            status = haspFile.Read(readBuffer, 0, readBuffer.Length);
            if (status != HaspStatus.StatusOk)
            {
                if (showMsg)
                {
                    MessageBox.Show("Failed to load the information of license!");
                }
                Log.Error("Failed to load the information of license!");
                _hasp.Logout();
                _hasp = null;
                return false;
            }
            // The monitor thread's calls end here: the check only proves that the key is present
            // and its memory is readable.
            if (!checkDevice) return true;
            UInt32 cpu1 = BitConverter.ToUInt32(readBuffer, 0);
            UInt32 mainboard1 = BitConverter.ToUInt32(readBuffer, 4);
            UInt32 mainboard_uid1 = BitConverter.ToUInt32(readBuffer, 8);
            UInt32 hdd1 = BitConverter.ToUInt32(readBuffer, 12);
            string info = null;
            GetFingerPrintFromHW(ref info, showMsg);
            sentinel_ldk_info list = null;
            GetFingerPrintInfo(ref list, info, showMsg);
            if (list == null || list.Items == null || list.Items.Count == 0)
            {
                if (showMsg)
                {
                    MessageBox.Show("Failed to load hardware information.");
                }
                Log.Error("Failed to load hardware information.");
                _hasp.Logout();
                _hasp = null;
                return false;
            }
            List<criteria> features = (list.Items[0] as sentinel_ldk_key).configuration_info.system_fingerprint.fingerprint_info;
            criteria fea = null;
            UInt32 cpu2 = 0;
            UInt32 mainboard2 = 0;
            UInt32 mainboard_uid2 = 0;
            UInt32 hdd2 = 0;
            fea = features.Find(a => { return a.name == "cpu"; });
            if (fea != null) cpu2 = Convert.ToUInt32(fea.value);
            fea = features.Find(a => { return a.name == "mainboard"; });
            if (fea != null) mainboard2 = Convert.ToUInt32(fea.value);
            fea = features.Find(a => { return a.name == "mainboard_uid"; });
            if (fea != null) mainboard_uid2 = Convert.ToUInt32(fea.value);
            fea = features.Find(a => { return a.name == "hdd"; });
            if (fea != null) hdd2 = Convert.ToUInt32(fea.value);
            // Updates strHWID as a side effect, in the same format GetHWID uses.
            strHWID = cpu2.ToString("0000") + mainboard2.ToString("0000") + mainboard_uid2.ToString("0000");
            // An all-zero block means no machine values have been stored yet. The current values
            // are written, so this branch runs only until the first successful write.
            if (cpu1 == 0 && mainboard1 == 0 && mainboard_uid1 == 0 && hdd1 == 0)
            {
                //存储硬件信息
                ConvertIntToByteArray(cpu2, ref readBuffer, 0);
                ConvertIntToByteArray(mainboard2, ref readBuffer, 4);
                ConvertIntToByteArray(mainboard_uid2, ref readBuffer, 8);
                ConvertIntToByteArray(hdd2, ref readBuffer, 12);
                status = haspFile.Write(readBuffer, 0, readSize);
                if (status != HaspStatus.StatusOk)
                {
                    if(showMsg)MessageBox.Show("Failed to load the license for the first time!");
                    Log.Error("Failed to load the license for the first time!");
                    _hasp.Logout();
                    _hasp = null;
                    return false;
                }

                if (showMsg)
                    MessageBox.Show("Load the license for the first time successfully!");//First time
                Log.Error("Load the license for the first time successfully!");
            }
            return true;
        }
        /// <summary>
        /// Asks the license manager on localhost for this host's fingerprint. On success, info
        /// holds the current-state text that GetFingerPrintInfo decodes. Exceptions are logged and
        /// the method returns false.
        /// </summary>
        public bool GetFingerPrintFromHW(ref string info, bool showMsg = true)
        {
            try
            {
                string scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope><license_manager hostname=\"localhost\" /></haspscope>";
                string format = "<haspformat format=\"host_fingerprint\"/>";
                HaspStatus status = Hasp.GetInfo(scope, format, VendorCode, ref info);
                if (status != HaspStatus.StatusOk)
                {
                    if (showMsg)
                    {
                        MessageBox.Show("Failed to load the information!");
                    }
                    Log.Error("Failed to load the information!");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + ex.InnerException + ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Decodes the current-state text with the license generator API, then deserializes the
        /// resulting XML into sentinel_ldk_info. The helper is initialized first and cleaned up
        /// after each failed status and after deserialization. Errors return false; callers detect
        /// failure through a null or empty info.
        /// </summary>
        public bool GetFingerPrintInfo(ref sentinel_ldk_info info, string current_state, bool showMsg = true)
        {
            try
            {
                string update_state = null;
                LicGenAPIHelper licGenHelper = new LicGenAPIHelper();

                sntl_lg_status_t status = licGenHelper.sntl_lg_initialize(update_state);
                if (status != sntl_lg_status_t.SNTL_LG_STATUS_SUCCESS)
                {
                    if (showMsg)
                    {
                        MessageBox.Show("Invalid license:" + status);
                    }
                    licGenHelper.sntl_lg_cleanup();
                    return false;
                }
                string fingerprint = null;
                status = licGenHelper.sntl_lg_decode_current_state(VendorCode, current_state, ref fingerprint);
                if (status != sntl_lg_status_t.SNTL_LG_STATUS_SUCCESS)
                {
                    if (showMsg)
                    {
                        MessageBox.Show("Invalid license:" + status);
                    }
                    licGenHelper.sntl_lg_cleanup();
                    return false;
                }
                XmlSerializer xs = new XmlSerializer(typeof(sentinel_ldk_info));

                // The XML is encoded as ASCII bytes before it reaches the serializer.
                info = xs.Deserialize(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(fingerprint))) as sentinel_ldk_info;
                licGenHelper.sntl_lg_cleanup();

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message+ex.InnerException+ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Writes m into four bytes at startIndex, least significant byte first, so 0x12345678
        /// becomes 78 56 34 12. Returns false for a null array or one shorter than 4 bytes.
        /// </summary>
        private static bool ConvertIntToByteArray(UInt32 m, ref Byte[] arry, int startIndex)
        {
            if (arry == null) return false;
            if (arry.Length < 4) return false;

            arry[startIndex] = (byte)(m & 0x000000ff);
            arry[startIndex + 1] = (byte)((m & 0x0000ff00) >> 8);
            arry[startIndex + 2] = (byte)((m & 0x00ff0000) >> 16);
            arry[startIndex + 3] = (byte)((m & 0xff000000) >> 24);
            return true;
        }
        #endregion
        /// <summary>
        /// One name/value pair of the decoded fingerprint, such as name "cpu". The callers parse
        /// value as a UInt32.
        /// </summary>
        public class criteria
        {
            public string name = "";
            public string value = "";
        };
        public class sentinel_ldk_fingerprint
        {
            public List<criteria> fingerprint_info = new List<criteria>();
        };
        public class sentinel_ldk_cfg
        {
            public sentinel_ldk_fingerprint system_fingerprint = new sentinel_ldk_fingerprint();
        };
        public class sentinel_ldk_key
        {
            public string type = "SL-AdminMode";
            public sentinel_ldk_cfg configuration_info = new sentinel_ldk_cfg();
        };
        /// <summary>
        /// Root of the decoded fingerprint XML; by default its element name is the class name.
        /// Callers read only the first item, cast to sentinel_ldk_key.
        /// </summary>
        public class sentinel_ldk_info
        {
            /// <summary>
            /// A key element becomes a sentinel_ldk_key; any other element is kept in Items as raw
            /// XML through XmlAnyElement.
            /// </summary>
            [XmlElement("key", typeof(sentinel_ldk_key))]
            [XmlAnyElement]
            public List<object> Items = new List<object>();
        };

    }
}
