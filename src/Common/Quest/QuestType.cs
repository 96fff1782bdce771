/*
 * Quest kinds: Story is 0 and the default, Daily is 1.
 */
namespace Common.Quest
{
	public enum QuestType
	{
		Story,
		Daily
	}
}
