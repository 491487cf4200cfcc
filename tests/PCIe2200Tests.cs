/*
 * Tests the PCIe2200 wrapper on board 0. It covers opening and error reporting, switching outputs
 * through 1-, 4-, 8- and 16-bit calls, and reading the 16 inputs from a file named by
 * PCIE2200_INPUTS. It also covers the watchdog, a timer's interrupt and the input event logic. The
 * interrupt tests queue each event's interrupt mask in a BlockingCollection, so the test thread
 * can wait on them with a timeout. They also check that ResetBoardIntRoutine stops further events.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using PCIe2200_NET;
using Xunit;

public class PCIe2200Tests
{
    readonly PCIe2200 board = PCIe2200.OpenBoard(0);

    /// <summary>
    /// Reads all 16 outputs as one word for the assertions.
    /// </summary>
    ushort Outputs()
    {
        board.Get16DigitalOutputsStatus(out ushort status);
        return status;
    }

    [Fact]
    public void OpensBoardsAndReportsErrors()
    {
        // OpenBoard prints its index error to the console, captured here.
        var console = new StringWriter();
        Console.SetOut(console);
        Assert.Equal(1, PCIe2200.GetBoardCount());
        Assert.Null(PCIe2200.OpenBoard(1));
        Assert.Contains("Invalid index!", console.ToString());

        // GetLastError stays empty until a call fails; output 16 lies past outputs 0-15.
        Assert.Equal("", board.GetLastError());
        Assert.NotEqual(0, board.Set1DigitalOutputOn(16));
        Assert.Equal("channel or port out of range", board.GetLastError());
        Assert.Equal(0, board.CloseBoard());
        Assert.NotEqual(0, board.SetDigitalOutputMemoryOn());
    }

    [Fact]
    public void SwitchesOutputsAsTheOutputMemoryAllows()
    {
        // Sets every output off so the word starts at 0 whatever earlier calls left.
        board.SetAllDigitalOutputs(0);
        board.SetDigitalOutputMemoryOn();
        board.Set1DigitalOutputOn(1);
        // 4-bit port 1 is outputs 4-7 and only the low four mask bits count, so 0x13 switches
        // outputs 4 and 5. With output 1, 8-bit port 1 bits 0 and 7 (outputs 8 and 15) and 0x0200,
        // that gives 0x8332.
        board.Set4DigitalOutputsOn(1, 0x13);
        board.Set8DigitalOutputsOn(1, 0x81);
        board.Set16DigitalOutputsOn(0x0200);
        Assert.Equal(0x8332, Outputs());

        // Switching outputs 1, 4, 15 and 9 off leaves 0x0120: output 5 on, and 8-bit port 1
        // reading 0x01.
        board.Set1DigitalOutputOff(1);
        board.Set4DigitalOutputsOff(1, 0x1);
        board.Set8DigitalOutputsOff(1, 0x80);
        board.Set16DigitalOutputsOff(0x0200);
        Assert.Equal(0x0120, Outputs());
        board.Get1DigitalOutputStatus(5, out byte output5);
        board.Get8DigitalOutputsStatus(1, out byte port1);
        Assert.Equal(1, output5);
        Assert.Equal(0x01, port1);

        // With memory off, Set1DigitalOutputOn replaces the word with 0x0004. A switch-off is
        // refused and leaves that word as it is, and 4-bit port 4 lies past ports 0-3.
        board.SetDigitalOutputMemoryOff();
        board.Set1DigitalOutputOn(2);
        Assert.NotEqual(0, board.Set16DigitalOutputsOff(0x0004));
        Assert.Equal(0x0004, Outputs());
        Assert.NotEqual(0, board.Set4DigitalOutputsOn(4, 0x1));
    }

    [Fact]
    public void ReadsInputsFromTheInputFile()
    {
        string inputs = Path.GetTempFileName();
        // 0xA5C3: input 15 is on, 4-bit port 3 (inputs 12-15) is 0x0A, 8-bit port 0 is 0xC3, and
        // 8-bit port 2 does not exist.
        File.WriteAllText(inputs, "0xA5C3");
        Environment.SetEnvironmentVariable("PCIE2200_INPUTS", inputs);
        board.Read1DigitalInput(15, out byte input15);
        board.Read4DigitalInputs(3, out byte port3);
        board.Read8DigitalInputs(0, out byte port0);
        board.Read16DigitalInputs(out ushort all);
        Assert.Equal(1, input15);
        Assert.Equal(0x0A, port3);
        Assert.Equal(0xC3, port0);
        Assert.Equal(0xA5C3, all);
        Assert.NotEqual(0, board.Read8DigitalInputs(2, out port0));

        // With the file gone, the inputs read 0.
        File.Delete(inputs);
        board.Read16DigitalInputs(out all);
        Assert.Equal(0, all);
    }

    [Fact]
    public void WatchdogKeptAliveByTriggersRunsOutWhenLeftAlone()
    {
        board.SetAllDigitalOutputs(0xFFFF);
        // A first argument of 3 is refused, while 1 is accepted.
        Assert.NotEqual(0, board.InitAndStartWatchdog(3, 100, 0));
        Assert.Equal(0, board.InitAndStartWatchdog(1, 500, 0));
        // Six triggers 100 ms apart outlast the 500 given, so only the triggers keep it alive. The
        // status is 0 and the trigger flag 1, and the remaining count lies within 1-500. The
        // value, read afterwards, is no larger than that count.
        for (int i = 0; i < 6; i++)
        {
            Thread.Sleep(100);
            Assert.Equal(0, board.TriggerWatchdog());
        }
        board.ReadWatchdogStatus(out byte status, out byte trigger, out ushort left);
        board.ReadWatchdogValue(out ushort value);
        Assert.Equal(0, status);
        Assert.Equal(1, trigger);
        Assert.InRange(left, 1, 500);
        Assert.InRange(value, 1, left);

        // Left alone it runs out: status 1, trigger flag cleared, all outputs off. After the
        // release a trigger fails.
        Assert.True(Wait.Until(() => board.ReadWatchdogStatus(out status, out trigger, out left) == 0 && status == 1));
        Assert.Equal(0, trigger);
        Assert.Equal(0, Outputs());
        Assert.Equal(0, board.StopAndReleaseWatchdog());
        Assert.NotEqual(0, board.TriggerWatchdog());
    }

    [Fact]
    public void TimerRaisesItsInterruptUntilTheRoutineIsReset()
    {
        var masks = new BlockingCollection<uint>();
        board.TimerEventReceived += (source, e) => masks.Add(e.interruptMask);
        // Timer 3 is refused, and timer 2 cannot be read before it is started.
        Assert.NotEqual(0, board.InitAndStartTimer(3, 1, 20, 1));
        Assert.NotEqual(0, board.ReadTimerValue(2, out ushort value));
        Assert.Equal(0, board.SetBoardIntRoutine());
        // Timer 2 started with 20 raises events repeatedly, each with mask 1 << 2 = 0x4, the bit
        // of timer 2.
        Assert.Equal(0, board.InitAndStartTimer(2, 1, 20, 1));
        for (int i = 0; i < 3; i++)
        {
            Assert.True(masks.TryTake(out uint mask, 5000));
            Assert.Equal(1u << 2, mask);
        }
        board.ReadTimerValue(2, out value);
        Assert.InRange(value, 0, 20);
        // After a trigger the first status read shows trigger flag 1 and the next shows 0, so
        // reading the status clears the flag.
        Assert.Equal(0, board.TriggerTimer(2));
        board.ReadTimerStatus(2, out byte status, out byte trigger, out value);
        Assert.Equal(1, status);
        Assert.Equal(1, trigger);
        board.ReadTimerStatus(2, out status, out trigger, out value);
        Assert.Equal(0, trigger);

        // Once the routine is reset, events already queued are drained and no new one arrives
        // within 200 ms; after the stop a trigger fails.
        Assert.Equal(0, board.ResetBoardIntRoutine());
        while (masks.TryTake(out _)) { }
        Assert.False(masks.TryTake(out _, 200));
        Assert.Equal(0, board.StopAndReleaseTimer(2));
        Assert.NotEqual(0, board.TriggerTimer(2));
    }

    [Fact]
    public void InputEventLogicRaisesTheSelectedEdges()
    {
        string inputs = Path.GetTempFileName();
        File.WriteAllText(inputs, "0");
        Environment.SetEnvironmentVariable("PCIE2200_INPUTS", inputs);
        var masks = new BlockingCollection<uint>();
        board.DigitalInputEventLogicEventReceived += (source, e) => masks.Add(e.interruptMask);
        Assert.Equal(0, board.SetBoardIntRoutine());
        // Input 3 on its rising edge (first word), input 5 on its falling edge (second word).
        Assert.Equal(0, board.InitDigitalInputEventLogic(1u << 6, 2u << 10));
        Assert.Equal(0, board.StartDigitalInputEventLogic());

        // The mode shifts here are twice the input number (3 → 6, 5 → 10). Writing 0x28 raises
        // inputs 3 and 5, but only input 3's rising edge is selected, so the mask is 0x08. Writing
        // 0 drops both, and only input 5's falling edge fires, giving 0x20.
        File.WriteAllText(inputs, "0x28");
        Assert.True(masks.TryTake(out uint mask, 5000));
        Assert.Equal(0x08u, mask);
        File.WriteAllText(inputs, "0");
        Assert.True(masks.TryTake(out mask, 5000));
        Assert.Equal(0x20u, mask);

        // Once reset, input 3 rising again raises nothing; after the release the logic can no
        // longer be started.
        Assert.Equal(0, board.ResetBoardIntRoutine());
        File.WriteAllText(inputs, "0x08");
        Assert.False(masks.TryTake(out mask, 200));
        Assert.Equal(0, board.StopDigitalInputEventLogic());
        Assert.Equal(0, board.ReleaseDigitalInputEventLogic());
        Assert.NotEqual(0, board.StartDigitalInputEventLogic());
    }
}
