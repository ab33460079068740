using System;
using System.Runtime.InteropServices;

namespace Ixnefen.Widget
{
    /// <summary>
    /// Raw declarations only. Nothing here checks results or wraps errors.
    /// </summary>
    class NativeMethods
    {
        //DESKTOP WINDOW의 핸들 얻어오기
        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Passing IntPtr.Zero for rc invalidates the whole client area.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "InvalidateRect", SetLastError = true)]
        public static extern Boolean InvalidateRect(IntPtr hwnd, IntPtr rc, Boolean bErase);

        /// <summary>
        /// Repaints at once only if the window has an update region, so call it after
        /// InvalidateRect for an immediate redraw.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "UpdateWindow")]
        public static extern Boolean UpdateWindow(IntPtr hWnd);

        /// <summary>
        /// The same string yields the same message id in every process, which lets separate
        /// processes agree on a message. Zero means failure, and the error is read with
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern UInt32 RegisterWindowMessage(String lpString);

        /// <summary>
        /// Returns without waiting for the target window to handle the message.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern Boolean PostMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Either argument may be null to match any class or title. IntPtr.Zero comes back when no
        /// window matches.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern Boolean ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        [DllImport("user32.dll", EntryPoint = "BringWindowToTop")]
        public static extern void BringWindowToTop(IntPtr hWnd);

        /// <summary>
        /// Windows may refuse a foreground change requested by a process that is not in the
        /// foreground.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern void SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Blocks until the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// Has no access modifier, so it is private and callable only inside this class.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        ///Renames a file or directory. 
        /// </summary>
        /// <remarks>This code does not work with Unicode strings</remarks>
        [DllImport("msvcrt.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int rename(string oldname, string newname);

        /// <summary>
        ///Renames a file or directory. 
        ///
        /// </summary>
        /// <remarks>This code works with Unicode strings</remarks>
        [DllImport("msvcrt.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int _wrename(string oldname, string newname);


        //PInvoke declarations
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern void SHChangeNotify(
           //Events that occur.
           Int32 wEventId,
           //Flag indicating the meaning of the dwItem1 and 
           //dwItem2 parameters. 
           UInt32 uFlags,
           //First event-dependent value. 
           IntPtr dwItem1,
           //Second event-dependent value. 
           IntPtr dwItem2);

        //Flags for the SHChangeNotify function. 
        internal const Int32 SHCNE_ASSOCCHANGED = 0x08000000;
        /// <summary>
        /// SHChangeNotify with SHCNE_ASSOCCHANGED takes no items, so both item pointers are passed
        /// as IntPtr.Zero with this flag.
        /// </summary>
        internal const UInt32 SHCNF_IDLIST = 0x0;
    }
}
