/*
 * Base for named data assets that validate themselves. Validation is forwarded to
 * OnValidateAttribute. Subclasses use CompileJSON to load and parse a TextAsset by name, and
 * GetJSONString to read a nested string. Both report success or failure through the stored result
 * handler.
 */
using Hello;
using Hello.Validation;
using RalneTor;
using UnityEngine;

public abstract class GameAttribute : ValidatableScriptableObject {
    public string description;

    public abstract void OnValidateAttribute(ValidationResultHandler pResultHandler);

    public override void OnValidateObject(ValidationResultHandler pResultHandler) {
        OnValidateAttribute(pResultHandler);
    }

    /// <summary>
    /// Returns true with the parsed node, or false with null for an empty name, a missing asset or
    /// a parse error. These failures are caught and reported, not thrown.
    /// </summary>
    protected bool CompileJSON(string pAssetName, out JSONNode pResult) {
        if (!string.IsNullOrEmpty(pAssetName)) {
            try {
                TextAsset asset = this.GetAsset<TextAsset>(pAssetName);

                if (asset == null) {
                    // Thrown so that a missing asset is reported by the same catch as a parse
                    // error.
                    throw new UnityException("no json asset: " + pAssetName);
                }

                pResult = JSONNode.CreateFromString(asset.text);
                _resultHandler(new ValidationResult { success = true, message = string.Format("Valid JSON {0}", asset.name), source = this });

                return true;
            } catch (System.Exception e) {
                _resultHandler(new ValidationResult { message = string.Format("Json Parsing Parsing Error {0} {1}", pAssetName, e.Message), source = this });
                pResult = null;

                return false;
            }
        }

        pResult = null;
        return false;
    }

    protected string GetJSONString(JSONNode pNode, params string[] pPath) {
        JSONNode node = pNode;

        if (node == null) {
            return null;
        }

        // Keys are followed in order: ("menu", "title") reads node["menu"]["title"] and reports
        // "menu.title". The first missing key is reported and null is returned. An empty path
        // returns the node's own text.
        string temp = string.Join(".", pPath);
        for (int i = 0; i < pPath.Length; ++i) {
            if (!node.PropertyExists(pPath[i])) {
                _resultHandler(new ValidationResult { message = string.Format("{0} could not be found", temp), source = this });
                return null;
            }

            node = node[pPath[i]];
        }

        _resultHandler(new ValidationResult { success = true, message = string.Format("found: {0}", string.Join(".", pPath)), source = this });

        return node.asText;
    }
}
