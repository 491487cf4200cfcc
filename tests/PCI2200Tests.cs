/*
 * Tests the PCI2200 wrapper on board 0. It covers opening the board and switching outputs under
 * both output-memory settings. It also reads the eight inputs from a file named by an environment
 * variable and reloads and triggers the watchdog. Its methods take ref arguments, so each variable
 * is given a value first.
 */
using System;
using System.IO;
using PCI2200_NET;
using Xunit;

public class PCI2200Tests
{
    readonly PCI2200 board = PCI2200.OpenBoard(0);

    [Fact]
    public void OpensBoards()
    {
        Assert.Equal(1, PCI2200.GetBoardNumber());
        Assert.NotNull(board);
        // OpenBoard reports a bad index by printing to the console, which is captured here to
        // check the text.
        var console = new StringWriter();
        Console.SetOut(console);
        Assert.Null(PCI2200.OpenBoard(1));
        Assert.Equal("index not valid", console.ToString().Trim());
        Assert.Equal(0, board.CloseBoard());
        Assert.NotEqual(0, board.SetDigitalOutputMemoryOn());
    }

    [Fact]
    public void SwitchesOutputsAsTheOutputMemoryAllows()
    {
        ushort outputs = 0;
        byte output9 = 0;
        board.SetDigitalOutputMemoryOff();
        // With memory off each call replaces the word: 8-bit port 1 mask 0x03 sets outputs 8 and
        // 9, then bit 3 of 4-bit port 3 (output 15) replaces them, giving 0x8000.
        board.Set8DigitalOutputsOn(1, 0x03);
        board.Set4DigitalOutputsOn(3, 0x8);
        board.Get16DigitalOutputsStatus(ref outputs);
        Assert.Equal(0x8000, outputs);
        Assert.NotEqual(0, board.Set4DigitalOutputsOff(3, 0x8));

        board.SetDigitalOutputMemoryOn();
        // With memory on: 0x8000 | 0x0300 = 0x8300, and output 0 gives 0x8301. Then output 15
        // (8-bit port 1 bit 7), output 8 (4-bit port 2 bit 0) and 0x0001 go off, leaving 0x0200.
        // Output 8 is already off.
        board.Set16DigitalOutputsOn(0x0300);
        board.Set1DigitalOutputOn(0);
        board.Set8DigitalOutputsOff(1, 0x80);
        board.Set4DigitalOutputsOff(2, 0x1);
        board.Set16DigitalOutputsOff(0x0001);
        board.Set1DigitalOutputOff(8);
        board.Get16DigitalOutputsStatus(ref outputs);
        board.Get1DigitalOutputsStatus(9, ref output9);
        Assert.Equal(0x0200, outputs);
        Assert.Equal(1, output9);
    }

    [Fact]
    public void ReadsInputsFromTheInputFile()
    {
        string inputs = Path.GetTempFileName();
        // 0x00A6 is 1010 0110: input 1 is on, 4-bit port 1 (inputs 4-7) reads 0x0A, and input 8
        // lies past the eight inputs, so reading it fails.
        File.WriteAllText(inputs, "0x00A6");
        Environment.SetEnvironmentVariable("PCI2200_INPUTS", inputs);
        byte input1 = 0, port1 = 0;
        ushort all = 0;
        board.Read1DigitalInput(1, ref input1);
        board.Read4DigitalInputs(1, ref port1);
        board.Read8DigitalInputs(ref all);
        Assert.Equal(1, input1);
        Assert.Equal(0x0A, port1);
        Assert.Equal(0x00A6, all);
        Assert.NotEqual(0, board.Read1DigitalInput(8, ref input1));
    }

    [Fact]
    public void WatchdogRunsOutOnItsNewValue()
    {
        byte status = 1;
        board.SetDigitalOutputMemoryOn();
        board.Set16DigitalOutputsOn(0x0FF0);
        Assert.Equal(0, board.InitAndStartWatchdog(60000));
        // A negative value is refused; setting 20 does not by itself make the watchdog run out.
        Assert.NotEqual(0, board.WatchdogSetValue(-1));
        Assert.Equal(0, board.WatchdogSetValue(20));
        board.ReadWatchdogStatus(ref status);
        Assert.Equal(0, status);

        // After a trigger the watchdog runs out on its new value of 20 rather than the 60000 it
        // started with, clearing the outputs; triggering and a second release then fail.
        Assert.Equal(0, board.TriggerWatchdog());
        Assert.True(Wait.Until(() => board.ReadWatchdogStatus(ref status) == 0 && status == 1));
        ushort outputs = 1;
        board.Get16DigitalOutputsStatus(ref outputs);
        Assert.Equal(0, outputs);
        Assert.NotEqual(0, board.TriggerWatchdog());
        Assert.Equal(0, board.StopAndReleaseWatchdog());
        Assert.NotEqual(0, board.StopAndReleaseWatchdog());
    }
}
