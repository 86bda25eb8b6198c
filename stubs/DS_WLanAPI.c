/* Stand-in for the handheld's DS_WLanAPI.dll, built into libDS_WLanAPI.so: keeps the WLAN module's
   state and each call's DS_WLAN_RESULT_TYPE; Export and Import keep the configs in $DS_WLAN_FILE. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { SUCCESS, FAIL, INVALID_NAME, INVALID_CONFIG, INVALID_DELETE, INVALID_PARAMETER = 6, INVALID_FILE = 9, POWEROFF_WLAN = 81 };

#define MAX_CONFIGS 20
#define RETURN_IF_NOT_READY() if (NotReady()) return s_nLastResult

typedef struct
{
	char SSID[33];
	int nEncrypt;
	char EncryptKey[33];
	int dwDHCPenable;
	char IPV4[7][16];
} DS_WLAN_INFO;

typedef struct
{
	int Channel, Rssi;
	double BitRate;
	int txPower, DTIM, BeaconPeriod, BeaconReceived;
	char SSID[33], CardState[32];
	unsigned char Client_Mac[6], Client_IP[4], AP_Mac[6], AP_IP[4];
} DS_WLAN_STATUS;

typedef struct
{
	char szName[33];
	DS_WLAN_INFO info;
} CONFIG;

typedef struct
{
	char szConfig[33];
	DS_WLAN_STATUS status; /* CardState is empty while not connected */
} NETWORK;

static int s_bInit, s_bPower = 1, s_bRadio = 1, s_nLastResult, s_nConfigs;
static CONFIG s_configs[MAX_CONFIGS];
static NETWORK s_current, s_dropped;

static int Result(int nResult)
{
	return s_nLastResult = nResult;
}

static int NotReady(void)
{
	return Result(!s_bInit ? FAIL : !s_bPower ? POWEROFF_WLAN : SUCCESS);
}

static int Find(const char *szName)
{
	int i;
	for (i = s_nConfigs - 1; 0 <= i && strcmp(s_configs[i].szName, szName); i--)
	{
	}
	return i;
}

static int Connect(const char *szConfig, const char *szSSID, const unsigned char *pApMac)
{
	NETWORK network = { "", { 6, -50 } };
	if (!s_bRadio)
	{
		return Result(FAIL);
	}
	snprintf(network.szConfig, 33, "%s", szConfig);
	snprintf(network.status.SSID, 33, "%s", szSSID);
	strcpy(network.status.CardState, "Connected");
	memcpy(network.status.AP_Mac, pApMac, 6);
	s_current = network;
	return SUCCESS;
}

static FILE *OpenConfigFile(const char *szMode)
{
	const char *szFile = getenv("DS_WLAN_FILE");
	return fopen(szFile && *szFile ? szFile : "DS_WLanConfig.txt", szMode);
}

int DSAPIWLAN_Init(void)
{
	s_bInit = 1;
	return !Result(SUCCESS);
}

int DSAPIWLAN_Close(void)
{
	int bWasInit = s_bInit;
	s_bInit = 0;
	return !Result(bWasInit ? SUCCESS : FAIL);
}

int DSAPIWLAN_SetPower(int bPwrOn)
{
	s_bPower = s_bInit ? bPwrOn : s_bPower;
	return !Result(s_bInit ? SUCCESS : FAIL);
}

int DSAPIWLAN_GetPower(int *pbPwrState)
{
	*pbPwrState = s_bPower;
	return !Result(s_bInit ? SUCCESS : FAIL);
}

void DSAPIWLAN_GetLastError(int *pWlanResultType)
{
	*pWlanResultType = s_nLastResult;
}

int DSAPIWLAN_ConnectAP(const char *szBssid, const char *szPassword, int iEncryptionType)
{
	unsigned char m[6];
	RETURN_IF_NOT_READY();
	if (6 != sscanf(szBssid, "%2hhx:%2hhx:%2hhx:%2hhx:%2hhx:%2hhx", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]))
	{
		return Result(INVALID_PARAMETER);
	}
	return Connect("", "", m);
}

int DSAPIWLAN_GetCurrentAPInfo(DS_WLAN_STATUS *pstStatus)
{
	RETURN_IF_NOT_READY();
	*pstStatus = s_current.status;
	if (!*pstStatus->CardState)
	{
		strcpy(pstStatus->CardState, "Disconnected");
	}
	return SUCCESS;
}

int DSAPIWLAN_DeleteConfig(const char *szConfig)
{
	int i = Find(szConfig);
	RETURN_IF_NOT_READY();
	if (!*szConfig || i < 0)
	{
		return Result(*szConfig ? INVALID_DELETE : INVALID_NAME);
	}
	s_configs[i] = s_configs[--s_nConfigs];
	return SUCCESS;
}

int DSAPIWLAN_AddConfig(const char *szConfigName, const DS_WLAN_INFO *pWlanInfo)
{
	int i = Find(szConfigName);
	RETURN_IF_NOT_READY();
	if (!*szConfigName || !*pWlanInfo->SSID)
	{
		return Result(INVALID_NAME);
	}
	if (i < 0 && MAX_CONFIGS == s_nConfigs)
	{
		return Result(FAIL);
	}
	i = i < 0 ? s_nConfigs++ : i;
	snprintf(s_configs[i].szName, 33, "%s", szConfigName);
	s_configs[i].info = *pWlanInfo;
	return SUCCESS;
}

int DSAPIWLAN_ActiveConfig(const char *szConfigName)
{
	int i = Find(szConfigName);
	RETURN_IF_NOT_READY();
	if (!*szConfigName || i < 0)
	{
		return Result(*szConfigName ? INVALID_CONFIG : INVALID_NAME);
	}
	return Connect(s_configs[i].szName, s_configs[i].info.SSID, (const unsigned char[6]){ 0 });
}

int DSAPIWLAN_GetCurrentConfig(int *dwNum, char *szConfigName)
{
	RETURN_IF_NOT_READY();
	*dwNum = s_nConfigs;
	strcpy(szConfigName, s_current.szConfig);
	return SUCCESS;
}

/* The config file holds a line a config: the bytes of its CONFIG record in hex. */
int DSAPIWLAN_ImportConfig(void)
{
	FILE *pFile;
	int i;
	RETURN_IF_NOT_READY();
	if (!(pFile = OpenConfigFile("r")))
	{
		return Result(INVALID_FILE);
	}
	for (s_nConfigs = 0; s_nConfigs < MAX_CONFIGS; s_nConfigs++)
	{
		for (i = 0; i < sizeof(CONFIG) && 1 == fscanf(pFile, "%2hhx", (unsigned char *)&s_configs[s_nConfigs] + i); i++)
		{
		}
		if (i < sizeof(CONFIG))
		{
			break;
		}
	}
	fclose(pFile);
	return SUCCESS;
}

int DSAPIWLAN_ExportConfig(void)
{
	FILE *pFile;
	int i;
	RETURN_IF_NOT_READY();
	if (!(pFile = OpenConfigFile("w")))
	{
		return Result(INVALID_FILE);
	}
	for (i = 1; i <= s_nConfigs * (int)sizeof(CONFIG); i++)
	{
		fprintf(pFile, i % sizeof(CONFIG) ? "%02x" : "%02x\n", ((unsigned char *)s_configs)[i - 1]);
	}
	fclose(pFile);
	return SUCCESS;
}

int DSAPIWLAN_RadioEnable(void)
{
	RETURN_IF_NOT_READY();
	s_bRadio = 1;
	return SUCCESS;
}

int DSAPIWLAN_RadioDisable(void)
{
	RETURN_IF_NOT_READY();
	s_dropped = s_current;
	memset(&s_current, 0, sizeof(s_current));
	s_bRadio = 0;
	return SUCCESS;
}

int DSAPIWLAN_RadioReconnect(void)
{
	RETURN_IF_NOT_READY();
	s_bRadio = 1;
	if (!*s_current.status.CardState)
	{
		s_current = s_dropped;
	}
	return Result(*s_current.status.CardState ? SUCCESS : FAIL);
}
