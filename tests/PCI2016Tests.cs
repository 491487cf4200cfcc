/*
 * Tests the PCI2016 wrapper on board 0. It covers opening and closing the board and switching
 * outputs with output memory on and off. It also covers the watchdog, which clears the outputs
 * when it runs out, checked both by polling its status and through the board's interrupt event.
 */
using System.Threading;
using PCI2016_NET;
using Xunit;

public class PCI2016Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test opens board 0 afresh.
    /// </summary>
    readonly PCI2016 board = PCI2016.OpenBoard(0);

    [Fact]
    public void OpensBoardsAndReportsErrors()
    {
        Assert.Equal(1, PCI2016.GetBoardCount());
        Assert.Null(PCI2016.OpenBoard(1));
        board.SetDigitalOutputMemoryOff();
        // With output memory off, a switch-off is refused and its reason is kept for GetLastError.
        Assert.NotEqual(0, board.Set1DigitalOutputOff(0));
        Assert.Equal("digital output memory is off", board.GetLastError());
        Assert.Equal(0, board.CloseBoard());
        // After CloseBoard the handle refuses further calls.
        Assert.NotEqual(0, board.SetDigitalOutputMemoryOn());
    }

    [Fact]
    public void SwitchesOutputsAsTheOutputMemoryAllows()
    {
        // With memory off each call replaces the whole output word, so only output 1 remains:
        // 0x0002.
        board.SetDigitalOutputMemoryOff();
        board.Set16DigitalOutputsOn(0x00F0);
        board.Set1DigitalOutputOn(1);
        board.Get16DigitalOutputsStatus(out ushort outputs);
        Assert.Equal(0x0002, outputs);

        // With memory on the calls build on the current word: 0x0002 | 0x00F0 = 0x00F2, output 1
        // off gives 0x00F0, clearing 0x0010 gives 0x00E0, in which output 5 is on.
        board.SetDigitalOutputMemoryOn();
        board.Set16DigitalOutputsOn(0x00F0);
        board.Set1DigitalOutputOff(1);
        board.Set16DigitalOutputsOff(0x0010);
        board.Get16DigitalOutputsStatus(out outputs);
        board.Get1DigitalOutputStatus(5, out byte output5);
        Assert.Equal(0x00E0, outputs);
        Assert.Equal(1, output5);
    }

    [Fact]
    public void WatchdogKeptAliveByTriggersRunsOutWhenLeftAlone()
    {
        byte status = 1;
        board.SetDigitalOutputMemoryOn();
        board.Set16DigitalOutputsOn(0x0003);
        Assert.Equal(0, board.InitAndStartWatchdog(500));
        // Six triggers 100 ms apart span 600 ms, more than the 500 ms given, so the watchdog is
        // still running only because the triggers keep it alive.
        for (int i = 0; i < 6; i++)
        {
            Thread.Sleep(100);
            Assert.Equal(0, board.TriggerWatchdog());
        }
        board.ReadWatchdogStatus(out status);
        Assert.Equal(0, status);

        // Left alone, it runs out: status turns 1 and all outputs are cleared.
        Assert.True(Wait.Until(() => board.ReadWatchdogStatus(out status) == 0 && status == 1));
        board.Get16DigitalOutputsStatus(out ushort outputs);
        Assert.Equal(0, outputs);
        Assert.Equal(0, board.StopAndReleaseWatchdog());
    }

    [Fact]
    public void WatchdogRunningOutRaisesTheInterruptUntilTheRoutineIsReset()
    {
        var raised = new AutoResetEvent(false);
        board.dummyEventReceived += source => raised.Set();
        // The handler fires only while the routine is set; after ResetBoardIntRoutine a 20 ms
        // run-out raises nothing within 300 ms.
        Assert.Equal(0, board.SetBoardIntRoutine());
        Assert.Equal(0, board.InitAndStartWatchdog(20));
        Assert.True(raised.WaitOne(5000));
        board.StopAndReleaseWatchdog();

        Assert.Equal(0, board.ResetBoardIntRoutine());
        board.InitAndStartWatchdog(20);
        Assert.False(raised.WaitOne(300));
        board.StopAndReleaseWatchdog();
    }
}
