/*
 * A dialogue attribute that, on validation, reads one JSON asset per used language. Each entry of
 * the asset's nodes array becomes a DialogueNode with a side, character, text and an optional face
 * sprite from the atlas. Sequences are stored per language and fetched with GetDialoge. Nodes can
 * also be chained through nextNode and flattened with AsList, but loading fills a list and leaves
 * the chain unset.
 */
using System.Collections.Generic;
using Hello.Validation;
using RalneTor;
using UnityEngine;

public class Dialogue : GameAttribute {
    [System.Serializable]
    public class DialogueSequence {
        [HideInInspector] public tk2dSpriteCollectionData collection;
        public Globalizer.Language language;
        public List<DialogueNode> dialogues;
    }
    [System.Serializable]
    public class DialogueNode {
        public string text;
        public Side side;
        public IconDefinition face;
        public string character;
        public DialogueNode nextNode;
        public bool noFace;

        public DialogueNode Load(JSONNode pNode, Dialogue pDialoge, ValidationResultHandler pResultHandler) {
            // The comparison ignores case, and any value other than up becomes down.
            side = pNode["side"].asText.ToUpper() == Side.up.ToString().ToUpper() ? Side.up : Side.down;

            character = pNode["character"].asText;

            // A missing character is reported, but the node is still loaded.
            if (string.IsNullOrEmpty(character)) {
                pResultHandler(new ValidationResult { message = "no character defined in " + pDialoge.name, source = pDialoge });
            }

            text = pNode["text"].asText;

            // A JSON null, or a face with no text value, means no face. Otherwise the sprite id is
            // found by name in the dialogue's atlas.
            if (pNode["face"].nodeType == NodeType.NULL || pNode["face"].textVal == null) {
                noFace = true;
                face = null;
            } else {
                noFace = false;
                face = new IconDefinition() { collection = pDialoge.atlas, spriteDefinitionID = pDialoge.atlas.GetSpriteIdByName(pNode["face"].asText) };
            }

            return this;
        }

        public void AppendNode(DialogueNode pNextNode) {
            nextNode = pNextNode;
        }

        public List<DialogueNode> AsList() {
            List<DialogueNode> result = new List<DialogueNode>();
            // Walks from this node through nextNode until null, so the list starts with this node.
            for (DialogueNode c = this; c != null; c = c.nextNode) {
                result.Add(c);
            }

            return result;
        }
    }

    public enum Side {
        up,
        down
    }

    public List<DialogueSequence> languages = new List<DialogueSequence>();
    public tk2dSpriteCollectionData atlas;

    public override void OnValidateAttribute(ValidationResultHandler pResultHandler) {
        // The list is rebuilt from scratch. A language whose JSON does not compile is simply
        // absent, and GetDialoge then logs an error and returns null for it.
        languages.Clear();

        foreach (Globalizer.Language usedLanguage in Globalizer.usedLanguages) {
            JSONNode compiledJSON;
            // The asset name is the dialogue's name plus the language, for example Intro_ENGLISH
            // for a dialogue named Intro.
            if (CompileJSON(string.Format("{0}_{1}", name, usedLanguage), out compiledJSON)) {
                languages.Add(GenerateDialogueSequence(compiledJSON, usedLanguage));
            }
        }
    }

    public List<DialogueNode> GetDialoge(Globalizer.Language pLanguage) {
        var seq = languages.Find(delegate (DialogueSequence p) {
            return p.language == pLanguage;
        });

        if (seq == null) {
            Debug.LogError("could not find language " + pLanguage);
            return null;
        }

        return seq.dialogues;
    }

    private DialogueSequence GenerateDialogueSequence(JSONNode compiledJSON, Globalizer.Language lan) {
        DialogueSequence seq = new DialogueSequence();
        seq.language = lan;
        seq.dialogues = new List<DialogueNode>();
        seq.collection = atlas;

        AssertNotNull(seq.collection, "no atlas");

        for (int i = 0; i < compiledJSON["nodes"].length; ++i) {
            DialogueNode node = new DialogueNode();
            // Messages go to the handler stored on the base class, not to the one passed to
            // OnValidateAttribute.
            node.Load(compiledJSON["nodes"][i], this, _resultHandler);
            seq.dialogues.Add(node);
        }

        return seq;
    }
}
