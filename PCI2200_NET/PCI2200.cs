/*
 * Wraps a native library for a board with digital inputs, digital outputs and a watchdog.
 * DllImport declares its entry points, each returning a short status, and PCI2200 holds the handle
 * of one opened board and forwards each call with it. Instances come only from OpenBoard, which
 * counts the boards, checks the index, then opens the board; on any failure it prints a message
 * and returns null. Each instance method passes the stored handle unchanged and returns the native
 * status widened to int. CloseBoard and the finalizer both call the native close with whatever
 * handle is held at that moment.
 */
using System;

namespace PCI2200_NET
{
    /// <summary>
    /// Each extern method is bound to the named native library. The attribute is written with its
    /// full namespace because, inside this class, the short name DllImport refers to the class
    /// itself.
    /// </summary>
    public class DllImport
    {
        /// <summary>
        /// The count comes back through the ref byte, and a return of 0 is success, as
        /// GetBoardNumber reads it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_GetNumberOfBoards(ref byte boardNumber);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_OpenBoardViaIndex(byte index, ref IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_CloseBoard(IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_SetDigitalOutputMemoryOn(IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_SetDigitalOutputMemoryOff(IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set1DigitalOutputOn(IntPtr deviceHandle, byte channel);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set1DigitalOutputOff(IntPtr deviceHandle, byte channel);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set4DigitalOutputsOn(IntPtr deviceHandle, byte port, byte value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set4DigitalOutputsOff(IntPtr deviceHandle, byte port, byte value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set8DigitalOutputsOn(IntPtr deviceHandle, byte port, byte value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set8DigitalOutputsOff(IntPtr deviceHandle, byte port, byte value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set16DigitalOutputsOn(IntPtr deviceHandle,ushort value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Set16DigitalOutputsOff(IntPtr deviceHandle,ushort value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Get1DigitalOutputStatus(IntPtr deviceHandle, byte channel, ref byte outputStatus);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Get16DigitalOutputsStatus(IntPtr deviceHandle, ref ushort outputStatus);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Read1DigitalInput(IntPtr deviceHandle, byte channel, ref byte value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Read4DigitalInputs(IntPtr deviceHandle, byte port, ref byte value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_Read8DigitalInputs(IntPtr deviceHandle,ref ushort value);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_InitAndStartWatchdog(IntPtr deviceHandle, uint reloadValue);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_StopAndReleaseWatchdog(IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_ReadWatchdogStatus(IntPtr deviceHandle, ref byte status);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_TriggerWatchdog(IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI2200.dll")]
        public static extern short i_PCI2200_SetWatchdogValue(IntPtr deviceHandle, int int_setvalue);
    }

    public class PCI2200
    {
        /// <summary>
        /// Holds -1 while no board is held; OpenBoard sets it and CloseBoard resets it.
        /// </summary>
        private int index;
        /// <summary>
        /// Native device handle passed to every forwarded call; it is IntPtr.Zero before opening
        /// and after CloseBoard.
        /// </summary>
        private IntPtr handle;

        /// <summary>
        /// Private, so callers must go through OpenBoard, which reaches the fields with an object
        /// initializer from inside the class.
        /// </summary>
        private PCI2200()
        {
            index = -1;
            handle = IntPtr.Zero;
        }
        /// <summary>
        /// Unless CloseBoard has closed it, the board is closed here, when the garbage collector
        /// finalizes the object. This runs on the finalizer thread at an unpredictable time.
        /// </summary>
        ~PCI2200()
        {
            DllImport.i_PCI2200_CloseBoard(handle);
            index = -1;
            handle = IntPtr.Zero;
        }

        /// <summary>
        /// With 2 boards present, indexes 0 and 1 pass; index 2 or -1 prints "index not valid" and
        /// returns null before any native open is tried.
        /// </summary>
        public static PCI2200 OpenBoard(int index)
        {
            int num = 0;
            IntPtr board = IntPtr.Zero;

            // A result of -1 means the native count failed, which is kept apart from a real count
            // of 0; with 0 boards the range check then rejects every index.
            if ((num = GetBoardNumber()) == -1)
            {
                Console.WriteLine("GetBoardNumber failed");
                return null;
            }
            if(index < 0 || index >= num)
            {
                Console.WriteLine("index not valid");
                return null;
            }

            // The byte cast keeps the value because index is below num, and num came from a byte.
            if (DllImport.i_PCI2200_OpenBoardViaIndex((byte)index, ref board) != 0)
            {
                Console.WriteLine("i_PCI2200_OpenBoardViaIndex failed");
                return null;
            }


            return new PCI2200 { index = index, handle = board };
        }
        /// <summary>
        /// The fields are reset whatever status the native close returns, and that status is passed
        /// back to the caller.
        /// </summary>
        public int CloseBoard()
        {
            int ret = DllImport.i_PCI2200_CloseBoard(handle);
            index = -1;
            handle = IntPtr.Zero;
            return ret;
        }
        /// <summary>
        /// The native count is a byte, so a success result is 0 to 255, and widening to int leaves
        /// -1 free as the failure signal.
        /// </summary>
        public static int GetBoardNumber()
        {
            byte num = 0;

            if (DllImport.i_PCI2200_GetNumberOfBoards(ref num) != 0)
                return -1;
            return num;
        }
        /// <summary>
        /// This and each following method forward one native call with the stored handle. They make
        /// no check that a board is open and return the native status as it is.
        /// </summary>
        public int SetDigitalOutputMemoryOn()
        {
            return DllImport.i_PCI2200_SetDigitalOutputMemoryOn(this.handle);
        }
        public int SetDigitalOutputMemoryOff()
        {
            return DllImport.i_PCI2200_SetDigitalOutputMemoryOff(this.handle);
        }
        public int Set1DigitalOutputOn(byte channel)
        {
            return DllImport.i_PCI2200_Set1DigitalOutputOn(this.handle, channel);
        }
        public int Set1DigitalOutputOff(byte channel)
        {
            return DllImport.i_PCI2200_Set1DigitalOutputOff(this.handle, channel);
        }
        /// <summary>
        /// The port number and bit value go to the native call untouched; their range and meaning
        /// are left to the library.
        /// </summary>
        public int Set4DigitalOutputsOn(byte port, byte value)
        {
            return DllImport.i_PCI2200_Set4DigitalOutputsOn(this.handle, port, value);
        }
        public int Set4DigitalOutputsOff(byte port, byte value)
        {
            return DllImport.i_PCI2200_Set4DigitalOutputsOff(this.handle, port, value);
        }
        public int Set8DigitalOutputsOn(byte port, byte value)
        {
            return DllImport.i_PCI2200_Set8DigitalOutputsOn(this.handle, port, value);
        }
        public int Set8DigitalOutputsOff(byte port, byte value)
        {
            return DllImport.i_PCI2200_Set8DigitalOutputsOff(this.handle, port, value);
        }
        /// <summary>
        /// One ushort covers all sixteen outputs at once, so no port argument is needed.
        /// </summary>
        public int Set16DigitalOutputsOn(ushort value)
        {
            return DllImport.i_PCI2200_Set16DigitalOutputsOn(this.handle, value);
        }
        public int Set16DigitalOutputsOff(ushort value)
        {
            return DllImport.i_PCI2200_Set16DigitalOutputsOff(this.handle, value);
        }

        /// <summary>
        /// The status bit arrives through the ref parameter, while the return value carries only
        /// the call status.
        /// </summary>
        public int Get1DigitalOutputsStatus(byte channel, ref byte outputStatus)
        {
            return DllImport.i_PCI2200_Get1DigitalOutputStatus(this.handle, channel, ref outputStatus);
        }
        public int Get16DigitalOutputsStatus(ref ushort outputStatus)
        {
            return DllImport.i_PCI2200_Get16DigitalOutputsStatus(this.handle, ref outputStatus);
        }
        /// <summary>
        /// The input level is written into inputValue by the native call; the return value is the
        /// status only.
        /// </summary>
        public int Read1DigitalInput(byte channel, ref byte inputValue)
        {
            return DllImport.i_PCI2200_Read1DigitalInput(this.handle, channel, ref inputValue);
        }
        public int Read4DigitalInputs(byte port, ref byte inputValues)
        {
            return DllImport.i_PCI2200_Read4DigitalInputs(this.handle, port, ref inputValues);
        }
        public int Read8DigitalInputs(ref ushort inputValues)
        {
            // The result is a ushort, following the native signature, even though the name says
            // eight inputs.
            return DllImport.i_PCI2200_Read8DigitalInputs(this.handle, ref inputValues);
        }
        /// <summary>
        /// The reload value is passed as an unsigned int; its units are set by the native library.
        /// </summary>
        public int InitAndStartWatchdog(uint reloadValue)
        {
            return DllImport.i_PCI2200_InitAndStartWatchdog(this.handle, reloadValue);
        }
        public int StopAndReleaseWatchdog()
        {
            return DllImport.i_PCI2200_StopAndReleaseWatchdog(this.handle);
        }
        /// <summary>
        /// The watchdog state comes back through the ref byte, and the return value is the call
        /// status.
        /// </summary>
        public int ReadWatchdogStatus(ref byte status)
        {
            return DllImport.i_PCI2200_ReadWatchdogStatus(this.handle, ref status);
        }
        public int TriggerWatchdog()
        {
            return DllImport.i_PCI2200_TriggerWatchdog(this.handle);
        }
        /// <summary>
        /// Passes a signed int, unlike the unsigned reload value used by InitAndStartWatchdog.
        /// </summary>
        public int WatchdogSetValue(int int_setvalue)
        {
            return DllImport.i_PCI2200_SetWatchdogValue(this.handle, int_setvalue);
        }
    }
}
