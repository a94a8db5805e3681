/*
 * Declares two enums: one naming the caller of an execution, the other choosing between a mean and
 * a standard-deviation trigger mode.
 */
using System.Windows.Forms;
using System.Drawing.Design;


using MovieInteractive2;

namespace MIAPhistoTrigger
{
    public enum ExecutionCaller
    {
        C_THIS,
        C_CONFIGDLG
    }

    public enum HistoTriggerMode
    {
        HTM_MEAN,
        HTM_STDDEV
    }
}
