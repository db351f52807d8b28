/*
 * Holds the resource's global variables as static fields, so every program running in the process
 * reads and writes the same values. The tests and the runner set them directly to supply inputs
 * and read them back to check results. Retained values sit in a __RetainedVars struct in native
 * memory and are reached through the __R pointer. Because this state persists, the tests clear it
 * before each case.
 */
using System;
using System.Runtime.InteropServices;
namespace System.Iec61131Lib.__1stSTD_RESEx{
    // The resource's retained global variables.
    public struct __RetainedVars
    {
        public bool INM_STEG_STARTAD;
        public bool INM_STEG_10;
        /// <summary>
        /// Hold times in ms; the tests expect step 1 to start exactly 100 ms after a full batch
        /// when INM_STEG_1_TIME is 100.
        /// </summary>
        public System.UInt32 INM_STEG_1_TIME;
        public System.UInt32 INM_STEG_2_TIME;
        public System.UInt32 INM_STEG_3_TIME;
        public System.UInt32 INM_STEG_4_TIME;
    }
    // The resource's global variables: sensors, operator switches, step flags and counts.
    public static unsafe class ResGlobalVars
    {
        /// <summary>
        /// The memory is zeroed, so every retained flag starts false and every time starts at 0.
        /// Reflection can't set a field through this pointer, so the runner's Set copies the struct
        /// out, sets the field on the boxed copy and writes it back.
        /// </summary>
        public static __RetainedVars* __R = (__RetainedVars*) NativeMemory.AllocZeroed((nuint) sizeof(__RetainedVars));
        public static bool INM_STEG_RESET;
        public static bool INM_STEG_1;
        public static bool INM_STEG_2;
        public static bool INM_STEG_3;
        public static bool INM_STEG_4;
        public static bool INM_STEG_5;
        public static bool INM_STEG_6;
        public static bool INM_STEG_7;
        public static bool INM_STEG_8;
        public static bool INM_STEG_9;
        public static System.Int16 INM_STEG_NR;
        public static bool ICM_1;
        public static bool ICM_2;
        public static bool ICM_2_FILT;
        /// <summary>
        /// Int16; the tests expect one more falling edge to take 32767 to -32768.
        /// </summary>
        public static System.Int16 INM_ICM_2_CONT;
        public static bool INM_ICM_2_CONT_DONE;
        public static System.Int16 ANTAL_FLASKOR;
        public static bool START_AUTO;
        public static bool AUTO;
        public static bool SUMMALARM;
        public static bool KAP_STEG_STARTAD;
        public static bool UTM_STEG_STARTAD;
        public static bool FYLL_STEG_STARTAD;
        public static bool OCM_1;
        public static bool IB_1;
        public static bool OP_1;
        public static bool NOLL;
        public static bool INP_1;
        /// <summary>
        /// Preset for Sequence_Timer; with 150, the tests see Q after 150 ms in step 3.
        /// </summary>
        public static System.UInt32 tSeqTimerTime;
    }
}
