/* Stand-in for the Windows shell calls that FileIconImageList makes (shell32.dll's SHGetFileInfo,
   user32.dll's DestroyIcon): Linux has no shell icons, so no icon is given and the program falls
   back to the file image of its own strip. Built as libshell32.so and libuser32.so. */
void *SHGetFileInfo(const void *path, unsigned int attributes, void *info, unsigned int size, unsigned int flags)
{
	return 0;
}

int DestroyIcon(void *icon)
{
	return 0;
}
