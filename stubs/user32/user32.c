/* Headless stand-in for the three Windows user32.dll calls the game makes (not Windows): there is
   one window, and its title and position are printed instead of shown. */
#include <stdio.h>
#include <stdint.h>

void *FindWindow(const char *className, const char *windowName)
{
    return (void *)1;
}

int SetWindowPos(void *hwnd, int insertAfter, int x, int y, int cx, int cy, int flags)
{
    printf("Window moved to %d,%d\n", x, y);
    fflush(stdout);
    return 1;
}

int SetWindowText(void *hwnd, const uint16_t *text)
{
    printf("Window title: ");
    for (; *text; text++)
    {
        uint16_t c = *text;
        if (c < 0x80)
            putchar(c);
        else if (c < 0x800)
            printf("%c%c", 0xC0 | (c >> 6), 0x80 | (c & 0x3F));
        else
            printf("%c%c%c", 0xE0 | (c >> 12), 0x80 | ((c >> 6) & 0x3F), 0x80 | (c & 0x3F));
    }
    putchar('\n');
    fflush(stdout);
    return 1;
}
