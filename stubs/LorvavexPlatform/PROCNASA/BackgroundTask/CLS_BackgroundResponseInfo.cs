// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BackgroundTask): one step reported by a
// background process (a step name and the values that go with it).
using System.Collections.Generic;
using System.Data;

namespace LORVAVEX.PROCNASA.BackgroundTask
{
    public class CLS_BackgroundResponseInfo
    {
        public string StepCustom { get; set; }
        public string MssgGral { get; set; }
        public string MssgDet { get; set; }
        public string StrValue { get; set; }
        public int IntValue { get; set; }
        public bool BoolValue { get; set; }
        public DataTable TableValue { get; set; }
        public object Obj { get; set; }
        public List<object> ObjList { get; set; }
    }
}
