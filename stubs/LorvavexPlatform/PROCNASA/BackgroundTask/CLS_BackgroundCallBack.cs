// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BackgroundTask): runs a process's work on a
// worker thread and reports its steps back through GralCallBack. The forms handle the steps without
// Invoke, so a step fired from the worker is raised on the thread that created this object when that
// thread has a synchronization context (the UI thread); otherwise it is raised on the caller's thread.
using System;
using System.Threading;

namespace LORVAVEX.PROCNASA.BackgroundTask
{
    public class CLS_BackgroundCallBack
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public event EventHandler<CLS_BackgroundResponse> GralCallBack;

        /// <summary>Starts the given thread as a background thread.</summary>
        public void RunMethod(Thread Method)
        {
            Method.IsBackground = true;
            Method.Start();
        }

        public void FireEvent(CLS_BackgroundResponseInfo Info)
        {
            CLS_BackgroundResponse response = new CLS_BackgroundResponse(Info);
            if (context == null || context == SynchronizationContext.Current)
                GralCallBack?.Invoke(this, response);
            else
                context.Send(state => GralCallBack?.Invoke(this, response), null);
        }
    }
}
