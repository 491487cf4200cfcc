/*
 * Wraps one opened board in an object that owns its native device handle and forwards each
 * operation to the DllImport declarations. Instances come only from the static OpenBoard, which
 * checks the index, opens the board and stores the handle. Each later method passes that handle,
 * and CloseBoard or the finalizer closes it. After SetBoardIntRoutine, native calls into
 * InterruptFunction can raise dummyEventReceived.
 */
using System;
using System.Runtime.InteropServices;

namespace PCI2016_NET {
    public class PCI2016 {
        public delegate void dummyEventHandler(object source);
        public event dummyEventHandler dummyEventReceived;

        private int index;
        private IntPtr handle;

        /// <summary>
        /// Created once in the constructor and held for the instance's lifetime. This keeps the
        /// function pointer given to the native library in SetBoardIntRoutine valid, and every
        /// registration uses the same delegate.
        /// </summary>
        private DllImport.InterruptFunctionEventHandler interruptFunctionHandler;

        private PCI2016() {
            this.index = -1;
            this.handle = IntPtr.Zero;

            this.interruptFunctionHandler = new DllImport.InterruptFunctionEventHandler(InterruptFunction);
            GC.KeepAlive(this.interruptFunctionHandler);
        }

        /// <summary>
        /// Passes whatever handle the instance still holds to i_PCI2016_CloseBoard when the object
        /// is collected, so a board that was never closed explicitly still gets the call.
        /// </summary>
        ~PCI2016() {
            DllImport.i_PCI2016_CloseBoard(handle);

            this.index = -1;
            this.handle = IntPtr.Zero;
        }

        /// <summary>
        /// Writes a console message and returns null for a failed count, an out-of-range index or a
        /// failed open. Example: with 2 boards, indices 0 and 1 open, while 2 and -1 are rejected.
        /// </summary>
        public static PCI2016 OpenBoard(int index) {
            int boardCount;
            IntPtr handle = IntPtr.Zero;

            boardCount = GetBoardCount();
            if (boardCount == -1) {
                Console.WriteLine("GetBoardCount failed!");
                return null;
            }

            if (index < 0 || index >= boardCount) {
                Console.WriteLine("Invalid index!");
                return null;
            }

            // The range check keeps index below the byte-sized board count, so the cast to byte
            // cannot wrap.
            if (DllImport.i_PCI2016_OpenBoardViaIndex((byte)index, out handle) != 0) {
                Console.WriteLine("i_PCI2016_OpenBoardViaIndex failed!");
                return null;
            }

            PCI2016 pci2016 = new PCI2016();
            pci2016.index = index;
            pci2016.handle = handle;

            return pci2016;
        }

        /// <summary>
        /// The index and handle are reset even when the native close reports failure.
        /// </summary>
        public int CloseBoard() {
            int retVal = DllImport.i_PCI2016_CloseBoard(this.handle);
            this.index = -1;
            this.handle = IntPtr.Zero;
            return retVal;
        }

        /// <summary>
        /// Returns -1 on native failure, otherwise 0 to 255; callers must test for -1 before using
        /// it as a count.
        /// </summary>
        public static int GetBoardCount() {
            int retVal;
            byte boardCount = 0;

            retVal = DllImport.i_PCI2016_GetNumberOfBoards(out boardCount);
            if (retVal != 0) {
                return -1;
            }

            return boardCount;
        }

        public string GetLastError() {
            return Marshal.PtrToStringAnsi(DllImport.pc_PCI2016_GetLastError(this.handle));
        }

        protected virtual void OndummyEventReceived() {
            dummyEventReceived?.Invoke(this);
        }

        /// <summary>
        /// Only bit 0 of source raises the event; overflow, mask and args are not read. Example:
        /// source 0x3 raises it, 0x2 does not.
        /// </summary>
        private void InterruptFunction(IntPtr handle, byte overflow, UInt32 source, UInt32 mask, IntPtr args, UInt32 argsSize) {
            if ((source & 1u) != 0) {
                OndummyEventReceived();
            }
        }

        public int SetBoardIntRoutine() {
            return DllImport.i_PCI2016_SetBoardIntRoutine(this.handle, this.interruptFunctionHandler);
        }

        public int ResetBoardIntRoutine() {
            return DllImport.i_PCI2016_ResetBoardIntRoutine(this.handle);
        }
        public int SetDigitalOutputMemoryOn() {
            return DllImport.i_PCI2016_SetDigitalOutputMemoryOn(this.handle);
        }

        public int SetDigitalOutputMemoryOff() {
            return DllImport.i_PCI2016_SetDigitalOutputMemoryOff(this.handle);
        }

        public int Set1DigitalOutputOn(byte channel) {
            return DllImport.i_PCI2016_Set1DigitalOutputOn(this.handle, channel);
        }

        public int Set1DigitalOutputOff(byte channel) {
            return DllImport.i_PCI2016_Set1DigitalOutputOff(this.handle, channel);
        }

        public int Set16DigitalOutputsOn(UInt16 mask) {
            return DllImport.i_PCI2016_Set16DigitalOutputsOn(this.handle, mask);
        }

        public int Set16DigitalOutputsOff(UInt16 mask) {
            return DllImport.i_PCI2016_Set16DigitalOutputsOff(this.handle, mask);
        }

        public int Get1DigitalOutputStatus(byte channel, out byte outputStatus) {
            return DllImport.i_PCI2016_Get1DigitalOutputStatus(this.handle, channel, out outputStatus);
        }

        public int Get16DigitalOutputsStatus(out UInt16 outputStatus) {
            return DllImport.i_PCI2016_Get16DigitalOutputsStatus(this.handle, out outputStatus);
        }

        public int InitAndStartWatchdog(UInt16 reloadValue) {
            return DllImport.i_PCI2016_InitAndStartWatchdog(this.handle, reloadValue);
        }

        public int StopAndReleaseWatchdog() {
            return DllImport.i_PCI2016_StopAndReleaseWatchdog(this.handle);
        }

        public int ReadWatchdogStatus(out byte status) {
            return DllImport.i_PCI2016_ReadWatchdogStatus(this.handle, out status);
        }

        public int TriggerWatchdog() {
            return DllImport.i_PCI2016_TriggerWatchdog(this.handle);
        }
    }
}
