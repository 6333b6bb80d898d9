/* Stand-in for Windows CE's coredll.dll on this machine: only KernelIoControl, which PocketOil
   calls with IOCTL_HAL_GET_DEVICEID. The device ID is made from /etc/machine-id. Any other
   code is answered with false, as an unsupported call on the device is. */
#include <stdio.h>
#include <string.h>
#include <stdint.h>

#define IOCTL_HAL_GET_DEVICEID ((0x101 << 16) | (21 << 2))
#define PRESET_BYTES 10
#define PLATFORM_BYTES 6

static int read_machine_id(unsigned char *id, int count)
{
	char hex[64] = "";
	FILE *f = fopen("/etc/machine-id", "r");
	if (f == NULL)
		return 0;
	int ok = fgets(hex, sizeof hex, f) != NULL;
	fclose(f);
	if (!ok || (int)strlen(hex) < count * 2)
		return 0;
	for (int i = 0; i < count; i++)
	{
		unsigned int b;
		if (sscanf(hex + i * 2, "%2x", &b) != 1)
			return 0;
		id[i] = (unsigned char)b;
	}
	return 1;
}

int KernelIoControl(int code, void *in, int insize, unsigned char *out, int outsize, int *returned)
{
	uint32_t head[5];
	unsigned char id[PRESET_BYTES + PLATFORM_BYTES];
	int size = sizeof head + sizeof id;

	(void)in;
	(void)insize;
	if (code != IOCTL_HAL_GET_DEVICEID || out == NULL || outsize < size || !read_machine_id(id, sizeof id))
		return 0;
	head[0] = size;
	head[1] = sizeof head;
	head[2] = PRESET_BYTES;
	head[3] = sizeof head + PRESET_BYTES;
	head[4] = PLATFORM_BYTES;
	memcpy(out, head, sizeof head);
	memcpy(out + sizeof head, id, sizeof id);
	if (returned != NULL)
		*returned = size;
	return 1;
}
