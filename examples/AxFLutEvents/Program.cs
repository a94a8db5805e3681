// Builds the LUT wrapper, uses it before its control is sited, and passes a CVCError in through
// its event multicaster the way the control's connection point would.
using System;
using System.Windows.Forms;
using AxFLutLib;
using FLutLib;

static class Program
{
    static void Main()
    {
        AxFLut lut = new AxFLut();
        try
        {
            Console.WriteLine("ImageIn = " + lut.ImageIn);
        }
        catch (AxHost.InvalidActiveXStateException ex)
        {
            Console.WriteLine("Before the control is sited: " + ex);
        }

        lut.CVCError += (sender, e) =>
        {
            Console.WriteLine("CVCError {0} \"{1}\", sender is the wrapper: {2}", (ErrorCode)e.errorCode, e.errorString, sender == lut);
            e.@continue = false;
        };
        bool shouldContinue = true;
        new AxFLutEventMulticaster(lut).CVCError((int)ErrorCode.CVC_E_NOIMAGE, "no image", ref shouldContinue);
        Console.WriteLine("continue handed back to the control: " + shouldContinue);
    }
}
