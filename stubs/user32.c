/*
 * Stand-in for the two user32.dll calls of src/dummy.cs, for machines without the Windows shell.
 * It is not the Windows taskbar: it only remembers whether the taskbar would be shown and says so
 * on stderr. The build compiles it to libuser32.so beside the program, where Mono finds it.
 */
#include <stdio.h>
#include <string.h>

#define TASKBAR 1

static int taskbar_visible = 1;

int FindWindow(const char *className, const char *windowText)
{
    return className != NULL && strcmp(className, "Shell_TrayWnd") == 0 ? TASKBAR : 0;
}

int ShowWindow(int hwnd, int command)
{
    int was_visible = taskbar_visible;
    if (hwnd != TASKBAR)
        return 0;
    taskbar_visible = command != 0;
    fprintf(stderr, taskbar_visible ? "taskbar shown\n" : "taskbar hidden\n");
    return was_visible;
}
