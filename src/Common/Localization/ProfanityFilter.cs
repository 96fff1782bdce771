using System.Collections.Generic;
using Common.Util;
using UnityEngine;

namespace Common.Localization
{
	/// <summary>
	/// Checks names against a word list read from Resources (one word a line). A name is offensive
	/// when it contains one of the words, case aside.
	/// </summary>
	public class ProfanityFilter
	{
		private readonly List<string> words = new List<string>();

		public ProfanityFilter(string listName)
		{
			TextAsset list = ResourceUtil.Load<TextAsset>(listName, false);
			if (list != null)
			{
				foreach (string line in list.text.Split('\n'))
				{
					string word = line.Trim().ToLowerInvariant();
					if (word.Length > 0)
					{
						words.Add(word);
					}
				}
			}
		}

		public bool IsOffensive(string text)
		{
			string lower = text.ToLowerInvariant();
			foreach (string word in words)
			{
				if (lower.Contains(word))
				{
					return true;
				}
			}
			return false;
		}
	}
}
