// Stand-in for the PLC runtime's IEC 61131-3 library, which can't be had here. It holds only what
// FeedSequence uses: the program attributes, a simulated millisecond clock and the function blocks.
using System;
namespace System.Iec61131Lib{
    public class PROGRAM : Attribute
    {
    }
    public class FUNCTION_BLOCK : Attribute
    {
    }
    public class __CSS
    {
    }
    // The runtime's clock in ms. The runtime advances it once a scan; the timers read it.
    public static class Clock
    {
        public static System.UInt32 Ms;
    }
    // On-delay: ET counts from the scan where IN turns true up to PT; Q once ET reaches PT.
    public class TON
    {
        public bool IN;
        public System.UInt32 PT;
        public bool Q;
        public System.UInt32 ET;
        private bool __running;
        private System.UInt32 __start;
        public void __Init()
        {
            IN = false;
            PT = 0;
            Q = false;
            ET = 0;
            __running = false;
        }
        public void __Process()
        {
            if(!IN)
            {
                __running = false;
                Q = false;
                ET = 0;
                return;
            }
            if(!__running)
            {
                __running = true;
                __start = Clock.Ms;
            }
            ET = Math.Min(Clock.Ms - __start, PT);
            Q = (ET >= PT);
        }
    }
    // TON kept in retain memory; rctor() sets up the retained instance.
    public class TON_R : TON
    {
        public void rctor()
        {
            __Init();
        }
    }
    // The program only creates and initialises its R_TRIG; it holds no state that it uses.
    public class R_TRIG
    {
        public void __Init()
        {
        }
    }
    public class F_TRIG
    {
        public bool CLK;
        public bool Q;
        private bool __M;
        public void __Init()
        {
            CLK = false;
            Q = false;
            __M = false;
        }
        public void __Process()
        {
            Q = (!CLK & __M);
            __M = CLK;
        }
    }
    // Up/down counter, with the members the program uses: RESET clears CV, else each rising edge
    // of CU adds 1 up to Int16's maximum. QU is CV >= PV.
    public class CTUD
    {
        public bool CU;
        public bool RESET;
        public System.Int16 PV;
        public System.Int16 CV;
        public bool QU;
        private bool __CU_M;
        public void __Init()
        {
            CU = false;
            RESET = false;
            PV = 0;
            CV = 0;
            QU = false;
            __CU_M = false;
        }
        public void __Process()
        {
            if(RESET)
            {
                CV = 0;
            }
            else if(CU & !__CU_M & CV < System.Int16.MaxValue)
            {
                CV = ((System.Int16) (CV + 1));
            }
            __CU_M = CU;
            QU = (CV >= PV);
        }
    }
}
