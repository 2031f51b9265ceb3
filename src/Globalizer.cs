/// <summary>
/// Holds the known languages, those in use and the selected one, which starts as NONE;
/// defaultLanguage is the first used language.
/// </summary>
public static class Globalizer {
    public enum Language {
        NONE,
        ENGLISH,
        JAPANESE,
        SWEDISH,
        DANISH
    }

    public static Language[] usedLanguages = {
        Language.ENGLISH,
        Language.JAPANESE
    };

    public static Language selectedLanguage = Language.NONE;

    public static Language defaultLanguage {
        get { return usedLanguages[0]; }
    }
}
