// Stand-in for the Winforms.Components ApplicationIdle component, which no package registry
// serves: a small working replacement with only the members the client calls. It watches the
// application's keyboard and mouse input and raises IdleAsync once the user has been idle for
// IdleTime; input after that arms it again.
using System;
using System.Windows.Forms;

namespace Winforms.Components
{
    public class ApplicationIdle : IMessageFilter
    {
        private readonly Timer timer = new Timer { Interval = 1000 };
        private DateTime lastInput = DateTime.Now;
        private bool raised = false;

        public TimeSpan IdleTime { get; set; }

        public event EventHandler IdleAsync;

        public ApplicationIdle()
        {
            timer.Tick += (s, e) =>
            {
                if (!raised && DateTime.Now - lastInput >= IdleTime)
                {
                    raised = true;
                    IdleAsync?.Invoke(this, EventArgs.Empty);
                }
            };
        }

        public void Start()
        {
            lastInput = DateTime.Now;
            Application.AddMessageFilter(this);
            timer.Start();
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // WM_KEYDOWN..WM_SYSKEYUP and WM_MOUSEMOVE..WM_MOUSEWHEEL.
            if ((m.Msg >= 0x100 && m.Msg <= 0x105) || (m.Msg >= 0x200 && m.Msg <= 0x20A))
            {
                lastInput = DateTime.Now;
                raised = false;
            }
            return false;
        }
    }
}
