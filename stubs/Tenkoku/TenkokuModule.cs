// Stands in for the Tenkoku dynamic-sky asset's TenkokuModule: only the state the weather panel writes and reads; nothing is rendered.
using UnityEngine;

namespace Tenkoku.Core
{
    public class TenkokuModule : MonoBehaviour
    {
        public float overallVolume = 1f;
        public int currentYear = 2015;
        public int currentMonth = 3;
        public int currentDay = 21;
        public int currentHour = 12;
        public int currentMinute = 0;
        public float setLatitude = 0f;
    }
}
