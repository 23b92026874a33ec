/*
 * Stand-in for mscoree.dll, the .NET host's library, which Mono on Linux does not have.
 * Built as libmscoree.so and laid beside the program, where Mono finds it for
 * [DllImport("mscoree.dll")]. It exports only GetCORSystemDirectory, answered from the
 * mscorlib.dll that the running Mono runtime loaded.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <iconv.h>
#include <string.h>

#define E_FAIL 0x80004005
#define E_INSUFFICIENT_BUFFER 0x8007007A

/* Copies the folder of the running runtime's mscorlib.dll, ending in its separator, into the
 * caller's UTF-16 buffer of bufferLength characters; length gets the characters written, the
 * terminating zero included. */
int GetCORSystemDirectory(char *buffer, int bufferLength, int *length)
{
	void *(*get_corlib)(void) = (void *(*)(void))dlsym(RTLD_DEFAULT, "mono_get_corlib");
	const char *(*get_filename)(void *) = (const char *(*)(void *))dlsym(RTLD_DEFAULT, "mono_image_get_filename");
	if (get_corlib == NULL || get_filename == NULL)
		return (int)E_FAIL;

	const char *path = get_filename(get_corlib());
	const char *slash = (path == NULL) ? NULL : strrchr(path, '/');
	if (slash == NULL)
		return (int)E_FAIL;
	if (bufferLength < 1)
		return (int)E_INSUFFICIENT_BUFFER;

	/* the folder is UTF-8; convert it, leaving room for the terminating zero */
	char *in = (char *)path, *out = buffer;
	size_t inLeft = (size_t)(slash - path) + 1, outLeft = (size_t)(bufferLength - 1) * 2;
	iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
	if (cd == (iconv_t)-1)
		return (int)E_FAIL;
	size_t done = iconv(cd, &in, &inLeft, &out, &outLeft);
	int error = errno;
	iconv_close(cd);
	if (done == (size_t)-1)
		return (int)(error == E2BIG ? E_INSUFFICIENT_BUFFER : E_FAIL);

	out[0] = out[1] = 0;
	*length = (int)((out - buffer) / 2) + 1;
	return 0;
}
