/* Stand-in for Windows CE's coredll.dll, built into libcoredll.so: keybd_event on a hot key queues
   WM_HOTKEY for its window, for PeekMessage (which filters by window only). A key code typed on
   standard input presses and releases that key. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define WM_HOTKEY 786
#define MOD_KEYUP 4096
#define KEYEVENTF_KEYUP 2
#define PM_REMOVE 1
#define MAX_MESSAGES 64

typedef struct
{
	intptr_t hWnd;
	int nMsg;
	intptr_t wParam, lParam;
} MSG;

/* The hot keys by key code; a key belongs to the window that registered it last. */
static struct
{
	intptr_t hWnd;
	int nId, nModifiers;
} s_hotKeys[256];
static MSG s_messages[MAX_MESSAGES];
static int s_nMessages;
static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;

void keybd_event(unsigned char bVk, unsigned char bScan, unsigned int dwFlags, unsigned int dwExtraInfo)
{
	int bUp = dwFlags & KEYEVENTF_KEYUP;
	pthread_mutex_lock(&s_lock);
	if (s_hotKeys[bVk].hWnd && (!bUp || (s_hotKeys[bVk].nModifiers & MOD_KEYUP)) && s_nMessages < MAX_MESSAGES)
	{
		MSG msg = { s_hotKeys[bVk].hWnd, WM_HOTKEY, s_hotKeys[bVk].nId, (bVk << 16) | (bUp ? MOD_KEYUP : 0) };
		s_messages[s_nMessages++] = msg;
	}
	pthread_mutex_unlock(&s_lock);
}

static void *ReadKeys(void *pArg)
{
	char szLine[64];
	while (fgets(szLine, sizeof(szLine), stdin))
	{
		int nVKey = atoi(szLine);
		if (0 < nVKey && nVKey < 256)
		{
			keybd_event(nVKey, 0, 0, 0);
			usleep(300000);
			keybd_event(nVKey, 0, KEYEVENTF_KEYUP, 0);
		}
	}
	return NULL;
}

__attribute__((constructor)) static void StartReadingKeys(void)
{
	pthread_t thread;
	pthread_create(&thread, NULL, ReadKeys, NULL);
}

int RegisterHotKey(intptr_t hWnd, int nId, int fsModifiers, int nVKey)
{
	if (nVKey < 0 || 256 <= nVKey)
	{
		return 0;
	}
	pthread_mutex_lock(&s_lock);
	s_hotKeys[nVKey].hWnd = hWnd;
	s_hotKeys[nVKey].nId = nId;
	s_hotKeys[nVKey].nModifiers = fsModifiers;
	pthread_mutex_unlock(&s_lock);
	return 1;
}

int UnregisterHotKey(intptr_t hWnd, int nId)
{
	int i, bFound = 0;
	pthread_mutex_lock(&s_lock);
	for (i = 0; i < 256; i++)
	{
		if (s_hotKeys[i].hWnd == hWnd && s_hotKeys[i].nId == nId)
		{
			s_hotKeys[i].hWnd = 0;
			bFound = 1;
		}
	}
	pthread_mutex_unlock(&s_lock);
	return bFound;
}

int PeekMessage(MSG *pMsg, intptr_t hWnd, unsigned int wMsgFilterMin, unsigned int wMsgFilterMax, unsigned int wRemoveMsg)
{
	int i, bFound = 0;
	pthread_mutex_lock(&s_lock);
	for (i = 0; i < s_nMessages && !bFound; i++)
	{
		bFound = s_messages[i].hWnd == hWnd;
		*pMsg = s_messages[i];
	}
	for (i--; bFound && (wRemoveMsg & PM_REMOVE) && i < s_nMessages - 1; i++)
	{
		s_messages[i] = s_messages[i + 1];
	}
	s_nMessages -= bFound && (wRemoveMsg & PM_REMOVE);
	pthread_mutex_unlock(&s_lock);
	return bFound;
}
