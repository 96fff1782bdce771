namespace WELVIVIK
{
    public enum NPLanguage
    {
		/// <summary>
		/// ETC is -1, outside the numbered languages.
		/// </summary>
		ETC = -1,
        CHINESE_CN = 0, // Simplified Chinese
        CHINESE_TW = 1, // Traditional Chinese
		CHINESE_HK = 2, // Traditional Chinese
        /// <summary>
        /// From DUTCH on, values follow on from 2, so DUTCH is 3; inserting a member shifts every
        /// later value.
        /// </summary>
        DUTCH,          // for Europe Only (nl-NL)
        ENGLISH,        // for Europe Only (en-GB)
        FRENCH,         // for Europe Only (fr-FR)
        GERMAN ,        // for Europe Only (de-DE)
        ITALIAN,        // for Europe Only (it-IT)
        JAPANESE,
        KOREAN,
        PORTUGUESE,     // for Europe Only (pt-PT)
		RUSSIAN,
        SPANISH,        // for Europe Only (es-ES)
        SWEDISH,        // for Europe Only (sv-SE)
        TURKISH,
        THAI,
    }
}
