/* Stand-in for the slicing engine SliceEngine.dll (an engine that cannot be had here). */
#include <stdbool.h>
#include <stdint.h>

typedef void (*slice_callback)(int val, int max_val, int E);

static slice_callback callback = 0;

void RegCallback(slice_callback cb)
{
    callback = cb;
}

bool run(const uint16_t *meshPath, int numMesh, const uint16_t *profilePath, const uint16_t *machinePath,
         const uint16_t *startEndPath, const uint16_t *gcodePath)
{
    if (callback)
        callback(0, 0, 100);
    return false;
}

bool stopEngine(void)
{
    return true;
}
