// Stand-in for the licence generation API (Sentinel.Ldk.LicGen). The real API is not to be had
// here, so this stand-in always refuses: it initialises nothing and decodes nothing.
namespace Sentinel.Ldk.LicGen
{
    public enum sntl_lg_status_t
    {
        SNTL_LG_STATUS_SUCCESS = 0,
        SNTL_LG_NOT_AVAILABLE = 1,
    }

    public class LicGenAPIHelper
    {
        public sntl_lg_status_t sntl_lg_initialize(string initParams)
        {
            return sntl_lg_status_t.SNTL_LG_NOT_AVAILABLE;
        }

        public sntl_lg_status_t sntl_lg_decode_current_state(string vendorCode, string currentState, ref string readableState)
        {
            readableState = null;
            return sntl_lg_status_t.SNTL_LG_NOT_AVAILABLE;
        }

        public sntl_lg_status_t sntl_lg_cleanup()
        {
            return sntl_lg_status_t.SNTL_LG_STATUS_SUCCESS;
        }
    }
}
