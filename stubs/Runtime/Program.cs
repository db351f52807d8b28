// Stand-in for the PLC runtime that hosts FeedSequence, which can't be had here. It creates the
// program, sets globals from standard input (NAME=VALUE) and scans it every 10 ms of the simulated
// clock on "run MS", then prints the clock and the sequence's state.
using System;
using System.Globalization;
using System.Iec61131Lib;
using System.Iec61131Lib.__1stSTD_RESEx;
using ProConOS_eCLR;

var program = new FeedSequence();
program.rctor();
program.__Init();
string[] shown = { "INM_STEG_NR", "INM_STEG_1", "INM_STEG_2", "INM_STEG_3", "INM_STEG_4", "INM_STEG_STARTAD",
    "ANTAL_FLASKOR", "INM_ICM_2_CONT", "INM_ICM_2_CONT_DONE", "ICM_2_FILT" };
string line;
while((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if(line == "" || line.StartsWith('#'))
    {
        continue;
    }
    try
    {
        int eq = line.IndexOf('=');
        if(eq > 0)
        {
            Set(line[..eq].Trim(), line[(eq + 1)..].Trim());
        }
        else if(line.StartsWith("run "))
        {
            System.UInt32 ms = System.UInt32.Parse(line[4..], CultureInfo.InvariantCulture);
            for(System.UInt32 t = 0; t < ms; t += 10)
            {
                Clock.Ms += 10;
                program.__Process();
            }
            string state = $"t={Clock.Ms}";
            foreach(string name in shown)
            {
                state += $" {name}={Text(Get(name))}";
            }
            Console.WriteLine(state + $" Sequence_Timer.ET={program.Sequence_Timer.ET} Sequence_Timer.Q={Text(program.Sequence_Timer.Q)}");
        }
        else
        {
            Console.WriteLine($"error: unknown line '{line}'");
        }
    }
    catch(Exception e)
    {
        Console.WriteLine($"error: {e.Message}");
    }
}

// A global of ResGlobalVars, or else the retained one of that name behind ResGlobalVars.__R.
static System.Reflection.FieldInfo Field(string name, out bool retained)
{
    var field = typeof(ResGlobalVars).GetField(name);
    retained = field == null;
    field ??= typeof(__RetainedVars).GetField(name);
    if(field == null || field.FieldType.IsPointer)
    {
        throw new ArgumentException($"unknown name '{name}'");
    }
    return field;
}

static unsafe object Get(string name)
{
    var field = Field(name, out bool retained);
    return field.GetValue(retained ? *ResGlobalVars.__R : null);
}

static unsafe void Set(string name, string text)
{
    var field = Field(name, out bool retained);
    object value = Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture);
    object retain = *ResGlobalVars.__R;
    field.SetValue(retained ? retain : null, value);
    *ResGlobalVars.__R = (__RetainedVars) retain;
}

static string Text(object value) => value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
