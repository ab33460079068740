using System;
using System.IO;

namespace Ixnefen.Widget
{
    /// <summary>
    /// 프로그램 중복 실행 방지: the first instance holds a lock on a per-user file named by the
    /// identifier (a file lock holds between processes where a named Mutex does not). A later
    /// instance wakes the running widget instead.
    /// </summary>
    public class SingleProgramInstance : IDisposable
    {
        /// <summary>
        /// Posted to the running widget by a second start. -1, which no message carries, where
        /// user32 is not there.
        /// </summary>
        public static readonly int WakeupMessage = RegisterWakeupMessage();

        private FileStream _LockFile;
        private bool _IsSingleInstance;

        public SingleProgramInstance(string identifier)
        {
            _LockFile = new FileStream(Path.Combine(Path.GetTempPath(), identifier + "." + Environment.UserName + ".lock"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                _LockFile.Lock(0, 1);
                _IsSingleInstance = true;
            }
            catch (IOException)
            {
            }
        }

        public bool IsSingleInstance
        {
            get { return _IsSingleInstance; }
        }

        /// <summary>
        /// 실행중인 위젯을 깨운다: its window is found by its title and shows itself on WakeupMessage.
        /// </summary>
        public void RaiseOtherProcess()
        {
            try
            {
                IntPtr hWnd = NativeMethods.FindWindow(null, "홈플러스 스토리");
                if (hWnd == IntPtr.Zero) return;

                NativeMethods.PostMessage(hWnd, (UInt32)WakeupMessage, IntPtr.Zero, IntPtr.Zero);
                NativeMethods.ShowWindow(hWnd, 9); // SW_RESTORE
                NativeMethods.BringWindowToTop(hWnd);
                NativeMethods.SetForegroundWindow(hWnd);
            }
            catch (TypeLoadException)
            {
                // No user32 here: the second start exits without waking the widget.
            }
        }

        private static int RegisterWakeupMessage()
        {
            try
            {
                return (int)NativeMethods.RegisterWindowMessage("IxnefenWidget_Wakeup");
            }
            catch (TypeLoadException)
            {
                return -1;
            }
        }

        public void Dispose()
        {
            if (_IsSingleInstance) _LockFile.Unlock(0, 1);
            _LockFile.Dispose();
        }
    }
}
