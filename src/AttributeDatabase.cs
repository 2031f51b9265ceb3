/*
 * A resource-loaded asset that holds a list of game attributes and finds one by name and type;
 * instance loads it from Resources on every read.
 */
using System.Collections.Generic;
using Hello.Validation;
using UnityEngine;

public class AttributeDatabase : ValidatableScriptableObject {
    public List<GameAttribute> attributes;

    public static AttributeDatabase instance {
        get {
            return Resources.Load("AttributeDatabase") as AttributeDatabase;
        }
    }

    public T GetAttribute<T>(string pString) where T : GameAttribute {
        // Returns the first entry whose name matches and whose type is T, or null when none does.
        return attributes.Find(p => (p.name == pString) && (p is T)) as T;
    }

    public override void OnValidateObject(ValidationResultHandler pResultHandler) {
    }
}
