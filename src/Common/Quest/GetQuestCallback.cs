/*
 * Delegate through which a quest request hands back its list of quest instances.
 */
using System.Collections.Generic;

namespace Common.Quest
{
    public delegate void GetQuestCallback(List<QuestInstance> quests);
}
