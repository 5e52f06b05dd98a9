/* Stand-in for the outside native library CriSamplingRateConverter.dll (a sampling-rate converter),
 * loaded by 002_VellaNia/src/BrireRen/Converters/SamplingRateConverter.cs through DllImport.
 * The 17 src* functions with the signatures of those imports (buffers of double, as the imports pass).
 * The conversion is a plain linear interpolation: output frame k takes the input at k * ifreq / ofreq.
 * srcConvert returns the frames whose two neighbours have arrived; srcFlush returns the rest, so the
 * total is round(input frames * ofreq / ifreq). Output buffers belong to the converter. */
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef struct {
	int32_t ifreq, ofreq, quality;
	int64_t memsize;
	int64_t in_count;   /* input frames received */
	int64_t out_count;  /* output frames produced */
	double last;        /* input frame in_count - 1 */
	double *obuf;
	int32_t ocap;
} srconv;

int srcGetLibraryName(char *name) { strcpy(name, "CriSamplingRateConverter (stand-in, linear)"); return 0; }
int srcGetLibraryVersion(char *version) { strcpy(version, "1.0.0"); return 0; }
int srcInitialize(void) { return 0; }
int srcFinalize(void) { return 0; }

int srcCreateSRateConverter(srconv **p)
{
	*p = calloc(1, sizeof(srconv));
	(*p)->ifreq = (*p)->ofreq = 48000;
	(*p)->quality = 3;
	return *p ? 0 : -1;
}

int srcCloneSRateConverter(srconv *s, srconv **p)
{
	*p = malloc(sizeof(srconv));
	**p = *s;
	(*p)->obuf = NULL;
	(*p)->ocap = 0;
	return 0;
}

int srcDestory(srconv *s) { if (s) { free(s->obuf); free(s); } return 0; }
int srcGetMaximumFilterMemorySize(srconv *s, int64_t *n) { *n = s->memsize; return 0; }
int srcSetMaximumFilterMemorySize(srconv *s, int64_t n) { s->memsize = n; return 0; }
int srcSetRate(srconv *s, int32_t ifreq, int32_t ofreq) { if (ifreq <= 0 || ofreq <= 0) return -1; s->ifreq = ifreq; s->ofreq = ofreq; return 0; }
int srcGetRate(srconv *s, int32_t *ifreq, int32_t *ofreq) { *ifreq = s->ifreq; *ofreq = s->ofreq; return 0; }
int srcSetQuality(srconv *s, int32_t q) { s->quality = q; return 0; }
int srcGetQuality(srconv *s, int32_t *q) { *q = s->quality; return 0; }
int srcReset(srconv *s) { s->in_count = s->out_count = 0; s->last = 0; return 0; }

int srcConvertPosition(srconv *s, int64_t ipos, int64_t *opos)
{
	*opos = (int64_t)((double)ipos * s->ofreq / s->ifreq + 0.5);
	return 0;
}

static void reserve(srconv *s, int64_t n)
{
	if (n > s->ocap) { s->ocap = (int32_t)n; s->obuf = realloc(s->obuf, sizeof(double) * n); }
}

/* Value of input frame g, where the current block holds frames start .. start + n - 1. */
static double input_at(srconv *s, const double *buf, int64_t start, int64_t n, int64_t g)
{
	if (g >= start + n) g = start + n - 1;
	if (g < start) return s->last;
	return buf[g - start];
}

static int32_t produce(srconv *s, const double *buf, int64_t start, int64_t n, int64_t limit, int flush)
{
	int32_t count = 0;
	reserve(s, (limit - s->out_count) + 1);
	while (s->out_count < limit) {
		double t = (double)s->out_count * s->ifreq / s->ofreq;
		int64_t i0 = (int64_t)t;
		if (!flush && i0 + 1 >= start + n) break;
		double frac = t - i0;
		double a = input_at(s, buf, start, n, i0), b = input_at(s, buf, start, n, i0 + 1);
		s->obuf[count++] = a + (b - a) * frac;
		s->out_count++;
	}
	return count;
}

void srcConvert(srconv *s, double *ibuf, int32_t ismpl, double **obuf, int32_t *osmpl)
{
	int64_t start = s->in_count;
	int64_t limit = (int64_t)((double)(start + ismpl) * s->ofreq / s->ifreq + 1);
	*osmpl = ismpl > 0 ? produce(s, ibuf, start, ismpl, limit, 0) : 0;
	if (ismpl > 0) { s->last = ibuf[ismpl - 1]; s->in_count += ismpl; }
	*obuf = s->obuf;
}

void srcFlush(srconv *s, double **obuf, int32_t *osmpl)
{
	int64_t total;
	srcConvertPosition(s, s->in_count, &total);
	double one = s->last;
	*osmpl = s->in_count > 0 ? produce(s, &one, s->in_count - 1, 1, total, 1) : 0;
	*obuf = s->obuf;
}
