/*
 * Stands in for the Windows DLL functions RdClient calls (iphlpapi GetIpNetTable2, uxtheme
 * SetWindowTheme, user32 ShowWindow / GetAsyncKeyState / keybd_event, wtsapi32 WTSCloseServer).
 * Mono maps the DLL names here with <dllmap> in 001_RdClient/App.config. The neighbour table is
 * read from the ARP cache (/proc/net/arp); the window and keyboard calls go to the X display
 * (libX11 and libXtst, loaded when first needed).
 */
#include <dlfcn.h>
#include <net/if.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <arpa/inet.h>

/* MIB_IPNET_ROW2: 88 bytes, the layout IP_ADAPTER_INFO reads */
typedef struct {
	uint16_t family;	/* SOCKADDR_INET (28 bytes): sockaddr_in here */
	uint16_t port;
	uint8_t addr[4];
	uint8_t zero[20];
	uint32_t interface_index;
	uint64_t interface_luid;	/* NET_LUID: IfType in bits 48-63, index in bits 24-47 */
	uint8_t physical_address[32];
	uint32_t physical_address_length;
	int32_t state;			/* NL_NEIGHBOR_STATE */
	uint32_t flags;
	uint32_t reachability_time;
} ipnet_row2;

typedef struct {
	uint32_t num_entries;
	ipnet_row2 table[];	/* at offset 8 */
} ipnet_table2;

#define NO_ERROR 0
#define ERROR_NOT_FOUND 1168
#define ERROR_NOT_SUPPORTED 50

/* GetIpNetTable2: the IPv4 neighbours of the ARP cache. The table is malloc'd (the caller frees it
 * with Marshal.FreeCoTaskMem, which is free() under Mono). */
int GetIpNetTable2(uint16_t family, ipnet_table2 **table)
{
	char line[512], ip[64], hw[64], mask[64], dev[64];
	unsigned int hwtype, flags;
	uint32_t count = 0;
	ipnet_table2 *result;
	FILE *arp;

	*table = NULL;
	if (family != 0 && family != AF_INET)
		return ERROR_NOT_FOUND;
	arp = fopen("/proc/net/arp", "r");
	if (arp == NULL)
		return ERROR_NOT_SUPPORTED;
	result = calloc(1, sizeof(ipnet_table2));
	fgets(line, sizeof line, arp);	/* header */
	while (fgets(line, sizeof line, arp) != NULL) {
		ipnet_row2 *row;
		unsigned int mac[32];
		int n;
		if (sscanf(line, "%63s %x %x %63s %63s %63s", ip, &hwtype, &flags, hw, mask, dev) != 6)
			continue;
		result = realloc(result, sizeof(ipnet_table2) + (count + 1) * sizeof(ipnet_row2));
		row = &result->table[count];
		memset(row, 0, sizeof *row);
		row->family = AF_INET;
		inet_pton(AF_INET, ip, row->addr);
		row->interface_index = if_nametoindex(dev);
		/* IfType: 6 (ethernetCsmacd) for ARPHRD_ETHER, 24 (softwareLoopback) for ARPHRD_LOOPBACK, else 1 (other) */
		row->interface_luid = ((uint64_t)(hwtype == 1 ? 6 : hwtype == 772 ? 24 : 1) << 48) | ((uint64_t)(row->interface_index & 0xffffff) << 24);
		n = sscanf(hw, "%x:%x:%x:%x:%x:%x:%x:%x", &mac[0], &mac[1], &mac[2], &mac[3], &mac[4], &mac[5], &mac[6], &mac[7]);
		for (int i = 0; i < n; i++)
			row->physical_address[i] = (uint8_t)mac[i];
		row->physical_address_length = n > 0 ? n : 0;
		/* ATF_PERM 0x4: NlnsPermanent (6); ATF_COM 0x2: NlnsReachable (5); else NlnsIncomplete (1) */
		row->state = (flags & 0x4) ? 6 : (flags & 0x2) ? 5 : 1;
		count++;
	}
	fclose(arp);
	result->num_entries = count;
	if (count == 0) {
		free(result);
		return ERROR_NOT_FOUND;
	}
	*table = result;
	return NO_ERROR;
}

/* WTSCloseServer: no server handle is ever opened here, so there is nothing to release. */
int WTSCloseServer(void *server)
{
	return 1;
}

/* SetWindowTheme: Mono draws its own controls, without visual styles: S_OK. */
int SetWindowTheme(void *window, const void *app_name, const void *id_list)
{
	return 0;
}

/* The X display, through libX11 and libXtst loaded at the first call. */
static void *display;
static void *(*x_open_display)(const char *);
static int (*x_flush)(void *);
static int (*x_query_keymap)(void *, char *);
static unsigned char (*x_keysym_to_keycode)(void *, unsigned long);
static int (*x_map_window)(void *, unsigned long);
static int (*x_unmap_window)(void *, unsigned long);
static int (*x_query_tree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned int *);
static int (*x_free)(void *);
static int (*x_get_window_attributes)(void *, unsigned long, void *);
static int (*xtest_fake_key_event)(void *, unsigned int, int, unsigned long);

static int open_display(void)
{
	void *x11, *xtst;
	if (display != NULL)
		return 1;
	x11 = dlopen("libX11.so.6", RTLD_NOW);
	xtst = dlopen("libXtst.so.6", RTLD_NOW);
	if (x11 == NULL || xtst == NULL)
		return 0;
	x_open_display = dlsym(x11, "XOpenDisplay");
	x_flush = dlsym(x11, "XFlush");
	x_query_keymap = dlsym(x11, "XQueryKeymap");
	x_keysym_to_keycode = dlsym(x11, "XKeysymToKeycode");
	x_map_window = dlsym(x11, "XMapWindow");
	x_unmap_window = dlsym(x11, "XUnmapWindow");
	x_query_tree = dlsym(x11, "XQueryTree");
	x_free = dlsym(x11, "XFree");
	x_get_window_attributes = dlsym(x11, "XGetWindowAttributes");
	xtest_fake_key_event = dlsym(xtst, "XTestFakeKeyEvent");
	display = x_open_display(NULL);
	return display != NULL;
}

/* The keysym of a modifier virtual-key code (Shift, Control, Alt, Windows keys), or 0 */
static unsigned long keysym_of(int vk)
{
	switch (vk) {
	case 0x10: case 0xA0: return 0xffe1;	/* VK_SHIFT, VK_LSHIFT: Shift_L */
	case 0xA1: return 0xffe2;		/* VK_RSHIFT: Shift_R */
	case 0x11: case 0xA2: return 0xffe3;	/* VK_CONTROL, VK_LCONTROL: Control_L */
	case 0xA3: return 0xffe4;		/* VK_RCONTROL: Control_R */
	case 0x12: case 0xA4: return 0xffe9;	/* VK_MENU, VK_LMENU: Alt_L */
	case 0xA5: return 0xffea;		/* VK_RMENU: Alt_R */
	case 0x5B: return 0xffeb;		/* VK_LWIN: Super_L */
	case 0x5C: return 0xffec;		/* VK_RWIN: Super_R */
	}
	return 0;
}

/* GetAsyncKeyState: 0x8000 while the key is down on the display */
short GetAsyncKeyState(int vk)
{
	char keys[32];
	unsigned char code;
	if (!open_display() || keysym_of(vk) == 0)
		return 0;
	code = x_keysym_to_keycode(display, keysym_of(vk));
	x_query_keymap(display, keys);
	return (code != 0 && (keys[code / 8] & (1 << (code % 8)))) ? (short)0x8000 : 0;
}

/* keybd_event: presses, or with KEYEVENTF_KEYUP (2) releases, the key on the display */
void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extra)
{
	unsigned char code;
	if (!open_display() || keysym_of(vk) == 0)
		return;
	code = x_keysym_to_keycode(display, keysym_of(vk));
	if (code != 0) {
		xtest_fake_key_event(display, code, (flags & 2) == 0, 0);
		x_flush(display);
	}
}

/* ShowWindow: maps (SW_HIDE 0: unmaps) the window's top-level X window; returns whether it was
 * visible before. Under Mono's X11 driver a window handle is its X window. */
int ShowWindow(void *window, int command)
{
	unsigned long w = (unsigned long)(uintptr_t)window, root = 0, parent = 0, *children;
	unsigned int count;
	long attributes[64];	/* XWindowAttributes; map_state is read below */
	int was_visible;
	if (!open_display())
		return 0;
	while (x_query_tree(display, w, &root, &parent, &children, &count) && parent != root) {
		if (children != NULL)
			x_free(children);
		if (command != 0)
			x_map_window(display, w);
		w = parent;
	}
	was_visible = x_get_window_attributes(display, w, attributes) && ((int *)attributes)[23] == 2;	/* map_state IsViewable */
	if (command == 0)
		x_unmap_window(display, w);
	else
		x_map_window(display, w);
	x_flush(display);
	return was_visible;
}
