/*
 * Stand-in for the three kernel32.dll calls that Talrotro.SmartClient's Win32Import declares, so
 * that FileUtil's hard links and link checks run under Mono on Linux, where no kernel32.dll exists:
 *
 *   CreateHardLinkW            over link(2)
 *   GetFileInformationByHandle over fstat(2) on the descriptor Mono uses as a FileStream's handle,
 *                              filling the volume serial number (st_dev), the file index (st_ino)
 *                              and the link count (st_nlink); the other fields stay zero
 *   CreateFileW                over open(2); POSIX has no share modes, so the share mode is ignored
 *
 * Paths arrive as UTF-16 (CharSet.Unicode) and are passed on as UTF-8. On failure errno is set to
 * the Win32 error code of the POSIX error, because Mono's Marshal.GetLastWin32Error reads errno.
 * Built by .ci/run with gcc into bin/libkernel32stub.so; Talrotro.SmartClient.dll.config maps
 * kernel32.dll to it outside Windows, and LD_LIBRARY_PATH names that bin folder.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define CREATE_NEW 1
#define CREATE_ALWAYS 2
#define OPEN_EXISTING 3
#define OPEN_ALWAYS 4
#define TRUNCATE_EXISTING 5

typedef struct { uint32_t low, high; } FILETIME;

typedef struct {
    uint32_t FileAttributes;
    FILETIME CreationTime, LastAccessTime, LastWriteTime;
    uint32_t VolumeSerialNumber, FileSizeHigh, FileSizeLow, NumberOfLinks, FileIndexHigh, FileIndexLow;
} BY_HANDLE_FILE_INFORMATION;

/* errno to the Win32 error code a Windows caller would see */
static int fail(void)
{
    switch (errno) {
    case ENOENT: errno = 2; break;       /* ERROR_FILE_NOT_FOUND */
    case ENOTDIR: errno = 3; break;      /* ERROR_PATH_NOT_FOUND */
    case EACCES: case EPERM: case EROFS: errno = 5; break; /* ERROR_ACCESS_DENIED */
    case EBADF: errno = 6; break;        /* ERROR_INVALID_HANDLE */
    case EXDEV: errno = 17; break;       /* ERROR_NOT_SAME_DEVICE */
    case EEXIST: errno = 183; break;     /* ERROR_ALREADY_EXISTS */
    case EMLINK: errno = 1142; break;    /* ERROR_TOO_MANY_LINKS */
    default: errno = 87; break;          /* ERROR_INVALID_PARAMETER */
    }
    return 0;
}

/* UTF-16 to a malloc'ed UTF-8 string */
static char *utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    char *out = malloc(n * 3 + 1), *p = out;
    if (!out)
        return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) {
            *p++ = (char)c;
        } else if (c < 0x800) {
            *p++ = (char)(0xC0 | c >> 6);
            *p++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            *p++ = (char)(0xE0 | c >> 12);
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        } else {
            *p++ = (char)(0xF0 | c >> 18);
            *p++ = (char)(0x80 | (c >> 12 & 0x3F));
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return out;
}

int CreateHardLinkW(const uint16_t *fileName, const uint16_t *existingFileName, void *securityAttributes)
{
    (void)securityAttributes;
    char *link_path = utf8(fileName), *existing = utf8(existingFileName);
    int ok = link_path && existing && link(existing, link_path) == 0;
    int err = errno;
    free(link_path);
    free(existing);
    errno = err;
    return ok ? 1 : fail();
}

int GetFileInformationByHandle(intptr_t file, BY_HANDLE_FILE_INFORMATION *info)
{
    struct stat st;
    if (fstat((int)file, &st) != 0)
        return fail();
    memset(info, 0, sizeof *info);
    info->VolumeSerialNumber = (uint32_t)st.st_dev;
    info->FileIndexHigh = (uint32_t)((uint64_t)st.st_ino >> 32);
    info->FileIndexLow = (uint32_t)st.st_ino;
    info->NumberOfLinks = (uint32_t)st.st_nlink;
    return 1;
}

intptr_t CreateFileW(const uint16_t *fileName, uint32_t desiredAccess, uint32_t shareMode, void *securityAttributes,
                     uint32_t creationDisposition, uint32_t flagsAndAttributes, void *templateFile)
{
    (void)shareMode; (void)securityAttributes; (void)flagsAndAttributes; (void)templateFile;
    int flags = (desiredAccess & GENERIC_WRITE) ? ((desiredAccess & GENERIC_READ) ? O_RDWR : O_WRONLY) : O_RDONLY;
    switch (creationDisposition) {
    case CREATE_NEW: flags |= O_CREAT | O_EXCL; break;
    case CREATE_ALWAYS: flags |= O_CREAT | O_TRUNC; break;
    case OPEN_ALWAYS: flags |= O_CREAT; break;
    case TRUNCATE_EXISTING: flags |= O_TRUNC; break;
    case OPEN_EXISTING: break;
    default: errno = EINVAL; fail(); return -1;
    }
    char *path = utf8(fileName);
    int fd = path ? open(path, flags, 0666) : -1;
    int err = errno;
    free(path);
    errno = err;
    if (fd < 0)
        fail();
    return fd;
}
