/* Stand-in for the Windows print spooler (winspool.drv) and the printer behind it.
   It exports what PrintAPI declares; the bytes of a document land in a file: the
   DOCINFO's pOutputFile when one is given, else "<printer name>.prn" in the working directory. */
#include <stdio.h>
#include <stdlib.h>
#include <uchar.h>

typedef struct
{
	char16_t *pDocName;
	char16_t *pOutputFile;
	char16_t *pDataType;
} DOCINFO;

typedef struct
{
	char name[1024];
	FILE *file;
} Printer;

/* a UTF-16 string of the marshaller as UTF-8 */
static void to_utf8(const char16_t *text, char *out, size_t size)
{
	size_t n = 0;
	for (; *text && n + 4 < size; text++)
	{
		unsigned long c = *text;
		if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
		if (c < 0x80)
			out[n++] = (char)c;
		else if (c < 0x800)
			out[n++] = 0xC0 | c >> 6;
		else if (c < 0x10000)
			out[n++] = 0xE0 | c >> 12, out[n++] = 0x80 | (c >> 6 & 0x3F);
		else
			out[n++] = 0xF0 | c >> 18, out[n++] = 0x80 | (c >> 12 & 0x3F), out[n++] = 0x80 | (c >> 6 & 0x3F);
		if (c >= 0x80)
			out[n++] = 0x80 | (c & 0x3F);
	}
	out[n] = 0;
}

long OpenPrinter(const char16_t *pPrinterName, void **phPrinter, int pDefault)
{
	Printer *printer = calloc(1, sizeof(Printer));
	to_utf8(pPrinterName, printer->name, sizeof printer->name);
	*phPrinter = printer;
	return 1;
}

long StartDocPrinter(Printer *hPrinter, int Level, const DOCINFO *pDocInfo)
{
	char path[1024 + 4];
	if (pDocInfo->pOutputFile)
		to_utf8(pDocInfo->pOutputFile, path, sizeof path);
	else
		snprintf(path, sizeof path, "%s.prn", hPrinter->name);
	hPrinter->file = fopen(path, "wb");
	return hPrinter->file != NULL;
}

long StartPagePrinter(Printer *hPrinter)
{
	return hPrinter->file != NULL;
}

long WritePrinter(Printer *hPrinter, const void *data, int buf, int *pcWritten)
{
	*pcWritten = hPrinter->file ? (int)fwrite(data, 1, buf, hPrinter->file) : 0;
	return *pcWritten == buf;
}

long EndPagePrinter(Printer *hPrinter)
{
	return hPrinter->file != NULL;
}

long EndDocPrinter(Printer *hPrinter)
{
	int closed = hPrinter->file && fclose(hPrinter->file) == 0;
	hPrinter->file = NULL;
	return closed;
}

long ClosePrinter(Printer *hPrinter)
{
	if (hPrinter->file)
		fclose(hPrinter->file);
	free(hPrinter);
	return 1;
}
