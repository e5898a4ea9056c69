/* Stand-in for the slicing engine SliceEngine.dll (an engine that cannot be had here): it maps the slice
   profile, the machine profile and the start/end code onto options of Debian's slic3r, runs slic3r and
   reports its progress through the registered callback (E = 10 preparing, 0..3 the stages, 100 done). */
#define _GNU_SOURCE
#include <iconv.h>
#include <locale.h>
#include <poll.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

typedef void (*slice_callback)(int val, int max_val, int E);

static slice_callback callback = 0;
static volatile pid_t child = 0;
static volatile int stopping = 0;

void RegCallback(slice_callback cb)
{
    callback = cb;
}

static void report(int val, int max_val, int E)
{
    if (callback)
        callback(val, max_val, E);
}

/* A UTF-16 path as UTF-8 with backslashes turned into slashes; the caller frees it. */
static char *utf8_path(const uint16_t *s)
{
    size_t n = 0;
    while (s && s[n])
        n++;
    size_t inLeft = n * 2, outLeft = n * 3;
    char *in = (char *)s, *out = calloc(outLeft + 1, 1), *o = out;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &in, &inLeft, &o, &outLeft);
    iconv_close(cd);
    for (o = out; *o; o++)
        if (*o == '\\')
            *o = '/';
    return out;
}

/* The whole text of the file at a UTF-16 path, or NULL; the caller frees it. */
static char *read_file(const uint16_t *wpath)
{
    char *path = utf8_path(wpath);
    FILE *f = fopen(path, "rb");
    free(path);
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    rewind(f);
    char *buf = malloc(n + 1);
    buf[fread(buf, 1, n, f)] = 0;
    fclose(f);
    return buf;
}

/* The value of a profile line "key(unit): value [min max]", or def when the key is missing. */
static double ini(const char *text, const char *key, double def)
{
    size_t len = strlen(key);
    for (const char *l = text; l && *l; l = strchr(l, '\n') ? strchr(l, '\n') + 1 : NULL)
    {
        const char *v = strstr(l, ": "), *end = strchr(l, '\n');
        if (strncmp(l, key, len) == 0 && (l[len] == '(' || l[len] == ':') && v && (!end || v < end))
            return strtod(v + 2, NULL);
    }
    return def;
}

/* Writes text[0..len) to a new temp file named from tmpl; returns 0 on failure. */
static int write_temp(char *tmpl, const char *text, size_t len)
{
    int fd = mkstemp(tmpl);
    if (fd < 0)
        return 0;
    int ok = write(fd, text, len) == (ssize_t)len;
    close(fd);
    return ok;
}

/* The stage of a slic3r status line: slicing 0, perimeters 1, infill/support/skirt/brim 2, export 3. */
static int stage_of(const char *line)
{
    if (strstr(line, "Exporting"))
        return 3;
    if (strstr(line, "infill") || strstr(line, "support") || strstr(line, "skirt") || strstr(line, "brim"))
        return 2;
    return strstr(line, "perimeters") ? 1 : 0;   /* "Infilling layers" and "Processing ..." open slicing */
}

/* Closes the stages before `to` at 100 and opens each next one at 0. */
static void advance(int *cur, int *val, int to)
{
    while (*cur < to)
    {
        if (*cur >= 0)
            report(100, 100, *cur);
        *val = 0;
        report(0, 100, ++*cur);
    }
}

/* Runs slic3r with argv, reporting its stages; true when it exited 0 and wrote the G-code file. */
static int slice(char **argv, const char *gcode)
{
    int fds[2] = { -1, -1 }, cur = -1, val = 0, status = 0;
    pid_t pid = pipe(fds) == 0 ? fork() : -1;
    if (pid == 0)
    {
        dup2(fds[1], 1);
        dup2(fds[1], 2);
        close(fds[0]);
        close(fds[1]);
        execvp("slic3r", argv);
        _exit(127);
    }
    close(fds[1]);
    if (pid < 0)
    {
        close(fds[0]);
        return 0;
    }
    child = pid;
    if (stopping)
        kill(pid, SIGKILL);
    char line[4096], *nl;
    size_t len = 0;
    struct pollfd p = { fds[0], POLLIN, 0 };
    for (;;)
    {
        int r = poll(&p, 1, 250);
        if (r == 0 && cur >= 0 && val < 95)   /* no news: creep on within the stage */
            report(val += (95 - val + 9) / 10, 100, cur);
        if (r <= 0)
            continue;
        ssize_t n = read(fds[0], line + len, sizeof line - 1 - len);
        if (n <= 0)
            break;
        line[len += n] = 0;
        while ((nl = strchr(line, '\n')) || len == sizeof line - 1)
        {
            if (nl)
                *nl = 0;
            if (strncmp(line, "=> ", 3) == 0)
                advance(&cur, &val, stage_of(line));
            else
                fprintf(stderr, "slic3r: %s\n", line);
            size_t used = nl ? (size_t)(nl - line) + 1 : len;
            memmove(line, line + used, len - used + 1);
            len -= used;
        }
    }
    close(fds[0]);
    child = 0;
    struct stat st;
    if (waitpid(pid, &status, 0) != pid || !WIFEXITED(status) || WEXITSTATUS(status) != 0 || stopping
        || stat(gcode, &st) != 0 || st.st_size == 0)
        return 0;
    advance(&cur, &val, 3);
    report(100, 100, 3);
    return 1;
}

int run(const uint16_t *meshPath, int numMesh, const uint16_t *profilePath, const uint16_t *machinePath,
        const uint16_t *startEndPath, const uint16_t *gcodePath)
{
    static const char *patterns[] = { "rectilinear", "grid", "line", "concentric", "honeycomb", "3dhoneycomb" };
    static const char *flavors[] = { "reprap", "reprap", "makerware", "reprap", "mach3", "reprap" };
    locale_t c_locale = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0), old_locale = uselocale(c_locale);
    char *mesh = utf8_path(meshPath), *gcode = utf8_path(gcodePath);
    char *prof = read_file(profilePath), *mach = read_file(machinePath), *code = read_file(startEndPath);
    char stl[4096], startFile[] = "/tmp/sliceengine-start-XXXXXX", endFile[] = "/tmp/sliceengine-end-XXXXXX";
    snprintf(stl, sizeof stl, "%s.STL", mesh);
    stopping = 0;
    report(0, 0, 10);
    unlink(gcode);
    char *start = code ? strstr(code, "[start]") : NULL, *end = code ? strstr(code, "[end]") : NULL;
    int ok = prof && mach && start && end && end > start && numMesh > 0 && access(stl, R_OK) == 0;
    if (ok)
    {
        start = strchr(start, '\n') ? strchr(start, '\n') + 1 : end;
        char *endCode = strchr(end, '\n') ? strchr(end, '\n') + 1 : end + strlen(end);
        ok = write_temp(startFile, start, end > start ? end - start : 0)
            && write_temp(endFile, endCode, strlen(endCode));
    }
    if (ok)
    {
        char num[40][64], *argv[96];
        int argc = 0, nn = 0;
#define ARG(s) (argv[argc++] = (char *)(s))
#define OPT(name, ...) (ARG(name), snprintf(num[nn], sizeof num[nn], __VA_ARGS__), ARG(num[nn++]))
        double lh = ini(prof, "layer_height", 0.2), nz = ini(prof, "nozzle_size", 0.4);
        double sp = ini(prof, "printer_speed", 50);
        double l0 = ini(prof, "layer0_thickness", 0), density = ini(prof, "fill_density", 15);
        double solid = ini(prof, "solid_layer_thickness", 0.8) / lh + 0.5;
        double w = ini(mach, "machine_width", 210), d = ini(mach, "machine_depth", 200);
        /* The profile's overhang angle counts from the vertical, slic3r's threshold from the horizontal. */
        double threshold = 90 - ini(prof, "support_angle", 60);
        int adhesion = (int)ini(prof, "platform_adhesion", 0), support = (int)ini(prof, "support", 0);
        int pattern = (int)ini(prof, "infill_pattern", 0), flavor = (int)ini(mach, "gcode_flavor", 0);
        if (pattern < 0 || pattern > 5 || (density >= 100 && pattern != 3))   /* slic3r fills 100% solid */
            pattern = 0;
        ARG("slic3r"), ARG("--no-gui");
        OPT("--layer-height", "%g", lh);
        OPT("--first-layer-height", "%g", l0 > 0 ? l0 : lh);
        OPT("--nozzle-diameter", "%g", nz);
        OPT("--perimeters", "%d", (int)(ini(prof, "wall_thickness", 0.8) / nz + 0.5));
        OPT("--top-solid-layers", "%d", ini(prof, "solid_top", 1) != 0 ? (int)solid : 0);
        OPT("--bottom-solid-layers", "%d", ini(prof, "solid_bottom", 1) != 0 ? (int)solid : 0);
        OPT("--fill-density", "%g%%", density);
        OPT("--fill-pattern", "%s", patterns[pattern]);
        OPT("--perimeter-speed", "%g", sp);
        OPT("--infill-speed", "%g", sp);
        OPT("--solid-infill-speed", "%g", sp);
        OPT("--support-material-speed", "%g", sp);
        OPT("--travel-speed", "%g", ini(prof, "travel_speed", 100));
        OPT("--first-layer-speed", "%g", ini(prof, "bottom_layer_speed", 20));
        OPT("--temperature", "%g", ini(prof, "print_temperature", 210));
        OPT("--first-layer-temperature", "%g", ini(prof, "print_temperature", 210));
        OPT("--bed-temperature", "%g", ini(prof, "print_bed_temperature", 0));
        OPT("--first-layer-bed-temperature", "%g", ini(prof, "print_bed_temperature", 0));
        if (support != 0)
            ARG("--support-material");
        if (support == 1)
            ARG("--support-material-buildplate-only");
        OPT("--support-material-threshold", "%g", threshold < 1 ? 1 : threshold);
        OPT("--support-material-contact-distance", "%g", ini(prof, "support_z_distance", 0.2));
        OPT("--brim-width", "%g", adhesion == 1 ? ini(prof, "brim_line_count", 10) * nz : 0);
        OPT("--raft-layers", "%d", adhesion == 2 ? 2 + (int)ini(prof, "raft_surface_layers", 2) : 0);
        OPT("--skirts", "%d", (int)ini(prof, "skirt_line_count", 1));
        OPT("--skirt-distance", "%g", ini(prof, "skirt_gap", 3));
        OPT("--retract-length", "%g", ini(prof, "retraction_enable", 1) != 0 ? ini(prof, "retraction_amount", 2) : 0);
        OPT("--retract-speed", "%g", ini(prof, "retraction_speed", 40));
        OPT("--filament-diameter", "%g", ini(prof, "filament_diameter", 1.75));
        OPT("--gcode-flavor", "%s", flavors[flavor >= 0 && flavor < 6 ? flavor : 0]);
        if (flavor == 5)
            ARG("--use-volumetric-e");
        OPT("--bed-shape", "0x0,%gx0,%gx%g,0x%g", w, w, d, d);
        OPT("--print-center", "%g,%g", w / 2, d / 2);
        ARG("--start-gcode"), ARG(startFile), ARG("--end-gcode"), ARG(endFile);
        ARG("-o"), ARG(gcode), ARG(stl), argv[argc] = NULL;
        ok = slice(argv, gcode);
    }
    unlink(startFile), unlink(endFile);
    if (!ok)
        unlink(gcode);
    report(0, 0, 100);
    free(mesh), free(gcode), free(prof), free(mach), free(code);
    uselocale(old_locale);
    freelocale(c_locale);
    return ok;
}

int stopEngine(void)
{
    pid_t pid = child;
    stopping = 1;
    return pid > 0 && kill(pid, SIGKILL) == 0;
}
