using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DS_WLanAPINS
{
    /// <summary>
    /// Every member calls into DS_WLanAPI.dll, which is loaded on the first call, so a missing DLL
    /// surfaces then as DllNotFoundException.
    /// </summary>
    class DS_WLanAPI
    {

        //***********************************
        // DSAPIWLAN_Init
        // Result :Success
        // 
        // Description : Initialize DSRCWLanAPI resource
        //
        //
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern bool DSAPIWLAN_Init();


        //***********************************
        // DSAPIWLAN_Close
        // Result :Success
        // 
        // Description : Close DSRCWLanAPI resource
        //
        //
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern bool DSAPIWLAN_Close();

        /// <summary>
        /// A C# bool goes to native code as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("DS_WLanAPI.dll")]
        public static extern bool DSAPIWLAN_SetPower(bool bPwrOn);

        /// <summary>
        /// The return value reports whether the call worked; the power state itself comes back only
        /// through pbPwrState.
        /// </summary>
        [DllImport("DS_WLanAPI.dll")]
        public static extern bool DSAPIWLAN_GetPower(ref bool pbPwrState);


        //************************************
        // enum DS_WLAN_RESULT_TYPE define the return value.
        //
        //DS_WLanAPI function will return if the function is success or not. And
        //According to error result "DSAPIWLAN_GetLastError" can get more message.
        //************************************
        public enum DS_WLAN_RESULT_TYPE
        {
            /// <summary>
            /// SUCCESS is 0 and each following name takes the next number, so reordering or
            /// inserting here changes what every native code is read as.
            /// </summary>
            SUCCESS,                 // succeed
            FAIL,                    // failed
            INVALID_NAME,            // name error
            INVALID_CONFIG,          // config error
            INVALID_DELETE,          // delete error
            POWERCYCLE_REQUIRED,     // Card power cycle required
            INVALID_PARAMETER,       // input parameter is not in a reasonable range
            INVALID_EAP_TYPE,        // EAP type is invalid
            INVALID_WEP_TYPE,        // WEP type is invalid
            INVALID_FILE,            // File config is invalid
	        /// <summary>
	        /// Explicit 80 breaks the sequence: the members above are 0 to 9 by position and
	        /// POWEROFF_WLAN becomes 81, so a member added above this line must not push any of
	        /// them past 79.
	        /// </summary>
	        INVALID_WLAN = 80,       //WLAN module is invalid
            POWEROFF_WLAN            //WLAN module is powered off
        }


        //***********************************
        // DSAPIWLAN_GetLastError
        // Result : DS_WLanAPI bReturnResult if success will have a return value
        // 
        // Description : DSAPIWLAN_GetLastError will record error type after DS_WLanAPI
        // called. If the function is failure, the  bReturnResult will record the error
        // message.
        //
        // 
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern void DSAPIWLAN_GetLastError(ref DS_WLAN_RESULT_TYPE pWlanResultType);

        //***********************************
        // DSAPIWLAN_ConnectAP
        // Return Value : Success is Zero and no zero is failure
        // 
        // Description : DSAPIWLAN_ConnectAP will connect AP. This function will directly
        // connect to AP with input BSSID, password and encryption type.
        // 
        // 
        // szBssid       : MAC address
        // szPassword    : Password string
        // iEncryptionType : encryption type.
        // 
        // 
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern int DSAPIWLAN_ConnectAP(string szBssid, string szPassword, Int32 iEncryptionType);


        //***********************************
        // DSAPIWLAN_GetCurrentAPInfo
        // Return Value : Success is Zero and other values are failure.
        // 
        // Description : DSAPIWLAN_GetCurrentAPInfo will get the current connect information.
        // 
        // 
        // pstStatus : Record the current connection status
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern int DSAPIWLAN_GetCurrentAPInfo(ref DS_WLAN_STATUS pstStatus);

        //***********************************
        // DSAPIWLAN_DeleteConfig
        // Return Value : Success is Zero and other values are failure.
        // 
        // Description : DSAPIWLAN_DeleteConfig will delete single wireless network based
        // on Soft AP and Last Index.
        //
        // szConfig  : Wireless network name you want to be deleted.
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern int DSAPIWLAN_DeleteConfig(string szConfig);


        //***********************************
        // DSAPIWLAN_AddConfig
        // Return Value : Success is Zero and other values are failure.
        // 
        // Description : DSAPIWLAN_AddConfig will add wireless network based on Soft
        // AP and Last Index.
        //
        // szConfigName  :  wireless network name.
        // pWlanInfo     :  Wireless network connect information.
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern int DSAPIWLAN_AddConfig(string szConfigName, ref DS_WLAN_INFO pWlanInfo);


        //***********************************
        // DSAPIWLAN_ActiveConfig
        // Return Value : Success is Zero and other values are failure.
        // 
        // Description : DSAPIWLAN_ActiveConfig will connect wireless network based on
        // Last Index and Soft AP.
        //
        // szConfigName : Wireless network name you want to active.
        //***********************************
        [DllImport("DS_WLanAPI.dll")]
        public static extern int DSAPIWLAN_ActiveConfig(string szConfigName);


        //***********************************
        // DS_WLAN_INFO
        // used in DSAPIWLAN_AddConfig. Enables you to specify the authention
        // method and encrytion type for a profile.
        //***********************************
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DS_WLAN_INFO
        {
            /// <summary>
            /// SizeConst counts characters including the terminator, so at most 32 characters reach
            /// native code and longer strings are cut short; with CharSet.Auto each character is
            /// two bytes on Unicode Windows.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string SSID;
            /// <summary>
            /// The int fields sit between fixed-size strings, so changing any field's type, size or
            /// order shifts the offsets the native side reads.
            /// </summary>
            public int nEncrypt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string EncryptKey;
            public int dwDHCPenable;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String IPV4Address;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String IPV4SubnetMask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String IPV4Gateway;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String IPV4DNS1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String IPV4DNS2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String IPV4WINS1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String IPV4WINS2;
        }

        //**** The following type is used for the appended information. If you
        //want to use some information, can append. */
        // profile name
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DS_WLAN_CONFIG_NAME
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string ConfigName;
        }

        // list of profile names
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DS_WLAN_CONFIG_NAME_LIST
        {
            /// <summary>
            /// The list always carries 20 slots whatever NumberOfItems says, because the native
            /// struct size is fixed.
            /// </summary>
            public int NumberOfItems;
            /// <summary>
            /// A managed array shorter than 20 does not match the fixed layout when passed to
            /// native code.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public DS_WLAN_CONFIG_NAME[] ConfigList;
        }

        // connection status
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DS_WLAN_STATUS
        {
            public Int32 Channel;
            public Int32 Rssi;
            /// <summary>
            /// Channel and Rssi take 8 bytes, so this double lands on an 8-byte boundary; a field
            /// inserted above it adds padding and moves everything after.
            /// </summary>
            public Double BitRate;
            public Int32 txPower;
            public Int32 DTIM;
            public Int32 BeaconPeriod;
            public Int32 BeaconReceived;
            /// <summary>
            /// These arrays are not strings, so the text ends at the first '\0' and any characters
            /// after it should be ignored when building a string.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
            public char[] SSID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] CardState;
            /// <summary>
            /// Six raw bytes of the hardware address, kept in the order the native side wrote them.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public Byte[] Client_Mac;
            /// <summary>
            /// Four raw bytes of the IPv4 address, one per octet.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public Byte[] Client_IP;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public Byte[] AP_Mac;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public Byte[] AP_IP;
        }


        //************************** 
        // Appended function. Used for profiles.
        //
        //************************** 
        [DllImport("DS_WLanAPI.dll")]
        public static extern int DSAPIWLAN_GetCurrentConfig(
        ref int dwNum,
        StringBuilder szConfigName);

        [DllImport("DS_WLanAPI.dll")]
        public static extern Int32 DSAPIWLAN_ImportConfig();

        [DllImport("DS_WLanAPI.dll")]
        public static extern Int32 DSAPIWLAN_ExportConfig();

        [DllImport("DS_WLanAPI.dll")]
        public static extern Int32 DSAPIWLAN_RadioEnable();

        [DllImport("DS_WLanAPI.dll")]
        public static extern Int32 DSAPIWLAN_RadioDisable();

        [DllImport("DS_WLanAPI.dll")]
        public static extern Int32 DSAPIWLAN_RadioReconnect();


    }
}
