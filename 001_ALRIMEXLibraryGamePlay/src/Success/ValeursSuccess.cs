/*
 * Saved form of achievement progress keyed by achievement name: integer progress as is, and
 * TimeSpan progress as whole seconds. Both dictionaries start empty, and the Savable attribute
 * lets SaveRequest accept an instance.
 */
using System.Collections.Generic;
using ALRIMEX.Library.GamePlay.Storage;

namespace ALRIMEX.Library.GamePlay.Success
{
    [Savable("Success")]
    public class ValeursSuccess
    {
        public Dictionary<string, int> ValeursInteger { get; set; }
        public Dictionary<string, int> ValeursTimeSpan { get; set; }

        public ValeursSuccess()
        {
            ValeursInteger = new Dictionary<string, int>();
            ValeursTimeSpan = new Dictionary<string, int>();
        }
    }
}
