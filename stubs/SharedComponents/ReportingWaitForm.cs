// Stand-in for the host program's reporting wait form (not available here): the wait form the splash screen manager shows.
using DevExpress.XtraWaitForm;

namespace LANNOLOR.Amelia.Tools.ReportingUI
{
    public class ReportingWaitForm : WaitForm
    {
        public ReportingWaitForm()
        {
            SetCaption("Please wait...");
            SetDescription("Working...");
        }
    }
}
