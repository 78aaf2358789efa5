using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ClonerMetro.Hook
{
    /// <summary>
    /// Class to hook the key board through the Windows API
    /// </summary>
    static class KBHook
    {
        public delegate IntPtr LowLevelKeyboardProc(
                    int nCode, IntPtr wParam, IntPtr lParam);

        public struct KBDLLHOOKSTRUCT
        {
            public Keys key;
            public int scanCode;
            public int flags;
            public int time;
            public IntPtr extra;
        }
        // System level functions to be used for hook and unhook keyboard input
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int id,
                  LowLevelKeyboardProc callback, IntPtr hMod, uint dwThreadId);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hook);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CallNextHookEx(IntPtr hook,
                     int nCode, IntPtr wp, IntPtr lp);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string name);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern short GetAsyncKeyState(Keys key);

        // Constant key mesage
        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYUP = 0x105;
        private static bool bWindowKeyDown = false;

        static IntPtr ptrHook;
        private static LowLevelKeyboardProc objKeyboardProcess;

        /// <summary>
        /// Capture catch the key board is pressing
        /// </summary>
        /// <param name="nCode">Code is directt the procedure</param>
        /// <param name="wp">Kind of key board is input</param>
        /// <param name="lp">Information key board is input</param>
        /// <returns>It will return when message was processed</returns>
        private static IntPtr captureKey(int nCode, IntPtr wp,
                              IntPtr lp)
        {

            if (nCode >= 0)
            {
                KBDLLHOOKSTRUCT objKeyInfo = (KBDLLHOOKSTRUCT)Marshal.
                        PtrToStructure(lp, typeof(KBDLLHOOKSTRUCT));

                if (wp == (IntPtr)WM_KEYDOWN || wp == (IntPtr)WM_SYSKEYDOWN)
                {
                    if (objKeyInfo.key == Keys.RWin || objKeyInfo.key == Keys.LWin)
                    {
                        bWindowKeyDown = true;
                    }
                    else if (objKeyInfo.key == Keys.Up && bWindowKeyDown)
                    {
                        return (IntPtr)1;
                    }
                }

                if (wp == (IntPtr)WM_KEYUP || wp == (IntPtr)WM_SYSKEYUP)
                {
                    if (objKeyInfo.key == Keys.RWin || objKeyInfo.key == Keys.LWin)
                    {
                        bWindowKeyDown = false;
                    }
                }

            }

            return CallNextHookEx(ptrHook, nCode, wp, lp);
        }

        /// <summary>
        /// Remove the hooking key board
        /// </summary>
        public static void UnhookWindowsHookEx()
        {
            if (ptrHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(ptrHook);
                ptrHook = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Hooking the key board
        /// </summary>
        public static void SetWindowsHookEx()
        {
            ProcessModule objCurrentModule = Process.GetCurrentProcess().MainModule; //Get Current Module

            if (ptrHook == IntPtr.Zero)
            {
                objKeyboardProcess = new LowLevelKeyboardProc(captureKey);
                ptrHook = SetWindowsHookEx(WH_KEYBOARD_LL, objKeyboardProcess, GetModuleHandle(objCurrentModule.ModuleName), 0);
            }
        }
    }
}
