/* Stand-in for Windows' kernel32 (Windows is a host here): the library calls that Tools.cs imports,
   handed on to dlopen, dlsym and dlclose. */
#include <dlfcn.h>

void *LoadLibraryA(const char *fileName)
{
    return dlopen(fileName, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *procName)
{
    return dlsym(module, procName);
}

int FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}
