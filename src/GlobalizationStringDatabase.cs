/*
 * Holds translated strings per used language and looks them up by key. The strings are built at
 * validation from one JSON asset per language, whose top-level entries become key/value pairs.
 * instance finds this asset in the attribute database each time it is read.
 */
using System.Collections.Generic;
using Hello.Validation;
using RalneTor;
using UnityEngine;

public class GlobalizationStringDatabase : GameAttribute {
    [System.Serializable]
    public class StringCollection {
        [System.Serializable]
        public class KeyValuePair {
            public string key;
            public string value;
        }

        public Globalizer.Language language;
        public List<KeyValuePair> strings = new List<KeyValuePair>();
        public tk2dFontData font;
    }

    public List<StringCollection> languages;

    public static GlobalizationStringDatabase instance {
        get {
            // Returns null if the database has no attribute of this type with this name.
            return AttributeDatabase.instance.GetAttribute<GlobalizationStringDatabase>("GlobalizationStringDatabase");
        }
    }

    public override void OnValidateAttribute(ValidationResultHandler pResultHandler) {
        languages.Clear();

        foreach (Globalizer.Language usedLanguage in Globalizer.usedLanguages) {
            JSONNode compiledJSON;

            // For example, the asset for Japanese is GlobalizationStringDatabase_JAPANESE.
            if (CompileJSON(string.Format("{0}_{1}", name, usedLanguage), out compiledJSON)) {
                languages.Add(CreateStringCollection(compiledJSON, usedLanguage));
            }
        }
    }

    private StringCollection CreateStringCollection(JSONNode compiledJSON, Globalizer.Language lan) {
        StringCollection sc = new StringCollection();
        sc.language = lan;

        // Every value is stored as text, and the font is left unset here.
        foreach (var keyValuePair in compiledJSON.dictionaryValues) {
            sc.strings.Add(new StringCollection.KeyValuePair() {key = keyValuePair.Key, value = keyValuePair.Value.asText});
        }

        return sc;
    }

    public string GetString(string pKey, Globalizer.Language pLanguage = Globalizer.Language.NONE) {
        // NONE means use selectedLanguage. That also starts as NONE, so until a language is chosen
        // no collection matches and the result is null.
        if (pLanguage == Globalizer.Language.NONE) {
            pLanguage = Globalizer.selectedLanguage;
        }

        StringCollection c = languages.Find(p => p.language == pLanguage);
        if (c == null) {
            return null;
        }

        // Returns null for an unknown language or key, so callers must handle null.
        StringCollection.KeyValuePair kvp = c.strings.Find(p => p.key == pKey);
        if (kvp == null) {
            return null;
        }

        return kvp.value;
    }
}
