/*
 * Each test sets inputs in ResGlobalVars or in the retained struct behind __R, advances the
 * simulated Clock and asserts on the globals or on Sequence_Timer. The helpers build on each
 * other: Run steps time, Bottles pulses ICM_2, FillBatch completes a batch and StartCycle waits
 * for step 1. Since all of this state is static, the constructor resets it and parallel test runs
 * are turned off.
 */
using System;
using System.Iec61131Lib;
using System.Iec61131Lib.__1stSTD_RESEx;
using ProConOS_eCLR;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives FeedSequence as the runtime does: rctor(), __Init(), then one __Process() every 10 ms.
public unsafe class FeedSequenceTests
{
    private readonly FeedSequence program = new FeedSequence();

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from cleared globals and a
    /// fresh program at Clock.Ms 0.
    /// </summary>
    public FeedSequenceTests()
    {
        foreach(var field in typeof(ResGlobalVars).GetFields())
        {
            if(!field.FieldType.IsPointer)
            {
                // For each value type this gives its default, false or 0. The pointer __R is
                // skipped here and its struct is cleared on the next line instead.
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
            }
        }
        *ResGlobalVars.__R = default;
        Clock.Ms = 0;
        program.rctor();
        program.__Init();
    }

    private void Run(int ms)
    {
        // The loop covers ms in 10 ms scans and rounds up, so Run(15) makes two scans.
        for(int t = 0; t < ms; t += 10)
        {
            Clock.Ms += 10;
            program.__Process();
        }
    }

    /// <summary>
    /// Each bottle keeps ICM_2 on for 30 ms and off for 30 ms, which gives one rising and one
    /// falling edge per 60 ms.
    /// </summary>
    private void Bottles(int count)
    {
        for(int i = 0; i < count; i++)
        {
            ResGlobalVars.ICM_2 = true;
            Run(30);
            ResGlobalVars.ICM_2 = false;
            Run(30);
        }
    }

    // A full batch, the sixth bottle held on ICM_2 until it is filtered.
    private void FillBatch()
    {
        (*ResGlobalVars.__R).INM_STEG_1_TIME = 100;
        (*ResGlobalVars.__R).INM_STEG_2_TIME = 100;
        (*ResGlobalVars.__R).INM_STEG_4_TIME = 200;
        ResGlobalVars.START_AUTO = true;
        ResGlobalVars.AUTO = true;
        ResGlobalVars.ICM_1 = true;
        Bottles(5);
        ResGlobalVars.ICM_2 = true;
        // This is 201 scans with ICM_2 held on. As EntrySensorIsFilteredFor2000Ms shows, 2000 ms
        // is one scan short of setting ICM_2_FILT.
        Run(2010);
        Assert.True(ResGlobalVars.ICM_2_FILT);
    }

    // Step 1 follows INM_STEG_1_TIME after a full batch.
    private void StartCycle()
    {
        FillBatch();
        // Step 1 must still be off at 90 ms and on at 100 ms, which matches INM_STEG_1_TIME = 100.
        Run(90);
        Assert.False(ResGlobalVars.INM_STEG_1);
        Run(10);
        Assert.True(ResGlobalVars.INM_STEG_1);
    }

    [Fact]
    public void BatchCountsEachRisingEdgeOfICM_2WithAuto()
    {
        // Without AUTO the bottles are not counted.
        Bottles(3);
        Assert.Equal(0, ResGlobalVars.ANTAL_FLASKOR);
        ResGlobalVars.AUTO = true;
        ResGlobalVars.ICM_2 = true;
        // Holding ICM_2 for 500 ms counts once, so counting is on edges and not on level.
        Run(500);
        Assert.Equal(1, ResGlobalVars.ANTAL_FLASKOR);
        ResGlobalVars.ICM_2 = false;
        Run(10);
        Bottles(4);
        // After five bottles the batch is not yet done; the sixth sets INM_ICM_2_CONT_DONE.
        Assert.Equal(5, ResGlobalVars.ANTAL_FLASKOR);
        Assert.False(ResGlobalVars.INM_ICM_2_CONT_DONE);
        Bottles(1);
        Assert.Equal(6, ResGlobalVars.ANTAL_FLASKOR);
        Assert.True(ResGlobalVars.INM_ICM_2_CONT_DONE);
    }

    [Fact]
    public void EntrySensorIsFilteredFor2000Ms()
    {
        ResGlobalVars.ICM_2 = true;
        Run(1900);
        ResGlobalVars.ICM_2 = false;
        Run(10);
        ResGlobalVars.ICM_2 = true;
        Run(2000);
        Assert.False(ResGlobalVars.ICM_2_FILT);
        Run(10);
        Assert.True(ResGlobalVars.ICM_2_FILT);
    }

    [Fact]
    public void InfeedCycleRunsStepsOneToFourAndEnds()
    {
        StartCycle();
        Assert.Equal(1, ResGlobalVars.INM_STEG_NR);
        Assert.True((*ResGlobalVars.__R).INM_STEG_STARTAD);
        Run(50);
        Assert.Equal(6, ResGlobalVars.ANTAL_FLASKOR);
        Run(10);
        Assert.Equal(0, ResGlobalVars.ANTAL_FLASKOR);
        Assert.False(ResGlobalVars.INM_ICM_2_CONT_DONE);
        Run(30);
        Assert.True(ResGlobalVars.INM_STEG_1);
        Run(10);
        Assert.False(ResGlobalVars.INM_STEG_1);
        Assert.False(ResGlobalVars.INM_STEG_2);
        Assert.True(ResGlobalVars.INM_STEG_3);
        Assert.Equal(3, ResGlobalVars.INM_STEG_NR);
        ResGlobalVars.IB_1 = true;
        Run(200);
        Assert.True(ResGlobalVars.INM_STEG_3);
        Run(10);
        Assert.True(ResGlobalVars.INM_STEG_4);
        Assert.Equal(4, ResGlobalVars.INM_STEG_NR);
        ResGlobalVars.INP_1 = true;
        Run(10);
        Assert.False(ResGlobalVars.INM_STEG_4);
        Assert.Equal(0, ResGlobalVars.INM_STEG_NR);
        Assert.False((*ResGlobalVars.__R).INM_STEG_STARTAD);
    }

    [Fact]
    public void SummedAlarmHoldsStepOneOff()
    {
        // Even with a full batch, an active SUMMALARM keeps step 1 and the started flag off.
        ResGlobalVars.SUMMALARM = true;
        FillBatch();
        Run(1000);
        Assert.True(ResGlobalVars.INM_ICM_2_CONT_DONE);
        Assert.False(ResGlobalVars.INM_STEG_1);
        Assert.False((*ResGlobalVars.__R).INM_STEG_STARTAD);
    }

    [Fact]
    public void SecondPathIntoStepFourSkipsTheHoldTime()
    {
        StartCycle();
        Run(100);
        Assert.True(ResGlobalVars.INM_STEG_3);
        // With OP_1, IB_1 and NOLL all on, step 3 goes to step 4 on the next scan, without waiting
        // out the 200 ms hold used in InfeedCycleRunsStepsOneToFourAndEnds.
        ResGlobalVars.OP_1 = true;
        ResGlobalVars.IB_1 = true;
        ResGlobalVars.NOLL = true;
        Run(10);
        Assert.False(ResGlobalVars.INM_STEG_3);
        Assert.True(ResGlobalVars.INM_STEG_4);
        Assert.Equal(4, ResGlobalVars.INM_STEG_NR);
    }

    [Fact]
    public void FallingEdgesOfICM_2AreCountedOnlyDuringStepOne()
    {
        Bottles(2);
        // Before the cycle starts, falling edges are not counted.
        Assert.Equal(0, ResGlobalVars.INM_ICM_2_CONT);
        StartCycle();
        (*ResGlobalVars.__R).INM_STEG_2_TIME = 10000;
        ResGlobalVars.ICM_2 = false;
        Run(10);
        Assert.Equal(1, ResGlobalVars.INM_ICM_2_CONT);
        Bottles(2);
        Assert.Equal(3, ResGlobalVars.INM_ICM_2_CONT);
        // Unlike CTUD, which stops at Int16's maximum, this count wraps to -32768.
        ResGlobalVars.INM_ICM_2_CONT = 32767;
        Bottles(1);
        Assert.Equal(-32768, ResGlobalVars.INM_ICM_2_CONT);
        ResGlobalVars.START_AUTO = false;
        Run(10);
        // Dropping START_AUTO clears the count.
        Assert.Equal(0, ResGlobalVars.INM_ICM_2_CONT);
    }

    [Fact]
    public void SequenceTimerRunsOnlyDuringStepThree()
    {
        ResGlobalVars.tSeqTimerTime = 150;
        StartCycle();
        // The timer stays at 0 in step 1; it runs only while step 3 is active.
        Assert.Equal(0u, program.Sequence_Timer.ET);
        Run(100);
        Assert.True(ResGlobalVars.INM_STEG_3);
        Run(140);
        Assert.Equal(140u, program.Sequence_Timer.ET);
        Assert.False(program.Sequence_Timer.Q);
        Run(10);
        Assert.True(program.Sequence_Timer.Q);
        ResGlobalVars.OP_1 = ResGlobalVars.IB_1 = ResGlobalVars.NOLL = true;
        // Once step 4 is reached, the timer's IN is off, so ET and Q go back to 0.
        Run(20);
        Assert.True(ResGlobalVars.INM_STEG_4);
        Assert.Equal(0u, program.Sequence_Timer.ET);
        Assert.False(program.Sequence_Timer.Q);
    }

    [Fact]
    public void ResetClearsStepsStartedFlagAndStepNumber()
    {
        StartCycle();
        Run(100);
        // Step 5 and the retained step 10 are never reached in this cycle; they are set here so
        // the test shows the reset clears them too.
        ResGlobalVars.INM_STEG_5 = true;
        (*ResGlobalVars.__R).INM_STEG_10 = true;
        ResGlobalVars.INM_STEG_RESET = true;
        Run(10);
        Assert.False(ResGlobalVars.INM_STEG_3);
        Assert.False(ResGlobalVars.INM_STEG_5);
        Assert.False((*ResGlobalVars.__R).INM_STEG_10);
        Assert.False((*ResGlobalVars.__R).INM_STEG_STARTAD);
        Assert.Equal(0, ResGlobalVars.INM_STEG_NR);
    }
}
