/* Stand-in for Windows' winmm.dll, which this machine lacks along with a sound device.
 * Exports PlaySound as Aurora.Sound declares it. Nothing is played: the call reads the
 * file's RIFF/WAVE header and blocks for as long as the sound lasts, as the real call does
 * with no flags, then returns 1. It returns 0 at once when the file can't be read or isn't
 * a WAVE file. Built into libwinmm.so by Aurora/Aurora.csproj. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>
#include <time.h>

static uint32_t le32(const unsigned char *p)
{
	return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24;
}

int PlaySound(const char *name, void *module, uint32_t flags)
{
	unsigned char header[12], chunk[8], format[16];
	uint32_t byteRate = 0, size;
	double seconds;
	struct timespec wait;
	FILE *f = name ? fopen(name, "rb") : NULL;

	(void)module;
	(void)flags;
	if (!f)
		return 0;
	if (fread(header, 1, 12, f) != 12 || memcmp(header, "RIFF", 4) || memcmp(header + 8, "WAVE", 4))
	{
		fclose(f);
		return 0;
	}
	/* Walks the chunks: "fmt " gives the byte rate, "data" the length. */
	while (fread(chunk, 1, 8, f) == 8)
	{
		size = le32(chunk + 4);
		if (!memcmp(chunk, "fmt ", 4) && size >= 16 && fread(format, 1, 16, f) == 16)
		{
			byteRate = le32(format + 8);
			size -= 16;
		}
		else if (!memcmp(chunk, "data", 4))
		{
			fclose(f);
			if (byteRate == 0)
				return 0;
			seconds = (double)size / byteRate;
			wait.tv_sec = (time_t)seconds;
			wait.tv_nsec = (long)((seconds - wait.tv_sec) * 1e9);
			while (nanosleep(&wait, &wait) != 0)
				;
			return 1;
		}
		/* Chunks are padded to an even size. */
		if (fseek(f, size + (size & 1), SEEK_CUR) != 0)
			break;
	}
	fclose(f);
	return 0;
}
