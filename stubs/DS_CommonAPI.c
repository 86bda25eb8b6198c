/* Stand-in for the handheld's DS_CommonAPI.dll, built into libDS_CommonAPI.so: keeps the switches and key
   maps that the sample sets, prints the hardware's effects, and reports the model and reader type that
   DS_MODEL and DS_READER give (their enums' numbers; DS_5 and IMAGER when unset). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EFFECT(...) (printf(__VA_ARGS__), fflush(stdout), 1)

static int s_bRFPower = 1, s_bCameraFlash, s_bFrontLED, s_bScanKeyOff[256], s_nVKeyMap[256];
static unsigned char s_btKeyMaps[3][256];

static int Switch(int *pbState, int bOn, const char *szName)
{
	*pbState = bOn;
	return EFFECT("%s: %s\n", szName, bOn ? "On" : "Off");
}

static int EnvNumber(const char *szName, int nDefault)
{
	const char *szValue = getenv(szName);
	return szValue && *szValue ? atoi(szValue) : nDefault;
}

/* An entry of a DS_KEY_MODE's (1 to 3) key map, or NULL. */
static unsigned char *KeyMapEntry(int enKeyMode, int nIndex)
{
	return 1 <= enKeyMode && enKeyMode <= 3 && 0 <= nIndex && nIndex < 256 ? &s_btKeyMaps[enKeyMode - 1][nIndex] : NULL;
}

int DSAPISetVibrator(int nTime)
{
	return EFFECT("Vibrator: %d ms\n", nTime);
}

int DSAPISetRFPower(int bPwrOn)
{
	return Switch(&s_bRFPower, bPwrOn, "RF Power");
}

int DSAPIGetRFPower(int *pbPwrState)
{
	*pbPwrState = s_bRFPower;
	return 1;
}

int DSAPISetCameraFlashOnOff(int bOn)
{
	return Switch(&s_bCameraFlash, bOn, "Camera Flash");
}

int DSAPISetFrontLEDOnOff(int bOn)
{
	return Switch(&s_bFrontLED, bOn, "Front LED");
}

int DSAPIGetModel(void)
{
	return EnvNumber("DS_MODEL", 4);
}

int DSAPIGetBarcodeType(void)
{
	return EnvNumber("DS_READER", 1);
}

int DSAPIBarcodeTraySCANKeyEnable(int nVKey, int bEnable)
{
	s_bScanKeyOff[(unsigned char)nVKey] = !bEnable;
	return EFFECT("SCAN Key %d: %s\n", nVKey, bEnable ? "On" : "Off");
}

int DSAPIKeyMapping_RegisterKey(int nVKey, int nVKeyNew)
{
	s_nVKeyMap[(unsigned char)nVKey] = nVKeyNew;
	return 1;
}

int DSAPIKeyMapping_UnregisterKey(int nVKey)
{
	int bMapped = 0 != s_nVKeyMap[(unsigned char)nVKey];
	s_nVKeyMap[(unsigned char)nVKey] = 0;
	return bMapped;
}

int DSAPIKeyMapping_RegisterKeyA(int enKeyMode, int nIndex, unsigned char btKeyCode)
{
	unsigned char *pEntry = KeyMapEntry(enKeyMode, nIndex);
	return pEntry && (*pEntry = btKeyCode, 1);
}

int DSAPIKeyMapping_UnregisterKeyA(int enKeyMode, int nIndex)
{
	unsigned char *pEntry = KeyMapEntry(enKeyMode, nIndex);
	return pEntry && *pEntry && (*pEntry = 0, 1);
}

int DSAPIKeyMapping_Flush(int enKeyMode)
{
	unsigned char *pMap = KeyMapEntry(enKeyMode, 0);
	return pMap && memset(pMap, 0, 256);
}

int DSAPIKeyMapping_Query(int enKeyMode)
{
	unsigned char *pMap = KeyMapEntry(enKeyMode, 0);
	int i;
	for (i = 0; pMap && i < 256 && !pMap[i]; i++)
	{
	}
	return pMap && i < 256;
}

void DSAPIReboot(void)
{
	(void)EFFECT("Reboot\n");
}
