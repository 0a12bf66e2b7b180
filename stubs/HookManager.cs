// Stand-in for the host program's global mouse hook: there is no OS hook here, so the host reports
// each pointer move, in screen coordinates, through ReportMouseMove.
using System;

namespace AutoMate.Utilities.WinApi.GlobalHook
{
    public class MouseEventArgs : EventArgs
    {
        public MouseEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }
    }

    public static class HookManager
    {
        public static event EventHandler<MouseEventArgs> MouseMove;

        public static void ReportMouseMove(int x, int y) => MouseMove?.Invoke(null, new MouseEventArgs(x, y));
    }
}
