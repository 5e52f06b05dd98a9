/* Stand-in for the outside native library CriFormatAnalyzer.dll, loaded by
 * 002_VellaNia/src/BrireRen/Converters/ZalroLia/EncodeFileTrimmer.cs through DllImport.
 * dradaVanCalculateSeekOffset: the byte offset at which time_ms of audio ends in an encoded file, read from
 *   the start of the file: the plain layout of stubs/CodecEncoders (40-byte header, 16-bit PCM) or a
 *   RIFF WAVE; -1 when the header is not one of these.
 * CalculateBufferingTimePlatformDepends: the time to prefetch so that num_stream streams draining
 *   total_drain_bps bits per second do not starve: each stream needs one seek (platform seek time) while the
 *   media reads at the platform rate; returns -1 when the streams drain faster than the media reads. */
#include <stdint.h>
#include <string.h>

static uint32_t le32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint16_t le16(const uint8_t *p) { return (uint16_t)(p[0] | p[1] << 8); }

int dradaVanCalculateSeekOffset(const uint8_t *buffer, int buffer_size, int64_t time_ms)
{
	if (buffer_size >= 40 && le32(buffer + 4) == 40) {
		uint32_t channels = le16(buffer + 8), bits = le16(buffer + 10), rate = le32(buffer + 12);
		uint32_t frames = le32(buffer + 16);
		int64_t f = time_ms * rate / 1000;
		if (f > frames) f = frames;
		return (int)(40 + f * channels * (bits / 8));
	}
	if (buffer_size >= 12 && memcmp(buffer, "RIFF", 4) == 0 && memcmp(buffer + 8, "WAVE", 4) == 0) {
		uint32_t rate = 0, block = 0;
		int p = 12;
		while (p + 8 <= buffer_size) {
			uint32_t size = le32(buffer + p + 4);
			if (memcmp(buffer + p, "fmt ", 4) == 0 && p + 24 <= buffer_size) {
				rate = le32(buffer + p + 12);
				block = le16(buffer + p + 20);
			} else if (memcmp(buffer + p, "data", 4) == 0 && rate > 0) {
				int64_t bytes = time_ms * rate / 1000 * block;
				if (bytes > size) bytes = size;
				return (int)(p + 8 + bytes);
			}
			p += 8 + size + (size & 1);
		}
	}
	return -1;
}

/* Read rate (bytes per second) and seek time (seconds) of the media, by PlatformType value. */
static void media(int platform, double *rate, double *seek)
{
	switch (platform) {
	case 1: *rate = 50e6; *seek = 0.010; break;        /* WINDOWS */
	case 4: case 6: *rate = 9e6; *seek = 0.200; break; /* PS3, PSP */
	default: *rate = 20e6; *seek = 0.050; break;
	}
}

int CalculateBufferingTimePlatformDepends(int platform, uint32_t num_stream, float total_drain_bps, float *prefetchTime)
{
	double rate, seek;
	media(platform, &rate, &seek);
	double drain = total_drain_bps / 8.0;
	if (drain >= rate) return -1;
	*prefetchTime = (float)(num_stream * seek * rate / (rate - drain) * 1000.0);
	return 0;
}
