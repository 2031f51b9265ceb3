using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace RalneTor
{
	/// <summary>
	/// A JSON value: null, text, number, bool, list or dictionary (keys keep their order).
	/// CreateFromString parses JSON text and ToString writes it back.
	/// Reading a missing key or index gives a NULL placeholder that belongs to no parent yet. The
	/// first write through it (asText, asBool, or a write through one of its own keys) adds it to
	/// the parent under that key; a missing list index is appended.
	/// </summary>
	public class JSONNode
	{
		NodeType _type = NodeType.NULL;
		// Text of TEXT nodes, and the literal of NUMBER and BOOL nodes ("12.5", "true").
		string _value;
		List<JSONNode> _list;
		List<string> _keys;
		Dictionary<string, JSONNode> _dictionary;

		// Set only on a placeholder until its first write.
		JSONNode _parent;
		string _parentKey;
		int _parentIndex;

		// Strings are written with only the escapes JSON needs, so other text stays readable.
		static readonly JsonSerializerOptions WRITE_OPTIONS = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public JSONNode()
		{
		}

		#region Reading

		/// <summary>
		/// NULL for null and for missing values; EMPTY_LIST and EMPTY_DICTIONARY for empty
		/// containers.
		/// </summary>
		public NodeType nodeType
		{
			get
			{
				if (_type == NodeType.LIST && _list.Count == 0)
				{
					return NodeType.EMPTY_LIST;
				}
				if (_type == NodeType.DICTIONARY && _keys.Count == 0)
				{
					return NodeType.EMPTY_DICTIONARY;
				}
				return _type;
			}
		}

		/// <summary>
		/// The text of a TEXT node; null for every other kind.
		/// </summary>
		public string textVal
		{
			get { return _type == NodeType.TEXT ? _value : null; }
		}

		/// <summary>
		/// Numbers and bools read as their literal, containers as their JSON, null and missing
		/// values as "". Writing makes this node a TEXT node (or null for a null string).
		/// </summary>
		public string asText
		{
			get
			{
				switch (_type)
				{
				case NodeType.TEXT:
				case NodeType.NUMBER:
				case NodeType.BOOL:
					return _value;
				case NodeType.LIST:
				case NodeType.DICTIONARY:
					return ToString();
				default:
					return "";
				}
			}
			set
			{
				if (value == null)
				{
					SetValue(NodeType.NULL, null);
				}
				else
				{
					SetValue(NodeType.TEXT, value);
				}
			}
		}

		/// <summary>
		/// True for the bool true, the text "true" in any case, and non-zero numbers. Writing makes
		/// this node a BOOL node.
		/// </summary>
		public bool asBool
		{
			get
			{
				switch (_type)
				{
				case NodeType.BOOL:
				case NodeType.TEXT:
					return string.Equals(_value, "true", StringComparison.OrdinalIgnoreCase);
				case NodeType.NUMBER:
					double number;
					return double.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
				default:
					return false;
				}
			}
			set
			{
				SetValue(NodeType.BOOL, value ? "true" : "false");
			}
		}

		/// <summary>
		/// Element count of a list or a dictionary; 0 for everything else.
		/// </summary>
		public int length
		{
			get
			{
				if (_type == NodeType.LIST)
				{
					return _list.Count;
				}
				if (_type == NodeType.DICTIONARY)
				{
					return _keys.Count;
				}
				return 0;
			}
		}

		public bool PropertyExists(string pKey)
		{
			return _type == NodeType.DICTIONARY && pKey != null && _dictionary.ContainsKey(pKey);
		}

		/// <summary>
		/// The key and value pairs of a dictionary in key order; nothing for other kinds.
		/// </summary>
		public IEnumerable<KeyValuePair<string, JSONNode>> dictionaryValues
		{
			get
			{
				if (_type != NodeType.DICTIONARY)
				{
					yield break;
				}
				foreach (var key in _keys.ToArray())
				{
					yield return new KeyValuePair<string, JSONNode>(key, _dictionary[key]);
				}
			}
		}

		/// <summary>
		/// The value under pKey, or a placeholder that is added under pKey on its first write.
		/// </summary>
		public JSONNode this[string pKey]
		{
			get
			{
				JSONNode result;
				if (_type == NodeType.DICTIONARY && pKey != null && _dictionary.TryGetValue(pKey, out result))
				{
					return result;
				}
				return new JSONNode() { _parent = this, _parentKey = pKey ?? "" };
			}
		}

		/// <summary>
		/// Element pIndex of a list (or the pIndex-th value of a dictionary), or a placeholder that
		/// is appended to the list on its first write.
		/// </summary>
		public JSONNode this[int pIndex]
		{
			get
			{
				if (_type == NodeType.LIST && pIndex >= 0 && pIndex < _list.Count)
				{
					return _list[pIndex];
				}
				if (_type == NodeType.DICTIONARY && pIndex >= 0 && pIndex < _keys.Count)
				{
					return _dictionary[_keys[pIndex]];
				}
				return new JSONNode() { _parent = this, _parentIndex = pIndex };
			}
		}

		#endregion

		#region Writing through

		void SetValue(NodeType pType, string pValue)
		{
			Attach();
			_type = pType;
			_value = pValue;
			_list = null;
			_keys = null;
			_dictionary = null;
		}

		/// <summary>
		/// Adds a placeholder to its parent, adding the parent first when it is a placeholder too.
		/// </summary>
		void Attach()
		{
			if (_parent == null)
			{
				return;
			}

			JSONNode parent = _parent;
			_parent = null;

			if (_parentKey != null)
			{
				parent.AttachChild(_parentKey, this);
			}
			else
			{
				parent.AttachChild(_parentIndex, this);
			}
			_parentKey = null;
		}

		void AttachChild(string pKey, JSONNode pChild)
		{
			Attach();
			if (_type != NodeType.DICTIONARY)
			{
				// Writing a key into a value of another kind makes it a dictionary.
				BecomeDictionary();
			}
			AddProperty(pKey, pChild);
		}

		void AttachChild(int pIndex, JSONNode pChild)
		{
			Attach();
			if (_type == NodeType.DICTIONARY)
			{
				if (pIndex >= 0 && pIndex < _keys.Count)
				{
					_dictionary[_keys[pIndex]] = pChild;
				}
				else
				{
					AddProperty(pIndex.ToString(CultureInfo.InvariantCulture), pChild);
				}
				return;
			}
			if (_type != NodeType.LIST)
			{
				BecomeList();
			}
			if (pIndex >= 0 && pIndex < _list.Count)
			{
				_list[pIndex] = pChild;
			}
			else
			{
				_list.Add(pChild);
			}
		}

		void BecomeDictionary()
		{
			_type = NodeType.DICTIONARY;
			_value = null;
			_list = null;
			_keys = new List<string>();
			_dictionary = new Dictionary<string, JSONNode>();
		}

		void BecomeList()
		{
			_type = NodeType.LIST;
			_value = null;
			_keys = null;
			_dictionary = null;
			_list = new List<JSONNode>();
		}

		/// <summary>
		/// A repeated key keeps its first position and takes the new value.
		/// </summary>
		void AddProperty(string pKey, JSONNode pValue)
		{
			if (!_dictionary.ContainsKey(pKey))
			{
				_keys.Add(pKey);
			}
			_dictionary[pKey] = pValue;
		}

		#endregion

		#region Writing JSON

		/// <summary>
		/// Compact JSON text; a placeholder or null node writes null.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		void Write(StringBuilder pBuilder)
		{
			switch (_type)
			{
			case NodeType.TEXT:
				WriteString(pBuilder, _value);
				break;
			case NodeType.NUMBER:
			case NodeType.BOOL:
				pBuilder.Append(_value);
				break;
			case NodeType.LIST:
				pBuilder.Append('[');
				for (int i = 0; i < _list.Count; i++)
				{
					if (i > 0)
					{
						pBuilder.Append(',');
					}
					_list[i].Write(pBuilder);
				}
				pBuilder.Append(']');
				break;
			case NodeType.DICTIONARY:
				pBuilder.Append('{');
				for (int i = 0; i < _keys.Count; i++)
				{
					if (i > 0)
					{
						pBuilder.Append(',');
					}
					WriteString(pBuilder, _keys[i]);
					pBuilder.Append(':');
					_dictionary[_keys[i]].Write(pBuilder);
				}
				pBuilder.Append('}');
				break;
			default:
				pBuilder.Append("null");
				break;
			}
		}

		static void WriteString(StringBuilder pBuilder, string pText)
		{
			pBuilder.Append(JsonSerializer.Serialize(pText, WRITE_OPTIONS));
		}

		#endregion

		#region Parsing

		/// <summary>
		/// Parses one JSON value; malformed text throws.
		/// </summary>
		public static JSONNode CreateFromString(string pJson)
		{
			using (JsonDocument document = JsonDocument.Parse(pJson))
			{
				return FromElement(document.RootElement);
			}
		}

		static JSONNode FromElement(JsonElement pElement)
		{
			JSONNode node = new JSONNode();
			switch (pElement.ValueKind)
			{
			case JsonValueKind.String:
				node._type = NodeType.TEXT;
				node._value = pElement.GetString();
				break;
			case JsonValueKind.Number:
				node._type = NodeType.NUMBER;
				node._value = pElement.GetRawText();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				node._type = NodeType.BOOL;
				node._value = pElement.GetRawText();
				break;
			case JsonValueKind.Array:
				node.BecomeList();
				foreach (JsonElement item in pElement.EnumerateArray())
				{
					node._list.Add(FromElement(item));
				}
				break;
			case JsonValueKind.Object:
				node.BecomeDictionary();
				foreach (JsonProperty property in pElement.EnumerateObject())
				{
					node.AddProperty(property.Name, FromElement(property.Value));
				}
				break;
			}
			return node;
		}

		#endregion
	}
}
