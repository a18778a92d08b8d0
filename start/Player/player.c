/* The start's player executable: as a Windows player is an executable in its install folder that
 * hosts the Mono runtime, this small native program hosts Mono (libmono-2.0) and runs the start
 * (Start.exe, in the folder above its own) with the arguments it was given. The program then sees
 * this executable as its process's main module (Process.GetCurrentProcess().MainModule), so the
 * install folder it reads is this one's folder (Player/), not the one mono lives in. Built with gcc
 * by Start.csproj into the start's output folder's Player/ folder. */
#include <limits.h>
#include <locale.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/environment.h>
#include <mono/metadata/mono-config.h>

int main(int argc, char **argv)
{
    char self[PATH_MAX], folder[PATH_MAX], start[PATH_MAX], path[PATH_MAX + 16];
    ssize_t n = readlink("/proc/self/exe", self, sizeof self - 1);
    if (n <= 0) { perror("player: /proc/self/exe"); return 1; }
    self[n] = 0;
    /* the start's folder: the parent of the player's own folder */
    snprintf(path, sizeof path, "%s", self);
    char *slash = strrchr(path, '/');
    if (!slash) return 1;
    *slash = 0;
    strncat(path, "/..", sizeof path - strlen(path) - 1);
    if (!realpath(path, folder)) { perror("player: start folder"); return 1; }
    snprintf(start, sizeof start, "%s/Start.exe", folder);
    if (access(start, R_OK) != 0) { fprintf(stderr, "player: no %s\n", start); return 1; }

    /* the person's locale (its character set: typed text is UTF-8), as mono's own launcher takes it */
    setlocale(LC_ALL, "");
    mono_config_parse(NULL);
    MonoDomain *domain = mono_jit_init_version("Start", "v4.0.30319");
    /* the start's folder is the application's base: its assemblies and their .config files are there */
    snprintf(path, sizeof path, "%s/Start.exe.config", folder);
    mono_domain_set_config(domain, folder, path);
    MonoAssembly *assembly = mono_domain_assembly_open(domain, start);
    if (!assembly) { fprintf(stderr, "player: cannot load %s\n", start); return 1; }

    char **args = malloc(sizeof(char *) * (argc + 1));
    args[0] = start;
    for (int i = 1; i < argc; i++) args[i] = argv[i];
    args[argc] = NULL;
    int rc = mono_jit_exec(domain, assembly, argc, args);
    mono_jit_cleanup(domain);
    free(args);
    return rc != 0 ? rc : mono_environment_exitcode_get();
}
