// Stand-in for the analytics wrapper: every event is logged, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DCDev
{
    public static class TdScenes
    {
        public static void event_lv(int type, string name, string extra)
        {
            Debug.Log("analytics: lv " + type + " " + name + " " + extra);
        }

        public static void event_dic(string name, Dictionary<string, object> values)
        {
            Debug.Log("analytics: " + name + " " + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
