/*
 * Turns the JSON token into an array of parameter sets and files each one in paramSets under its
 * id.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Game.AI
{
    public partial class AIManager
    {
        public partial class AIManagerParams
        {
            /// <summary>
            /// The parameter sets of the file's "Parameters" array, by id.
            /// </summary>
            public AIManagerParams(JToken parameters)
            {
                paramSets = new Dictionary<string, AIManagerParamSet>();
                foreach (AIManagerParamSet paramSet in parameters.ToObject<AIManagerParamSet[]>())
                {
                    // Assigning by index instead of Add means a later set with a repeated id
                    // replaces the earlier one rather than throwing.
                    paramSets[paramSet.id] = paramSet;
                }
            }
        }
    }
}
