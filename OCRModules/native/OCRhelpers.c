/*
 * libOCRhelpers: the native image helpers that OCRModules.ClassOCRhelpers calls through
 * OCRhelpersLib: horizontal and vertical line detection, table (grid) detection, stamp detection,
 * template matching of one image in another, and contrast/brightness/grey modification.
 * Images are read and written with Leptonica. Each detector writes its result as JSON (UTF-8,
 * zero-terminated) into the caller's buffer:
 *   lines:  {"cols":0,"rows":0,"Tables":[],"Lines":[{"X1":..,"Y1":..,"X2":..,"Y2":..},...]}
 *   tables: {"cols":..,"rows":..,"Tables":[{"X","Y","Width","Height","Angles":[{"X","Y"},...]}],"Lines":[]}
 *           (the Angles are the grid crossings, relative to the table's top-left corner)
 *   match and stamps: {"CountMatches":..,"CountStamps":..,"Rects":[{"X","Y","Width","Height"},...]}
 * The return value is the length of the JSON written, or -1 when the image can't be read.
 */
#include <leptonica/allheaders.h>
#include <math.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- JSON output into the caller's buffer ---- */

typedef struct { char *buf; int size; int len; } Out;

static void out_printf(Out *o, const char *fmt, ...)
{
    if (o->size <= 0) return;
    va_list ap;
    va_start(ap, fmt);
    int room = o->size - o->len;
    int n = room > 0 ? vsnprintf(o->buf + o->len, room, fmt, ap) : 0;
    va_end(ap);
    if (n > 0) o->len += (n < room) ? n : room - 1;
}

static void out_rect(Out *o, int first, int x, int y, int w, int h)
{
    out_printf(o, "%s{\"X\":%d,\"Y\":%d,\"Width\":%d,\"Height\":%d}", first ? "" : ",", x, y, w, h);
}

/* ---- image reading ---- */

/* The image, with any transparent part laid over white (as a page's background). */
static PIX *read_image(const char *file)
{
    PIX *pix = pixRead(file);
    if (pix && pixGetSpp(pix) == 4)
    {
        PIX *blended = pixAlphaBlendUniform(pix, 0xffffff00);
        pixDestroy(&pix);
        pix = blended;
    }
    return pix;
}

static PIX *read_gray(const char *file)
{
    PIX *pix = read_image(file);
    if (!pix) return NULL;
    PIX *gray = pixConvertTo8(pix, 0);
    pixDestroy(&pix);
    return gray;
}

/* Dark pixels (ink) of the page as a 1 bpp image. */
static PIX *read_ink(const char *file, int *pw, int *ph)
{
    PIX *gray = read_gray(file);
    if (!gray) return NULL;
    pixGetDimensions(gray, pw, ph, NULL);
    PIX *bin = pixConvertTo1(gray, 160);
    pixDestroy(&gray);
    return bin;
}

/* Mean row (horizontal) or column (vertical) of the set pixels of mask in the band of the box
 * from offset `from` and `count` pixels long along the line. */
static double band_center(PIX *mask, int x, int y, int w, int h, int vertical, int from, int count)
{
    l_uint32 *data = pixGetData(mask);
    int wpl = pixGetWpl(mask);
    double sum = 0;
    long n = 0;
    for (int i = from; i < from + count; i++)
    {
        for (int j = 0; j < (vertical ? w : h); j++)
        {
            int px = vertical ? x + j : x + i;
            int py = vertical ? y + i : y + j;
            if (GET_DATA_BIT(data + py * wpl, px))
            {
                sum += j;
                n++;
            }
        }
    }
    return n ? sum / n : (vertical ? w : h) / 2.0;
}

/* Keeps only the runs of ink at least `size` long in the line's direction. */
static PIX *line_mask(PIX *ink, int size, int vertical)
{
    if (size < 2) size = 2;
    return vertical ? pixOpenBrick(NULL, ink, 1, size) : pixOpenBrick(NULL, ink, size, 1);
}

/* One line per connected piece of the mask, its ends at the piece's ends along the line and at
 * the mean of its pixels across the line there, so a slanted line keeps its slant. */
static void write_lines(Out *o, PIX *mask, int vertical)
{
    BOXA *boxa = pixConnComp(mask, NULL, 8);
    int n = boxa ? boxaGetCount(boxa) : 0;
    out_printf(o, "{\"cols\":0,\"rows\":0,\"Tables\":[],\"Lines\":[");
    for (int i = 0; i < n; i++)
    {
        int x, y, w, h;
        boxaGetBoxGeometry(boxa, i, &x, &y, &w, &h);
        int len = vertical ? h : w;
        int k = len / 20;
        if (k < 1) k = 1;
        if (k > 20) k = 20;
        double c1 = band_center(mask, x, y, w, h, vertical, 0, k);
        double c2 = band_center(mask, x, y, w, h, vertical, len - k, k);
        if (vertical)
            out_printf(o, "%s{\"X1\":%d,\"Y1\":%d,\"X2\":%d,\"Y2\":%d}", i ? "," : "", x + (int)lround(c1), y, x + (int)lround(c2), y + h - 1);
        else
            out_printf(o, "%s{\"X1\":%d,\"Y1\":%d,\"X2\":%d,\"Y2\":%d}", i ? "," : "", x, y + (int)lround(c1), x + w - 1, y + (int)lround(c2));
    }
    out_printf(o, "]}");
    boxaDestroy(&boxa);
}

static int lines_detect(const char *fileImage, int cellScale, char *buffer, int size, int vertical)
{
    Out o = { buffer, size, 0 };
    if (size > 0) buffer[0] = 0;
    int w, h;
    PIX *ink = read_ink(fileImage, &w, &h);
    if (!ink) return -1;
    if (cellScale < 1) cellScale = 1;
    PIX *mask = line_mask(ink, (vertical ? h : w) / cellScale, vertical);
    write_lines(&o, mask, vertical);
    pixDestroy(&mask);
    pixDestroy(&ink);
    return o.len;
}

/* Lines at least 1/horizCellScale of the page width long. */
EXPORT int HorizLinesDetect(const char *fileImage, int horizCellScale, char *buffer, int size)
{
    return lines_detect(fileImage, horizCellScale, buffer, size, 0);
}

/* Lines at least 1/vertCellScale of the page height long. */
EXPORT int VertLinesDetect(const char *fileImage, int vertCellScale, char *buffer, int size)
{
    return lines_detect(fileImage, vertCellScale, buffer, size, 1);
}

/* ---- tables ---- */

static int cmp_int(const void *a, const void *b)
{
    return *(const int *)a - *(const int *)b;
}

/* Number of distinct values, values closer than tol counting as one. */
static int count_distinct(int *v, int n, int tol)
{
    if (n == 0) return 0;
    qsort(v, n, sizeof(int), cmp_int);
    int count = 1;
    for (int i = 1; i < n; i++)
        if (v[i] - v[i - 1] > tol) count++;
    return count;
}

/* A table is a connected grid of horizontal lines (1/horizCellScale of the width at least) and
 * vertical ones (1/vertCellScale of the height) with at least two crossings each way; its
 * Angles are the crossings. cols/rows count the cells of the largest table. */
EXPORT int TableDetect(const char *fileImage, int horizCellScale, int vertCellScale, char *buffer, int size)
{
    Out o = { buffer, size, 0 };
    if (size > 0) buffer[0] = 0;
    int w, h;
    PIX *ink = read_ink(fileImage, &w, &h);
    if (!ink) return -1;
    if (horizCellScale < 1) horizCellScale = 1;
    if (vertCellScale < 1) vertCellScale = 1;
    PIX *hmask = line_mask(ink, w / horizCellScale, 0);
    PIX *vmask = line_mask(ink, h / vertCellScale, 1);
    PIX *grid = pixOr(NULL, hmask, vmask);
    PIX *gridd = pixDilateBrick(NULL, grid, 3, 3);
    PIX *hd = pixDilateBrick(NULL, hmask, 5, 5);
    PIX *vd = pixDilateBrick(NULL, vmask, 5, 5);
    PIX *cross = pixAnd(NULL, hd, vd);
    BOXA *tables = pixConnComp(gridd, NULL, 8);
    BOXA *crosses = pixConnComp(cross, NULL, 8);
    int nt = tables ? boxaGetCount(tables) : 0;
    int nc = crosses ? boxaGetCount(crosses) : 0;
    int *cx = malloc(sizeof(int) * (nc + 1)), *cy = malloc(sizeof(int) * (nc + 1));
    int *xs = malloc(sizeof(int) * (nc + 1)), *ys = malloc(sizeof(int) * (nc + 1));
    for (int j = 0; j < nc; j++)
    {
        int x, y, bw, bh;
        boxaGetBoxGeometry(crosses, j, &x, &y, &bw, &bh);
        cx[j] = x + bw / 2;
        cy[j] = y + bh / 2;
    }
    int cols = 0, rows = 0, largest = 0, first = 1;
    out_printf(&o, "{\"Tables\":[");
    for (int i = 0; i < nt; i++)
    {
        int tx, ty, tw, th, m = 0;
        boxaGetBoxGeometry(tables, i, &tx, &ty, &tw, &th);
        for (int j = 0; j < nc; j++)
            if (cx[j] >= tx && cx[j] < tx + tw && cy[j] >= ty && cy[j] < ty + th)
            {
                xs[m] = cx[j];
                ys[m] = cy[j];
                m++;
            }
        int nx = count_distinct(xs, m, 5), ny = count_distinct(ys, m, 5);
        if (nx < 2 || ny < 2) continue;
        /* the dilation above widened the box by one pixel each way */
        tx += 1; ty += 1; tw -= 2; th -= 2;
        out_printf(&o, "%s{\"X\":%d,\"Y\":%d,\"Width\":%d,\"Height\":%d,\"Angles\":[", first ? "" : ",", tx, ty, tw, th);
        int firstAngle = 1;
        for (int j = 0; j < nc; j++)
            if (cx[j] >= tx - 1 && cx[j] < tx + tw + 1 && cy[j] >= ty - 1 && cy[j] < ty + th + 1)
            {
                out_printf(&o, "%s{\"X\":%d,\"Y\":%d}", firstAngle ? "" : ",", cx[j] - tx, cy[j] - ty);
                firstAngle = 0;
            }
        out_printf(&o, "]}");
        first = 0;
        if (tw * th > largest)
        {
            largest = tw * th;
            cols = nx - 1;
            rows = ny - 1;
        }
    }
    out_printf(&o, "],\"Lines\":[],\"cols\":%d,\"rows\":%d}", cols, rows);
    free(cx); free(cy); free(xs); free(ys);
    boxaDestroy(&tables); boxaDestroy(&crosses);
    pixDestroy(&cross); pixDestroy(&hd); pixDestroy(&vd); pixDestroy(&gridd);
    pixDestroy(&grid); pixDestroy(&hmask); pixDestroy(&vmask); pixDestroy(&ink);
    return o.len;
}

/* ---- stamps ---- */

/* Whether the pixel is coloured ink of the colour asked for: "blue" (blue to violet), "red",
 * "green", or anything else ("auto") for blue or red, the colours stamps are made in. */
static int stamp_pixel(int r, int g, int b, const char *color)
{
    int max = r > g ? (r > b ? r : b) : (g > b ? g : b);
    int min = r < g ? (r < b ? r : b) : (g < b ? g : b);
    if (max < 60 || max - min < 50 || (max - min) * 100 < max * 25) return 0;
    double hue;
    double d = max - min;
    if (max == r) hue = fmod(60.0 * (g - b) / d + 360.0, 360.0);
    else if (max == g) hue = 60.0 * (b - r) / d + 120.0;
    else hue = 60.0 * (r - g) / d + 240.0;
    int blue = hue >= 190 && hue <= 300;
    int red = hue <= 20 || hue >= 320;
    int green = hue >= 80 && hue <= 170;
    if (strcmp(color, "blue") == 0 || strcmp(color, "violet") == 0) return blue;
    if (strcmp(color, "red") == 0) return red;
    if (strcmp(color, "green") == 0) return green;
    return blue || red;
}

typedef struct { int x, y, w, h; } Rect;

static int cmp_area_desc(const void *a, const void *b)
{
    const Rect *ra = a, *rb = b;
    return rb->w * rb->h - ra->w * ra->h;
}

/* Coloured marks of at least 1/20 of the page's shorter side, those inside a larger one left out; a
 * "circle" must be about as wide as high. Largest first. */
EXPORT int StampDetect(const char *fileImage, const char *colorStamp, const char *typeStamp, char *buffer, int size)
{
    Out o = { buffer, size, 0 };
    if (size > 0) buffer[0] = 0;
    PIX *pix0 = read_image(fileImage);
    if (!pix0) return -1;
    PIX *pix = pixConvertTo32(pix0);
    pixDestroy(&pix0);
    int w, h;
    pixGetDimensions(pix, &w, &h, NULL);
    PIX *mask = pixCreate(w, h, 1);
    l_uint32 *src = pixGetData(pix), *dst = pixGetData(mask);
    int swpl = pixGetWpl(pix), dwpl = pixGetWpl(mask);
    const char *color = colorStamp ? colorStamp : "";
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            l_int32 r, g, b;
            extractRGBValues(src[y * swpl + x], &r, &g, &b);
            if (stamp_pixel(r, g, b, color)) SET_DATA_BIT(dst + y * dwpl, x);
        }
    int minSide = (w < h ? w : h) / 20;
    int join = (w < h ? w : h) / 100;
    if (join < 3) join = 3;
    PIX *closed = pixCloseBrick(NULL, mask, join, join);
    BOXA *boxa = pixConnComp(closed, NULL, 8);
    int n = boxa ? boxaGetCount(boxa) : 0, m = 0;
    Rect *rects = malloc(sizeof(Rect) * (n + 1));
    int circle = typeStamp && strcmp(typeStamp, "circle") == 0;
    for (int i = 0; i < n; i++)
    {
        Rect r;
        boxaGetBoxGeometry(boxa, i, &r.x, &r.y, &r.w, &r.h);
        if (r.w < minSide || r.h < minSide) continue;
        if (circle && (r.w * 10 < r.h * 7 || r.h * 10 < r.w * 7)) continue;
        rects[m++] = r;
    }
    qsort(rects, m, sizeof(Rect), cmp_area_desc);
    /* a ring or text inside a larger mark is part of that stamp */
    int kept = 0;
    for (int i = 0; i < m; i++)
    {
        int inside = 0;
        for (int j = 0; j < kept && !inside; j++)
            inside = rects[i].x >= rects[j].x && rects[i].y >= rects[j].y &&
                     rects[i].x + rects[i].w <= rects[j].x + rects[j].w && rects[i].y + rects[i].h <= rects[j].y + rects[j].h;
        if (!inside) rects[kept++] = rects[i];
    }
    m = kept;
    out_printf(&o, "{\"CountMatches\":%d,\"CountStamps\":%d,\"Rects\":[", m, m);
    for (int i = 0; i < m; i++) out_rect(&o, i == 0, rects[i].x, rects[i].y, rects[i].w, rects[i].h);
    out_printf(&o, "]}");
    free(rects);
    boxaDestroy(&boxa);
    pixDestroy(&closed); pixDestroy(&mask); pixDestroy(&pix);
    return o.len;
}

/* ---- template matching ---- */

typedef struct { int w, h; float *p; } Gray;

static Gray gray_from_pix(PIX *pix8)
{
    Gray g;
    pixGetDimensions(pix8, &g.w, &g.h, NULL);
    g.p = malloc(sizeof(float) * g.w * g.h);
    l_uint32 *data = pixGetData(pix8);
    int wpl = pixGetWpl(pix8);
    for (int y = 0; y < g.h; y++)
        for (int x = 0; x < g.w; x++)
            g.p[y * g.w + x] = GET_DATA_BYTE(data + y * wpl, x);
    return g;
}

/* Box average over f x f blocks. */
static Gray gray_shrink(Gray s, int f)
{
    Gray g = { s.w / f, s.h / f, NULL };
    g.p = malloc(sizeof(float) * (g.w * g.h + 1));
    for (int y = 0; y < g.h; y++)
        for (int x = 0; x < g.w; x++)
        {
            float sum = 0;
            for (int j = 0; j < f; j++)
                for (int i = 0; i < f; i++) sum += s.p[(y * f + j) * s.w + x * f + i];
            g.p[y * g.w + x] = sum / (f * f);
        }
    return g;
}

/* Similarity (1 = same) of template t placed at (x, y) of image s, by OpenCV's normed methods:
 * 0/1 squared difference, 2/3 cross correlation, 4/5 (and any other) correlation coefficient. */
static double match_score(Gray s, Gray t, int x, int y, int method)
{
    double st = 0, ss = 0, stt = 0, sss = 0, sst = 0, sqd = 0;
    int n = t.w * t.h;
    for (int j = 0; j < t.h; j++)
    {
        const float *row = s.p + (y + j) * s.w + x, *trow = t.p + j * t.w;
        for (int i = 0; i < t.w; i++)
        {
            double a = row[i], b = trow[i];
            ss += a; st += b; sss += a * a; stt += b * b; sst += a * b;
            sqd += (a - b) * (a - b);
        }
    }
    if (method == 0 || method == 1)
    {
        double norm = sqrt(sss * stt);
        return norm > 0 ? 1.0 - sqd / norm : (sqd == 0 ? 1.0 : 0.0);
    }
    if (method == 2 || method == 3)
    {
        double norm = sqrt(sss * stt);
        return norm > 0 ? sst / norm : (sss == stt ? 1.0 : 0.0);
    }
    double va = sss - ss * ss / n, vb = stt - st * st / n, cov = sst - ss * st / n;
    if (va < 1e-6 || vb < 1e-6)
    {
        /* a flat area: alike only if the template is flat too and of the same shade */
        double d = fabs(ss / n - st / n);
        return (va < 1e-6 && vb < 1e-6) ? 1.0 - d / 255.0 : 0.0;
    }
    return cov / sqrt(va * vb);
}

static int cmp_row_major(const void *a, const void *b)
{
    const Rect *ra = a, *rb = b;
    return ra->y != rb->y ? ra->y - rb->y : ra->x - rb->x;
}

typedef struct { int x, y; double score; } Hit;

static int cmp_hit_desc(const void *a, const void *b)
{
    const Hit *ha = a, *hb = b;
    return ha->score < hb->score ? 1 : ha->score > hb->score ? -1 : 0;
}

/* Every place where the small image stands in the big one with a similarity of at least
 * percent (0..100), overlapping places counted once, in reading order (top to bottom, left to
 * right). The search runs first on both images shrunk, then at full size around what it found. */
EXPORT int MatchImages(const char *fileBigImage, const char *fileSmallImage, int compareType, float percent, char *buffer, int size)
{
    Out o = { buffer, size, 0 };
    if (size > 0) buffer[0] = 0;
    PIX *pb = read_gray(fileBigImage), *ps = read_gray(fileSmallImage);
    if (!pb || !ps)
    {
        pixDestroy(&pb); pixDestroy(&ps);
        return -1;
    }
    Gray big = gray_from_pix(pb), small = gray_from_pix(ps);
    pixDestroy(&pb); pixDestroy(&ps);
    double need = percent / 100.0;
    int cap = 0, count = 0, m = 0;
    Hit *hits = NULL;
    Rect *rects = NULL;
    if (small.w <= big.w && small.h <= big.h && small.w > 0 && small.h > 0)
    {
        int f = 1;
        while (f < 8 && small.w / (f * 2) >= 8 && small.h / (f * 2) >= 8) f *= 2;
        Gray bs = f > 1 ? gray_shrink(big, f) : big, ts = f > 1 ? gray_shrink(small, f) : small;
        double coarseNeed = f > 1 ? need - 0.15 : need;
        for (int y = 0; y + ts.h <= bs.h; y++)
            for (int x = 0; x + ts.w <= bs.w; x++)
            {
                double coarse = match_score(bs, ts, x, y, compareType);
                if (coarse < coarseNeed) continue;
                if (count == cap)
                {
                    cap = cap ? cap * 2 : 1024;
                    hits = realloc(hits, sizeof(Hit) * cap);
                }
                Hit hit = { x * f, y * f, coarse };
                hits[count++] = hit;
            }
        /* best first; a place taken by one looked at before is not looked at again */
        qsort(hits, count, sizeof(Hit), cmp_hit_desc);
        unsigned char *taken = calloc((size_t)big.w * big.h, 1);
        rects = malloc(sizeof(Rect) * (count + 1));
        for (int i = 0; i < count; i++)
        {
            if (taken[(size_t)hits[i].y * big.w + hits[i].x]) continue;
            Hit best = hits[i];
            if (f > 1)
            {
                /* the best full-size place around the shrunk one */
                best.score = -2;
                for (int yy = hits[i].y - f; yy <= hits[i].y + f; yy++)
                    for (int xx = hits[i].x - f; xx <= hits[i].x + f; xx++)
                    {
                        if (xx < 0 || yy < 0 || xx + small.w > big.w || yy + small.h > big.h) continue;
                        double sc = match_score(big, small, xx, yy, compareType);
                        if (sc > best.score) { best.x = xx; best.y = yy; best.score = sc; }
                    }
            }
            int found = best.score >= need && !taken[(size_t)best.y * big.w + best.x];
            if (found)
            {
                Rect r = { best.x, best.y, small.w, small.h };
                rects[m++] = r;
            }
            /* a match takes every place overlapping it; a miss, those within half its size */
            int rw = found ? small.w : small.w / 2 + 1, rh = found ? small.h : small.h / 2 + 1;
            for (int yy = best.y - rh + 1; yy < best.y + rh; yy++)
                for (int xx = best.x - rw + 1; xx < best.x + rw; xx++)
                    if (xx >= 0 && yy >= 0 && xx < big.w && yy < big.h) taken[(size_t)yy * big.w + xx] = 1;
        }
        free(taken);
        if (f > 1) { free(bs.p); free(ts.p); }
    }
    qsort(rects, m, sizeof(Rect), cmp_row_major);
    out_printf(&o, "{\"CountMatches\":%d,\"CountStamps\":0,\"Rects\":[", m);
    for (int i = 0; i < m; i++) out_rect(&o, i == 0, rects[i].x, rects[i].y, rects[i].w, rects[i].h);
    out_printf(&o, "]}");
    free(rects); free(hits); free(big.p); free(small.p);
    return o.len;
}

/* ---- image modification ---- */

/* Each channel becomes contrast * value + brightness (clamped to 0..255); GRAY != 0 writes the
 * result in grey. The format follows fileImageResult's extension. 0 on success, -1 otherwise. */
EXPORT int ModifyImage(const char *fileImage, const char *fileImageResult, double contrast, double brightness, int GRAY)
{
    PIX *pix0 = read_image(fileImage);
    if (!pix0) return -1;
    PIX *pix = pixConvertTo32(pix0);
    pixDestroy(&pix0);
    int w, h;
    pixGetDimensions(pix, &w, &h, NULL);
    l_uint32 *data = pixGetData(pix);
    int wpl = pixGetWpl(pix);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            l_int32 c[3];
            extractRGBValues(data[y * wpl + x], &c[0], &c[1], &c[2]);
            for (int k = 0; k < 3; k++)
            {
                double v = contrast * c[k] + brightness;
                c[k] = v < 0 ? 0 : v > 255 ? 255 : (int)lround(v);
            }
            composeRGBPixel(c[0], c[1], c[2], &data[y * wpl + x]);
        }
    PIX *outPix = GRAY ? pixConvertRGBToLuminance(pix) : pixClone(pix);
    int rc = pixWriteImpliedFormat(fileImageResult, outPix, 95, 0) == 0 ? 0 : -1;
    pixDestroy(&outPix);
    pixDestroy(&pix);
    return rc;
}
