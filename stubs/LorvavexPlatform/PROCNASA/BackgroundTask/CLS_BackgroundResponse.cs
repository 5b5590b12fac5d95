// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BackgroundTask): the event data of
// CLS_BackgroundCallBack.GralCallBack.
using System;

namespace LORVAVEX.PROCNASA.BackgroundTask
{
    public class CLS_BackgroundResponse : EventArgs
    {
        public CLS_BackgroundResponse(CLS_BackgroundResponseInfo Response)
        {
            this.Response = Response;
        }

        public CLS_BackgroundResponseInfo Response { get; }
    }
}
