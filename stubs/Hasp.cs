// Stand-in for the hardware key and its licence manager (Aladdin.HASP). The key is a device that is
// not to be had here, so this stand-in always refuses: no login, no memory read or write, no
// fingerprint. Nothing in it can answer StatusOk.
namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        HaspNotFound = 7,
    }

    public enum HaspFileId
    {
        ReadWrite = 0xfff4,
    }

    public class HaspFeature
    {
        public int Feature { get; private set; }

        public static HaspFeature FromFeature(int feature)
        {
            return new HaspFeature { Feature = feature };
        }
    }

    public class HaspFile
    {
        public HaspStatus Read(byte[] buffer, int offset, int length)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus Write(byte[] buffer, int offset, int length)
        {
            return HaspStatus.HaspNotFound;
        }
    }

    public class Hasp
    {
        public Hasp(HaspFeature feature)
        {
        }

        public HaspStatus Login(string vendorCode)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspFile GetFile(HaspFileId fileId)
        {
            return new HaspFile();
        }

        public static HaspStatus GetInfo(string scope, string format, string vendorCode, ref string info)
        {
            info = null;
            return HaspStatus.HaspNotFound;
        }
    }
}
