/*
 * Node kinds, with empty lists and dictionaries and typed values as separate cases.
 */
using UnityEngine;

namespace RalneTor
{
    public enum NodeType { NULL, LIST, DICTIONARY, EMPTY_DICTIONARY, EMPTY_LIST, VALUE, NUMBER, TEXT, BOOL };
}
