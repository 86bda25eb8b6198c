/*
 * Declares managed entry points into the native DS_CommonAPI.dll through P/Invoke, plus the enums
 * those functions take or return. Nothing here holds state; each method goes straight to the
 * native export of the same name. Every bool result comes back as a 4-byte Win32 BOOL under
 * default marshaling, so any nonzero native value reads as true.
 */
using System.Runtime.InteropServices;

namespace DS_CommonAPISample
{
    internal class DS_CommonAPI
    {
        public enum DS_READER_TYPE
        {
            /// <summary>
            /// The members after UNKNOWN count up from zero: SCANNER is 0, IMAGER is 1, and so on
            /// up to MAX_READER at 6. These integers must match the native values exactly.
            /// </summary>
            UNKNOWN = -1,
            SCANNER,
            IMAGER,
            IMAGER_GEN6,
            IMAGER_SE4500,
            SCANNER_N4313,
            IMAGER_SE4750,
            MAX_READER
        }
        
        public enum DS_MODELTYPE
        {
            DS_TYPE_ERROR = -1,
            /// <summary>
            /// Numbering starts at 1, so DS_7 is 2, DS_31 is 3 and DS_5 is 4. A native 0 matches no
            /// named member but still casts without error.
            /// </summary>
            DS_3 = 1,
            DS_7,
            DS_31,
            DS_5
        }
        
        public enum DS_KEY_MODE
        {
            VKEY_MODE = 1,
            FKEY_MODE = 2,
            AKEY_MODE = 3
        }
        
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPISetVibrator(int nTime);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPISetRFPower(bool bPwrOn);
        /// <summary>
        /// The ref bool passes a pointer to a 4-byte BOOL, which the native side fills and the
        /// marshaler copies back into the caller's variable.
        /// </summary>
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIGetRFPower(ref bool pbPwrState);
 
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPISetCameraFlashOnOff(bool bOn);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPISetWLANPower(bool bPwrOn);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIGetWLANPower(ref bool pbPwrState);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPISetFrontLEDOnOff(bool bOn);
        /// <summary>
        /// The native int return is taken as the enum directly, with no range check.
        /// </summary>
        [DllImport("DS_CommonAPI.dll")]
        public static extern DS_MODELTYPE DSAPIGetModel();
        [DllImport("DS_CommonAPI.dll")]
        public static extern DS_READER_TYPE DSAPIGetBarcodeType();
        
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIKeyMapping_RegisterKey(int nVKey, int nVKeyNew);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIKeyMapping_UnregisterKey(int nVKey);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIKeyMapping_RegisterKeyA(DS_KEY_MODE enKeyMode, int nIndex, byte btKeyCode);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIKeyMapping_UnregisterKeyA(DS_KEY_MODE enKeyMode, int nIndex);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIBarcodeTraySCANKeyEnable(int nVKey, bool bEnable);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIKeyMapping_Flush(DS_KEY_MODE enKeyMode);
        [DllImport("DS_CommonAPI.dll")]
        public static extern bool DSAPIKeyMapping_Query(DS_KEY_MODE enKeyMode);
        [DllImport("DS_CommonAPI.dll")]
        public static extern void DSAPIReboot();
    }
}
