/*
 * Wraps the native board library PCIe2200.dll in a managed class. Each instance holds one open
 * device handle and passes it to P/Invoke declarations for digital I/O, timers, the watchdog and
 * input event logic, returning the native Int16 status widened to int. An instance comes only from
 * OpenBoard, which counts the boards, checks the index and opens the device; CloseBoard or the
 * finalizer closes the handle and resets the fields. Interrupts enter through one delegate that
 * SetBoardIntRoutine registers with native code. InterruptFunction then tests the source bits and
 * raises the digital input event, the timer event or both, reusing one args object per event type.
 */
using System;
using System.Runtime.InteropServices;

namespace PCIe2200_NET
{
    /// <summary>
    /// Carries the interrupt mask to DigitalInputEventLogicEventReceived subscribers; each board
    /// object reuses a single instance for every interrupt, so a subscriber that keeps the
    /// reference sees it overwritten by the next one.
    /// </summary>
    public class DigitalInputEventLogicEventArgs
    {
        /// <summary>
        /// Copied from the mask argument of the native callback just before the event is raised.
        /// </summary>
        public uint interruptMask;
        public ushort[] args;
    }

    /// <summary>
    /// The constructor is private, so callers get instances only from OpenBoard, and only after the
    /// native open has succeeded.
    /// </summary>
    public class PCIe2200
    {
        #region Fields
        /// <summary>
        /// Board index given to OpenBoard; -1 before a successful open and after CloseBoard or
        /// finalization.
        /// </summary>
        private int index;
        /// <summary>
        /// Native device handle filled by i_PCIe2200_OpenBoardViaIndex and passed as the first
        /// argument to every native call; reset to IntPtr.Zero on close.
        /// </summary>
        private IntPtr handle;

        // subscribers
        private PCIe2200.DigitalInputEventLogicEventHandler DigitalInputEventLogicEvent;
        /// <summary>
        /// Backing delegates for the two events, combined and removed only inside the locked
        /// accessors and read once per raise.
        /// </summary>
        private PCIe2200.TimerEventHandler TimerEvent;

        /// <summary>
        /// Bound to InterruptFunction once in the constructor and handed to native code as a
        /// function pointer by SetBoardIntRoutine; holding it in a field keeps the delegate
        /// reachable as long as this instance is, which a native caller needs.
        /// </summary>
        private DllImport.InterruptFunctionEventHandler interruptFunctionHandler;
        /// <summary>
        /// Reused for every digital input event interrupt instead of allocating per callback; only
        /// interruptMask is written here.
        /// </summary>
        private DigitalInputEventLogicEventArgs digitalInputEventLogicEventArgs;
        /// <summary>
        /// Reused for every timer interrupt, same as the digital input args object.
        /// </summary>
        private TimerEventArgs timerEventArgs;
        #endregion Fields

        #region Custom events
        /// <summary>
        /// Custom accessors take lock(this) because += and -= on a delegate field read, combine and
        /// write back, and two unsynchronized subscribers could lose one another's handler.
        /// </summary>
        public event DigitalInputEventLogicEventHandler DigitalInputEventLogicEventReceived
        {
            add
            {
                lock (this)
                {
                    DigitalInputEventLogicEvent += value;
                }
            }

            remove
            {
                lock (this)
                {
                    DigitalInputEventLogicEvent -= value;
                }
            }
        }

        /// <summary>
        /// Same locked add/remove pattern as the digital input event, guarding TimerEvent.
        /// </summary>
        public event TimerEventHandler TimerEventReceived
        {
            add
            {
                lock (this)
                {
                    TimerEvent += value;
                }
            }

            remove
            {
                lock (this)
                {
                    TimerEvent -= value;
                }
            }
        }
        #endregion Custom events

        #region .ctor
        /// <summary>
        /// Starts with index -1 and IntPtr.Zero; OpenBoard overwrites both right after
        /// construction. The args objects and the interrupt delegate are created here once, so
        /// InterruptFunction never allocates them.
        /// </summary>
        private PCIe2200()
        {
            index = -1;
            handle = IntPtr.Zero;

            digitalInputEventLogicEventArgs = new DigitalInputEventLogicEventArgs();
            timerEventArgs = new TimerEventArgs();

            interruptFunctionHandler = InterruptFunction;
            GC.KeepAlive(interruptFunctionHandler);
        }
        #endregion .ctor

        #region dtor
        /// <summary>
        /// Runs on the finalizer thread when the instance is collected and passes whatever handle
        /// is held at that time, which is IntPtr.Zero if CloseBoard already ran.
        /// </summary>
        ~PCIe2200()
        {
            DllImport.i_PCIe2200_CloseBoard(handle);

            index = -1;
            handle = IntPtr.Zero;
        }
        #endregion dtor

        #region Board properties and functions

        /// <summary>
        /// Returns null and writes a console message in three cases: the count query fails, the
        /// index is out of range, or the native open returns nonzero. With two boards, index 0 and
        /// 1 pass and -1 or 2 are rejected before any native open is tried.
        /// </summary>
        public static PCIe2200 OpenBoard(int index)
        {
            PCIe2200 instance = null;
            int numberOfBoards = 0;
            IntPtr handle = IntPtr.Zero;

            // GetBoardCount folds any nonzero native status into -1, which is checked before the
            // range test.
            numberOfBoards = GetBoardCount();
            
            if (numberOfBoards == -1)
            {
                Console.WriteLine("GetBoardCount failed!");

                return null;
            }

            // The count comes from a Byte, so it is at most 255 and any index that passes this
            // test fits the Byte cast below. A count of 0 rejects every index.
            if (index < 0 || index >= numberOfBoards)
            {
                Console.WriteLine("Invalid index!");

                return null;
            }

            // A nonzero status is treated as failure; the handle from a failed call is discarded
            // and no instance is created.
            if (DllImport.i_PCIe2200_OpenBoardViaIndex((Byte)index, out handle) != 0)
            {
                Console.WriteLine("i_PCIe2200_OpenBoardViaIndex failed!");

                return null;
            }

            // The instance is built only after a successful open, so a returned object always
            // holds a handle from i_PCIe2200_OpenBoardViaIndex.
            instance = new PCIe2200();
            instance.index = index;
            instance.handle = handle;

            return instance;
        }

        /// <summary>
        /// Returns the native close status unchanged and clears index and handle whatever that
        /// status is; later wrapper calls then pass IntPtr.Zero to native code.
        /// </summary>
        public int CloseBoard()
        {
            int returnValue = DllImport.i_PCIe2200_CloseBoard(handle);

            index = -1;
            handle = IntPtr.Zero;

            return returnValue;
        }
        
        /// <summary>
        /// Maps the native status to a count: nonzero status gives -1, otherwise the Byte count of
        /// 0 to 255 widened to int.
        /// </summary>
        public static int GetBoardCount()
        {
            int returnValue;
            Byte numberOfBoards = 0;

            returnValue = DllImport.i_PCIe2200_GetNumberOfBoards(out numberOfBoards);

            if (returnValue != 0)
                return -1;
            else
                return numberOfBoards;
        }

        /// <summary>
        /// The native function returns a pointer to an ANSI C string; PtrToStringAnsi copies it
        /// into a managed string and leaves the native buffer where it is.
        /// </summary>
        public string GetLastError()
        {
            return Marshal.PtrToStringAnsi(DllImport.pc_PCIe2200_GetLastError(handle));
        }
        #endregion Board properties and functions

        #region Custom events raising
        /// <summary>
        /// Copies the delegate to a local before the null check, so an unsubscribe on another
        /// thread between check and call cannot turn the field null under the invocation.
        /// </summary>
        protected virtual void OnDigitalInputEventLogicEventReceived(DigitalInputEventLogicEventArgs eventArgs)
        {
            DigitalInputEventLogicEventHandler handler = DigitalInputEventLogicEvent;

            if (handler != null)
                handler(this, eventArgs);
        }

        /// <summary>
        /// Same copy-then-check pattern as the digital input raiser, for TimerEvent.
        /// </summary>
        protected virtual void OnTimerEventReceived(TimerEventArgs eventArgs)
        {
            TimerEventHandler handler = TimerEvent;

            if (handler != null)
                handler(this, eventArgs);
        }
        #endregion Custom events raising

        #region InterruptFunction
        /// <summary>
        /// Called from native code through interruptFunctionHandler once SetBoardIntRoutine has
        /// registered it. Its parameters match InterruptFunctionEventHandler, which the marshaller
        /// calls with Cdecl. Subscribers run on whatever thread makes this call.
        /// </summary>
        private void InterruptFunction(IntPtr handle,
                                       Byte overflow,
                                       UInt32 source,
                                       UInt32 mask,
                                       IntPtr args,
                                       UInt32 argsSize)
        {
            // Bit 0 of source selects the digital input event and bit 1 the timer event. Both
            // tests run, so source 3 raises both events with the same mask, and source 4 raises
            // neither.
            if ((source & 1u) != 0)
            {
                digitalInputEventLogicEventArgs.interruptMask = mask;
                OnDigitalInputEventLogicEventReceived(digitalInputEventLogicEventArgs);
            }

            if ((source & 2u) != 0)
            {
                timerEventArgs.interruptMask = mask;
                OnTimerEventReceived(timerEventArgs);
            }
        }
        #endregion InterruptFunction

        #region Board general
        /// <summary>
        /// Passes the stored delegate to native code; neither event is raised until this returns
        /// success. ResetBoardIntRoutine unregisters it.
        /// </summary>
        public int SetBoardIntRoutine()
        {
            return DllImport.i_PCIe2200_SetBoardIntRoutine(handle, interruptFunctionHandler);
        }

        public int ResetBoardIntRoutine()
        {
            return DllImport.i_PCIe2200_ResetBoardIntRoutine(handle);
        }
        #endregion Board general

        #region Digital input functions

        /// <summary>
        /// Digital input wrappers pass the stored handle, fill the out value from native code and
        /// return its status; OpenBoard and GetBoardCount treat nonzero statuses as failure.
        /// </summary>
        public int Read1DigitalInput(Byte channel, out Byte value)
        {
            return DllImport.i_PCIe2200_Read1DigitalInput(handle, channel, out value);
        }

        /// <summary>
        /// Reads the group selected by port into one Byte.
        /// </summary>
        public int Read4DigitalInputs(Byte port, out Byte value)
        {
            return DllImport.i_PCIe2200_Read4DigitalInputs(handle, port, out value);
        }

        /// <summary>
        /// Reads the 8-input group selected by port into one Byte.
        /// </summary>
        public int Read8DigitalInputs(Byte port, out Byte value)
        {
            return DllImport.i_PCIe2200_Read8DigitalInputs(handle, port, out value);
        }

        /// <summary>
        /// Reads all 16 inputs into one UInt16 with no port argument.
        /// </summary>
        public int Read16DigitalInputs(out UInt16 value)
        {
            return DllImport.i_PCIe2200_Read16DigitalInputs(handle, out value);
        }
        #endregion Digital input functions

        #region Digital output functions

        /// <summary>
        /// Output memory on and off are single native calls; this class keeps no record of which
        /// was set last.
        /// </summary>
        public int SetDigitalOutputMemoryOn()
        {
            return DllImport.i_PCIe2200_SetDigitalOutputMemoryOn(handle);
        }

        public int SetDigitalOutputMemoryOff()
        {
            return DllImport.i_PCIe2200_SetDigitalOutputMemoryOff(handle);
        }

        /// <summary>
        /// Single-channel output setters forward the channel number unchanged; the class does no
        /// range check.
        /// </summary>
        public int Set1DigitalOutputOn(Byte channel)
        {
            return DllImport.i_PCIe2200_Set1DigitalOutputOn(handle, channel);
        }

        public int Set1DigitalOutputOff(Byte channel)
        {
            return DllImport.i_PCIe2200_Set1DigitalOutputOff(handle, channel);
        }

        /// <summary>
        /// Port and mask are forwarded as given for the 4-output group; the On and Off pair takes
        /// the same argument shapes.
        /// </summary>
        public int Set4DigitalOutputsOn(Byte port, Byte mask)
        {
            return DllImport.i_PCIe2200_Set4DigitalOutputsOn(handle, port, mask);
        }

        public int Set4DigitalOutputsOff(Byte port, Byte mask)
        {
            return DllImport.i_PCIe2200_Set4DigitalOutputsOff(handle, port, mask);
        }

        /// <summary>
        /// Same port-and-mask forwarding as the 4-output pair, for 8-output groups.
        /// </summary>
        public int Set8DigitalOutputsOn(Byte port, Byte mask)
        {
            return DllImport.i_PCIe2200_Set8DigitalOutputsOn(handle, port, mask);
        }

        public int Set8DigitalOutputsOff(Byte port, Byte mask)
        {
            return DllImport.i_PCIe2200_Set8DigitalOutputsOff(handle, port, mask);
        }

        /// <summary>
        /// The 16-bit mask variants take no port argument.
        /// </summary>
        public int Set16DigitalOutputsOn(UInt16 mask)
        {
            return DllImport.i_PCIe2200_Set16DigitalOutputsOn(handle, mask);
        }

        public int Set16DigitalOutputsOff(UInt16 mask)
        {
            return DllImport.i_PCIe2200_Set16DigitalOutputsOff(handle, mask);
        }

        /// <summary>
        /// Passes one UInt16 mask for the whole output set, unlike the On/Off pairs that have
        /// separate calls per direction.
        /// </summary>
        public int SetAllDigitalOutputs(UInt16 mask)
        {
            return DllImport.i_PCIe2200_SetAllDigitalOutputs(handle, mask);
        }

        /// <summary>
        /// Output status getters fill the out value from native code; callers should check the
        /// returned status before trusting it.
        /// </summary>
        public int Get1DigitalOutputStatus(Byte channel, out Byte status)
        {
            return DllImport.i_PCIe2200_Get1DigitalOutputStatus(handle, channel, out status);
        }

        /// <summary>
        /// Port-based status read returned in one Byte.
        /// </summary>
        public int Get8DigitalOutputsStatus(Byte port, out Byte status)
        {
            return DllImport.i_PCIe2200_Get8DigitalOutputsStatus(handle, port, out status);
        }

        /// <summary>
        /// Reads the status of all outputs into one UInt16.
        /// </summary>
        public int Get16DigitalOutputsStatus(out UInt16 status)
        {
            return DllImport.i_PCIe2200_Get16DigitalOutputsStatus(handle, out status);
        }
        #endregion Digital output functions

        #region 16 bit timer
        /// <summary>
        /// All four arguments go to native code unchanged. Timer interrupts reach
        /// TimerEventReceived only if SetBoardIntRoutine is registered and the callback's source
        /// has bit 1 set.
        /// </summary>
        public int InitAndStartTimer(Byte timerNbr,
                                             Byte timeBase,
                                             UInt16 reloadValue,
                                             Byte interruptFlag)
        {
            return DllImport.i_PCIe2200_InitAndStartTimer(handle,
                                                          timerNbr,
                                                          timeBase,
                                                          reloadValue,
                                                          interruptFlag);
        }

        /// <summary>
        /// Reads the current count of the timer selected by timerNbr into a ushort.
        /// </summary>
        public int ReadTimerValue(byte timerNbr, out ushort value)
        {
            return DllImport.i_PCIe2200_ReadTimerValue(handle,
                                                       timerNbr,
                                                       out value);
        }

        /// <summary>
        /// Fills three outputs from one native call, so status, software trigger status and value
        /// come from the same read.
        /// </summary>
        public int ReadTimerStatus(byte timerNbr,
                                    out byte timerStatus,
                                    out byte softwareTriggerStatus,
                                    out ushort timerValue)
        {
            return DllImport.i_PCIe2200_ReadTimerStatus(handle,
                                                        timerNbr,
                                                        out timerStatus,
                                                        out softwareTriggerStatus,
                                                        out timerValue);
        }

        /// <summary>
        /// Forwards the timer number to the native stop-and-release call.
        /// </summary>
        public int StopAndReleaseTimer(byte timerNbr)
        {
            return DllImport.i_PCIe2200_StopAndReleaseTimer(handle, timerNbr);
        }

        /// <summary>
        /// Forwards the timer number to the native trigger call and returns its status.
        /// </summary>
        public int TriggerTimer(byte timerNbr)
        {
            return DllImport.i_PCIe2200_TriggerTimer(handle, timerNbr);
        }
        #endregion 16 bit timer

        #region 16 bit watchdog
        /// <summary>
        /// Watchdog calls take no number argument, so there is a single watchdog per handle;
        /// timeBase, reloadValue and interruptFlag are forwarded unchanged.
        /// </summary>
        public int InitAndStartWatchdog(byte timeBase,
                                                  ushort reloadValue,
                                                  byte interruptFlag)
        {
            return DllImport.i_PCIe2200_InitAndStartWatchdog(handle,
                                                             timeBase,
                                                             reloadValue,
                                                             interruptFlag);
        }

        /// <summary>
        /// Forwards to the native stop-and-release call for the watchdog.
        /// </summary>
        public int StopAndReleaseWatchdog()
        {
            return DllImport.i_PCIe2200_StopAndReleaseWatchdog(handle);
        }

        /// <summary>
        /// Reads the watchdog's current count into a ushort.
        /// </summary>
        public int ReadWatchdogValue(out ushort value)
        {
            return DllImport.i_PCIe2200_ReadWatchdogValue(handle, out value);
        }

        /// <summary>
        /// Returns the watchdog status, software trigger status and value from a single native
        /// call.
        /// </summary>
        public int ReadWatchdogStatus(out byte watchdogStatus,
                                           out byte softwareTriggerStatus,
                                           out ushort watchdogValue)
        {
            return DllImport.i_PCIe2200_ReadWatchdogStatus(handle,
                                                           out watchdogStatus,
                                                           out softwareTriggerStatus,
                                                           out watchdogValue);
        }

        /// <summary>
        /// Forwards to the native watchdog trigger call.
        /// </summary>
        public int TriggerWatchdog()
        {
            return DllImport.i_PCIe2200_TriggerWatchdog(handle);
        }

        #endregion 16 bit watchdog

        #region Digital input event logic

        /// <summary>
        /// Both mode words go to native code as given. This class enforces no order among Init,
        /// Start, Stop and Release; each method only forwards and returns the status. Events from
        /// this logic arrive through bit 0 of the callback source.
        /// </summary>
        public int InitDigitalInputEventLogic(uint digitalInputMode1,
                                                uint digitalInputMode2)
        {
            return DllImport.i_PCIe2200_InitDigitalInputEventLogic(handle,
                                                                   digitalInputMode1,
                                                                   digitalInputMode2);
        }

        /// <summary>
        /// Forwards to the native start call and returns its status.
        /// </summary>
        public int StartDigitalInputEventLogic()
        {
            return DllImport.i_PCIe2200_StartDigitalInputEventLogic(handle);
        }

        /// <summary>
        /// Forwards to the native stop call and returns its status.
        /// </summary>
        public int StopDigitalInputEventLogic()
        {
            return DllImport.i_PCIe2200_StopDigitalInputEventLogic(handle);
        }

        /// <summary>
        /// Forwards to the native release call and returns its status.
        /// </summary>
        public int ReleaseDigitalInputEventLogic()
        {
            return DllImport.i_PCIe2200_ReleaseDigitalInputEventLogic(handle);
        }
        
        #endregion Digital input event logic

	#region Delegates
        /// <summary>
        /// Nested in PCIe2200, so callers refer to them as
        /// PCIe2200.DigitalInputEventLogicEventHandler and PCIe2200.TimerEventHandler; source is
        /// the board object that raised the event.
        /// </summary>
        public delegate void DigitalInputEventLogicEventHandler(object source, DigitalInputEventLogicEventArgs eventArgs);
        public delegate void TimerEventHandler(object source, TimerEventArgs eventArgs);
	#endregion Delegates
    }

    /// <summary>
    /// Static extern declarations for PCIe2200.dll. Because this class is named DllImport, the
    /// attribute is written with its full namespace so the name resolves to the interop attribute.
    /// Every entry returns an Int16 status except pc_PCIe2200_GetLastError.
    /// </summary>
    public class DllImport
    {

        #region Module management
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_GetNumberOfBoards(out Byte pb_NbrOfBoards);

        /// <summary>
        /// pc_Identifier is marked [Out] so native writes are copied back into the caller's array;
        /// dw_IdentifierStringSize gives its capacity and the remaining values come back through
        /// out parameters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_GetBoardInformation(Byte b_BoardIndex,
               UInt32 dw_IdentifierStringSize,
               [Out] Byte[] pc_Identifier,
               out UInt32 pdw_UINumber,
               out UInt32 pdw_DeviceNumber,
               out UInt32 pdw_BusNumber,
               out UInt32 pdw_BaseAddress0,
               out UInt32 pdw_BaseAddress1,
               out UInt32 pdw_BaseAddress2,
               out UInt32 pdw_BaseAddress3,
               out Byte pb_Interrupt);

        /// <summary>
        /// The device handle comes back through the out parameter; OpenBoard stores it only when
        /// the returned status is zero.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_OpenBoardViaIndex(Byte b_BoardIndex,
            out IntPtr ph_DeviceHandle);

        /// <summary>
        /// Takes the identifier as a byte array instead of an index.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_OpenBoardViaIdentifier(Byte[] pc_Identifier,
               out IntPtr ph_DeviceHandle);

        /// <summary>
        /// Takes the handle to close; both CloseBoard and the finalizer call it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_CloseBoard(IntPtr h_DeviceHandle);

        /// <summary>
        /// Returns the version through an out Int32.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_GetDLLVersion(out Int32 pdw_Version);

        /// <summary>
        /// Same shape as the DLL version query, but keyed to an open device handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_GetDeviceDriverVersion(IntPtr h_DeviceHandle,
               out Int32 pdw_Version);

        /// <summary>
        /// Declared as IntPtr rather than string so the marshaller neither copies nor frees the
        /// returned buffer; GetLastError does the copy.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern IntPtr pc_PCIe2200_GetLastError(IntPtr h_DeviceHandle);
        #endregion

        #region Interrupt handling
        /// <summary>
        /// Define the synthax of interrupt function
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void InterruptFunctionEventHandler(
            IntPtr handle,
            Byte overflow,
            UInt32 source,
            UInt32 mask,
            IntPtr args,
            UInt32 argsSize);

        /// <summary>
        /// The delegate is marshalled as an unmanaged function pointer whose calling convention
        /// comes from the Cdecl attribute on InterruptFunctionEventHandler; native code can use it
        /// only while the delegate stays reachable.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_SetBoardIntRoutine(
            IntPtr h_DeviceHandle,
            [MarshalAs(UnmanagedType.FunctionPtr)]InterruptFunctionEventHandler interruptFunction);

        /// <summary>
        /// Unregisters the interrupt routine for the handle; it takes no delegate.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_ResetBoardIntRoutine(IntPtr h_DeviceHandle);
        #endregion

        #region Digital input
        /// <summary>
        /// Digital input reads take the handle first, then channel or port, and return values
        /// through out parameters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Read1DigitalInput(IntPtr deviceHandle, Byte channel, out Byte value);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Read4DigitalInputs(IntPtr deviceHandle, Byte port, out Byte value);

        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Read8DigitalInputs(IntPtr deviceHandle, Byte port, out Byte value);

        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Read16DigitalInputs(IntPtr deviceHandle, out UInt16 value);
        #endregion

        #region Digital output
        /// <summary>
        /// Digital output entries take the handle first and mirror the wrapper methods one to one.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_SetDigitalOutputMemoryOn(IntPtr deviceHandle);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_SetDigitalOutputMemoryOff(IntPtr deviceHandle);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set1DigitalOutputOn(IntPtr deviceHandle, Byte channel);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set1DigitalOutputOff(IntPtr deviceHandle, Byte channel);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set4DigitalOutputsOn(IntPtr deviceHandle, Byte port, Byte mask);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set4DigitalOutputsOff(IntPtr deviceHandle, Byte port, Byte mask);

        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set8DigitalOutputsOn(IntPtr deviceHandle, Byte port, Byte mask);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set8DigitalOutputsOff(IntPtr deviceHandle, Byte port, Byte mask);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set16DigitalOutputsOn(IntPtr deviceHandle, UInt16 mask);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Set16DigitalOutputsOff(IntPtr deviceHandle, UInt16 mask);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_SetAllDigitalOutputs(IntPtr deviceHandle, UInt16 mask);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Get1DigitalOutputStatus(IntPtr deviceHandle, Byte channel, out Byte status);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Get8DigitalOutputsStatus(IntPtr deviceHandle, Byte port, out Byte status);

        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_Get16DigitalOutputsStatus(IntPtr deviceHandle, out UInt16 status);
        #endregion

        #region 16 bit timer
        /// <summary>
        /// Timer entries take the handle, then the timer number, then the remaining values.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_InitAndStartTimer(IntPtr deviceHandle, Byte timerNbr, Byte timeBase, UInt16 reloadValue, Byte interruptFlag);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_ReadTimerValue(IntPtr deviceHandle, Byte timerNbr, out UInt16 value);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_ReadTimerStatus(IntPtr deviceHandle, Byte timerNbr, out Byte timerStatus, out Byte softwareTriggerStatus, out UInt16 timerValue);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_StopAndReleaseTimer(IntPtr deviceHandle, Byte timerNbr);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_TriggerTimer(IntPtr deviceHandle, Byte timerNbr);
        #endregion

        #region 16 bit watchdog
        /// <summary>
        /// Watchdog entries take only the handle and values, with no timer number.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_InitAndStartWatchdog(IntPtr deviceHandle, Byte timeBase, UInt16 reloadValue, Byte interruptFlag);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_StopAndReleaseWatchdog(IntPtr deviceHandle);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_ReadWatchdogValue(IntPtr deviceHandle, out UInt16 value);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_ReadWatchdogStatus(IntPtr deviceHandle, out Byte watchdogStatus, out Byte softwareTriggerStatus, out UInt16 watchdogValue);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_TriggerWatchdog(IntPtr deviceHandle);
        #endregion

        #region Digital input event logic
        /// <summary>
        /// The two mode words are UInt32 on the native side, matching the uint parameters of the
        /// wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_InitDigitalInputEventLogic(IntPtr deviceHandle, UInt32 digitalInputMode1, UInt32 digitalInputMode2);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_StartDigitalInputEventLogic(IntPtr deviceHandle);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_StopDigitalInputEventLogic(IntPtr deviceHandle);
        
        [System.Runtime.InteropServices.DllImport("PCIe2200.dll")]
        public static extern Int16 i_PCIe2200_ReleaseDigitalInputEventLogic(IntPtr deviceHandle);
        #endregion
    }

    /// <summary>
    /// Carries the interrupt mask to TimerEventReceived subscribers; like the digital input args,
    /// one instance per board object is reused for every timer interrupt.
    /// </summary>
    public class TimerEventArgs
    {
        /// <summary>
        /// Set from the callback's mask argument when bit 1 of the source is set.
        /// </summary>
        public uint interruptMask;
    }
}
