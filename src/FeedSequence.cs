/*
 * Runs one scan of a feed step sequence whose step flags, step number and inputs all live in
 * ResGlobalVars, some of them through the pointer ResGlobalVars.__R. The constructor creates the
 * function blocks, __Init initialises each one, and __Process evaluates the rungs top to bottom.
 * Each scan applies the reset first, then the edge count, the piece counter and the input filter,
 * then the step transitions in order. A transition set early in a scan is read by the rungs below
 * it in that same scan, so reordering the rungs changes timing.
 */
using System;
using System.Iec61131Lib;
using System.Iec61131Lib.__1stSTD_RESEx;
namespace ProConOS_eCLR{
    [PROGRAM]
    public class FeedSequence
    {
        #region Function_Blocks
        [FUNCTION_BLOCK]
        public TON STEG1_TON;
        [FUNCTION_BLOCK]
        public TON STEG2_TON;
        [FUNCTION_BLOCK]
        public R_TRIG R_TRIG_1;
        [FUNCTION_BLOCK]
        public TON STEG3_TON;
        [FUNCTION_BLOCK]
        public TON STEG4_TON;
        public bool SpareFlag;
        public bool TEMP_BOOL;
        [FUNCTION_BLOCK]
        public F_TRIG F_TRIG_1;
        [FUNCTION_BLOCK]
        public CTUD FLASKOR_ANTAL;
        [FUNCTION_BLOCK]
        public TON RESET_FLASKOR;
        [FUNCTION_BLOCK]
        public TON FILT_ICM_2;
        [FUNCTION_BLOCK]
        public TON_R Sequence_Timer;
        [FUNCTION_BLOCK]
        public TON tHoldingTimeINMPusher;
        public bool INMATNING__24;
        public bool INMATNING__132;
        public bool INMATNING__133;
        public bool INMATNING__147;
        public bool INMATNING__148;
        public bool INMATNING__183;
        public bool INMATNING__345;
        public bool INMATNING__239;
        public bool INMATNING__105;
        public __CSS __css;
        #endregion
        #region Private_Methods
        /// <summary>
        /// Calls __Init on each of the eleven function blocks created by the constructor, so it
        /// must run after construction.
        /// </summary>
        public void __Init()
        {
            STEG1_TON.__Init();
            STEG2_TON.__Init();
            R_TRIG_1.__Init();
            STEG3_TON.__Init();
            STEG4_TON.__Init();
            F_TRIG_1.__Init();
            FLASKOR_ANTAL.__Init();
            RESET_FLASKOR.__Init();
            FILT_ICM_2.__Init();
            Sequence_Timer.__Init();
            tHoldingTimeINMPusher.__Init();
        }
        public void __RInit()
        {
        }
        #endregion
        #region Constructor_and_Destructor
        /// <summary>
        /// Only allocates the blocks; their state is set up by __Init.
        /// </summary>
        public FeedSequence()
        {
            STEG1_TON = new TON();
            STEG2_TON = new TON();
            R_TRIG_1 = new R_TRIG();
            STEG3_TON = new TON();
            STEG4_TON = new TON();
            F_TRIG_1 = new F_TRIG();
            FLASKOR_ANTAL = new CTUD();
            RESET_FLASKOR = new TON();
            FILT_ICM_2 = new TON();
            Sequence_Timer = new TON_R();
            tHoldingTimeINMPusher = new TON();
        }
        #endregion
        #region Public_Methods
        public void rctor()
        {
            Sequence_Timer.rctor();
        }
        public unsafe void __Process()
        {
            // The reset rungs come first, so a timer whose output is already true later in the
            // same scan can set its step again straight after the reset.
            __temp_1 = ResGlobalVars.INM_STEG_RESET;
            if(__temp_1)
            {
                (*ResGlobalVars.__R).INM_STEG_STARTAD = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_1 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_2 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_3 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_4 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_5 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_6 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_7 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_8 = ((bool) false);
            }
            if(__temp_1)
            {
                ResGlobalVars.INM_STEG_9 = ((bool) false);
            }
            if(__temp_1)
            {
                (*ResGlobalVars.__R).INM_STEG_10 = ((bool) false);
            }
            INMATNING__24 = __temp_1;
            if(INMATNING__24)
            {
                ResGlobalVars.INM_STEG_NR = ((System.Int16) 0);
            }
            // F_TRIG gives Q for one scan when ICM_2 goes from true to false, so each falling edge
            // adds exactly one below.
            F_TRIG_1.CLK = ((bool) ResGlobalVars.ICM_2);
            F_TRIG_1.__Process();
            // Counts falling edges of ICM_2 only while INM_STEG_1 is set. For example, three drops
            // during step 1 leave INM_ICM_2_CONT at 3.
            INMATNING__132 = (F_TRIG_1.Q & ResGlobalVars.INM_STEG_1);
            INMATNING__133 = INMATNING__132;
            if(INMATNING__132)
            {
                // The sum is formed in int and then narrowed to Int16, so 32767 + 1 wraps to
                // -32768. INMATNING__133 records whether the sum was in range.
                int sum = 1 + ResGlobalVars.INM_ICM_2_CONT;
                ResGlobalVars.INM_ICM_2_CONT = ((System.Int16) sum);
                INMATNING__133 = (sum <= System.Int16.MaxValue && !(sum < System.Int16.MinValue));
            }
            TEMP_BOOL = INMATNING__133;
            ResGlobalVars.INM_ICM_2_CONT_DONE = (ResGlobalVars.INM_ICM_2_CONT >= 6);
            // The edge count is cleared on every scan outside step 1 or without START_AUTO, so it
            // never carries over between cycles.
            INMATNING__147 = (!ResGlobalVars.START_AUTO | !ResGlobalVars.INM_STEG_1);
            INMATNING__148 = INMATNING__147;
            if(INMATNING__147)
            {
                ResGlobalVars.INM_ICM_2_CONT = ((System.Int16) 0);
            }
            TEMP_BOOL = INMATNING__148;
            // CTUD counts up on a rising edge of CU, so each rising edge of ICM_2 while AUTO is
            // set adds one. With PV at 6, QU becomes true once CV reaches 6.
            FLASKOR_ANTAL.CU = (ResGlobalVars.AUTO & ResGlobalVars.ICM_2);
            // The counter is cleared when INM_STEG_1 has stayed true for the preset of 50, so
            // every new step 1 starts the count again from zero.
            RESET_FLASKOR.IN = ((bool) ResGlobalVars.INM_STEG_1);
            RESET_FLASKOR.PT = ((System.UInt32) 50);
            RESET_FLASKOR.__Process();
            FLASKOR_ANTAL.RESET = ((bool) RESET_FLASKOR.Q);
            FLASKOR_ANTAL.PV = ((System.Int16) 6);
            FLASKOR_ANTAL.__Process();
            ResGlobalVars.ANTAL_FLASKOR = FLASKOR_ANTAL.CV;
            ResGlobalVars.INM_ICM_2_CONT_DONE = ((bool) FLASKOR_ANTAL.QU);
            // ICM_2_FILT goes true only after ICM_2 has stayed true for the full preset of 2000,
            // and any drop restarts the delay.
            FILT_ICM_2.IN = ((bool) ResGlobalVars.ICM_2);
            FILT_ICM_2.PT = ((System.UInt32) 2000);
            FILT_ICM_2.__Process();
            ResGlobalVars.ICM_2_FILT = ((bool) FILT_ICM_2.Q);
            // The !INM_STEG_STARTAD term drops IN as soon as step 1 latches STARTAD. The TON then
            // resets, so its Q is true for one scan only. The start also needs
            // INM_ICM_2_CONT_DONE, so the counter must have reached 6.
            STEG1_TON.IN = (ResGlobalVars.START_AUTO & !ResGlobalVars.SUMMALARM & !ResGlobalVars.KAP_STEG_STARTAD & ResGlobalVars.ICM_1 & ResGlobalVars.INM_ICM_2_CONT_DONE & ResGlobalVars.ICM_2_FILT & !(*ResGlobalVars.__R).INM_STEG_STARTAD);
            STEG1_TON.PT = (*ResGlobalVars.__R).INM_STEG_1_TIME;
            STEG1_TON.__Process();
            __temp_2 = ((bool) STEG1_TON.Q);
            if(__temp_2)
            {
                (*ResGlobalVars.__R).INM_STEG_STARTAD = ((bool) true);
            }
            if(__temp_2)
            {
                ResGlobalVars.INM_STEG_1 = ((bool) true);
            }
            if(STEG1_TON.Q)
            {
                ResGlobalVars.INM_STEG_NR = ((System.Int16) 1);
            }
            // After step 2 is set, INM_STEG_1 is cleared, so IN falls on the next scan and this
            // timer resets.
            STEG2_TON.IN = (ResGlobalVars.INM_STEG_1 & ResGlobalVars.ICM_1);
            STEG2_TON.PT = (*ResGlobalVars.__R).INM_STEG_2_TIME;
            STEG2_TON.__Process();
            __temp_3 = ((bool) STEG2_TON.Q);
            if(__temp_3)
            {
                ResGlobalVars.INM_STEG_2 = ((bool) true);
            }
            if(__temp_3)
            {
                ResGlobalVars.INM_STEG_1 = ((bool) false);
            }
            if(STEG2_TON.Q)
            {
                ResGlobalVars.INM_STEG_NR = ((System.Int16) 2);
            }
            // This transition has no timer. Because INM_STEG_2 may have been set a few rungs
            // above, steps 2 and 3 can both be entered in the same scan.
            __temp_4 = (ResGlobalVars.INM_STEG_2 & !ResGlobalVars.OCM_1 & !ResGlobalVars.IB_1 & !ResGlobalVars.UTM_STEG_STARTAD & !ResGlobalVars.FYLL_STEG_STARTAD);
            if(__temp_4)
            {
                ResGlobalVars.INM_STEG_3 = ((bool) true);
            }
            if(__temp_4)
            {
                ResGlobalVars.INM_STEG_2 = ((bool) false);
            }
            INMATNING__183 = ((bool) __temp_4);
            if(INMATNING__183)
            {
                ResGlobalVars.INM_STEG_NR = ((System.Int16) 3);
            }
            STEG3_TON.PT = (*ResGlobalVars.__R).INM_STEG_3_TIME;
            STEG3_TON.__Process();
            Sequence_Timer.IN = ((bool) ResGlobalVars.INM_STEG_3);
            Sequence_Timer.PT = ResGlobalVars.tSeqTimerTime;
            Sequence_Timer.__Process();
            INMATNING__345 = ((bool) ResGlobalVars.INM_STEG_3);
            // INM_STEG_STARTAD stays true from step 1 until step 4 ends, so here it only keeps the
            // timer from running after a reset.
            __temp_5 = (ResGlobalVars.IB_1 & (*ResGlobalVars.__R).INM_STEG_STARTAD);
            // Step 4 is reached either after IB_1 has held through INM_STEG_4_TIME here, or at
            // once through the OP_1 and NOLL rung below. Whichever fires first clears INM_STEG_3,
            // which blocks the other.
            tHoldingTimeINMPusher.IN = (INMATNING__345 & __temp_5);
            tHoldingTimeINMPusher.PT = (*ResGlobalVars.__R).INM_STEG_4_TIME;
            tHoldingTimeINMPusher.__Process();
            __temp_6 = ((bool) tHoldingTimeINMPusher.Q);
            if(__temp_6)
            {
                ResGlobalVars.INM_STEG_4 = ((bool) true);
            }
            if(__temp_6)
            {
                ResGlobalVars.INM_STEG_3 = ((bool) false);
            }
            if(tHoldingTimeINMPusher.Q)
            {
                ResGlobalVars.INM_STEG_NR = ((System.Int16) 4);
            }
            __temp_7 = (ResGlobalVars.INM_STEG_3 & ResGlobalVars.OP_1 & ResGlobalVars.IB_1 & ResGlobalVars.NOLL);
            if(__temp_7)
            {
                ResGlobalVars.INM_STEG_4 = ((bool) true);
            }
            if(__temp_7)
            {
                ResGlobalVars.INM_STEG_3 = ((bool) false);
            }
            INMATNING__239 = ((bool) __temp_7);
            if(INMATNING__239)
            {
                ResGlobalVars.INM_STEG_NR = ((System.Int16) 4);
            }
            // Leaving step 4 needs INM_ICM_2_CONT_DONE false, which holds after the step 1 timer
            // has cleared the counter and fewer than 6 new pieces have been counted. Clearing
            // STARTAD then allows the step 1 timer to run again.
            __temp_8 = (ResGlobalVars.INM_STEG_4 & ResGlobalVars.INP_1 & !ResGlobalVars.INM_ICM_2_CONT_DONE);
            if(__temp_8)
            {
                ResGlobalVars.INM_STEG_4 = ((bool) false);
            }
            if(__temp_8)
            {
                (*ResGlobalVars.__R).INM_STEG_STARTAD = ((bool) false);
            }
            INMATNING__105 = ((bool) __temp_8);
            if(INMATNING__105)
            {
                ResGlobalVars.INM_STEG_NR = ((System.Int16) 0);
            }
        }
        #endregion
        #region Protected_Attributes
        #endregion
        #region Protected_Methods
        #endregion
        #region Public_Attributes
        /// <summary>
        /// These hold intermediate rung results between the rungs of one scan, so no value carries
        /// meaning from one scan to the next.
        /// </summary>
        public bool __temp_1;
        public bool __temp_2;
        public bool __temp_3;
        public bool __temp_4;
        public bool __temp_5;
        public bool __temp_6;
        public bool __temp_7;
        public bool __temp_8;
        #endregion
    }
} // Program Task_inmatning - End
