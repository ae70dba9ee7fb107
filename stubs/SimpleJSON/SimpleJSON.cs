// Stand-in for the SimpleJSON library (namespace SimpleJSON): a real JSON reader and writer; parsing hands on to System.Text.Json.
// Nodes form a tree of JSONClass (objects), JSONArray (arrays) and JSONData (strings, numbers, bools, null).
// Indexing an absent key or index yields a "missing" node: it compares equal to null, reads as empty/zero,
// and assigning through it creates the node (and any missing parents) in the tree.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>Parses JSON text; returns null for null, empty, whitespace or invalid text.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
			{
				return null;
			}
			// Malformed text gives null here, whereas SimpleJSON's own parser throws on some
			// faults, such as an unclosed quote.
			try
			{
				JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip, MaxDepth = 512 };
				using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
				{
					return Convert(doc.RootElement);
				}
			}
			catch (Exception e) when (e is JsonException || e is ArgumentException || e is FormatException)
			{
				return null;
			}
		}

		private static JSONNode Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						obj.Add(p.Name, Convert(p.Value));
					}
					return obj;
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
					{
						arr.Add(Convert(item));
					}
					return arr;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				case JsonValueKind.Number:
					return new JSONData(e.GetRawText(), JSONData.Kind.Number);
				case JsonValueKind.True:
					return new JSONData(true);
				case JsonValueKind.False:
					return new JSONData(false);
				default:
					return new JSONData(null, JSONData.Kind.Null);
			}
		}
	}

	public class JSONNode : IEnumerable
	{
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual JSONNode this[int aIndex] { get => new JSONLazyCreator(this, null); set { } }

		public virtual JSONNode this[string aKey] { get => new JSONLazyCreator(this, aKey); set { } }

		public virtual string Value { get => ""; set { } }

		public virtual int Count => 0;

		public virtual void Add(string aKey, JSONNode aItem) { }

		public virtual void Add(JSONNode aItem) => Add(null, aItem);

		public virtual IEnumerable<JSONNode> Childs => new JSONNode[0];

		/// <summary>Enumerates the child nodes (the values, for an object).</summary>
		public IEnumerator GetEnumerator()
		{
			foreach (JSONNode n in Childs)
			{
				yield return n;
			}
		}

		/// <summary>Stores a scalar; JSONData keeps the kind so numbers and bools are written unquoted.</summary>
		internal virtual void SetData(string aText, JSONData.Kind aKind) => Value = aText;

		public int AsInt { get => int.TryParse(Value, NumberStyles.Integer, Inv, out int v) ? v : 0; set => SetData(value.ToString(Inv), JSONData.Kind.Number); }

		public long AsLong { get => long.TryParse(Value, NumberStyles.Integer, Inv, out long v) ? v : 0L; set => SetData(value.ToString(Inv), JSONData.Kind.Number); }

		public float AsFloat { get => float.TryParse(Value, NumberStyles.Float, Inv, out float v) ? v : 0f; set => SetData(JSONData.FormatNumber(value.ToString(Inv), out JSONData.Kind k), k); }

		public double AsDouble { get => double.TryParse(Value, NumberStyles.Float, Inv, out double v) ? v : 0d; set => SetData(JSONData.FormatNumber(value.ToString(Inv), out JSONData.Kind k), k); }

		public bool AsBool
		{
			get
			{
				string s = Value;
				if (string.Equals(s, "true", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				double d;
				return double.TryParse(s, NumberStyles.Float, Inv, out d) && d != 0d;
			}
			set { SetData(value ? "true" : "false", JSONData.Kind.Bool); }
		}

		public JSONArray AsArray => this as JSONArray;

		public JSONClass AsObject => this as JSONClass;

		public static implicit operator JSONNode(string s) => new JSONData(s);

		public static implicit operator string(JSONNode d) => IsMissing(d) ? null : d.Value;

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			bool bMissing = b is null || (b is JSONNode nb && IsMissing(nb));
			return IsMissing(a) && bMissing;
		}

		public static bool operator !=(JSONNode a, object b) => !(a == b);

		public override bool Equals(object obj) => this == obj;

		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>Compact JSON text.</summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb) => sb.Append("null");

		internal static bool IsMissing(JSONNode n) => n is null || (n is JSONLazyCreator lazy && lazy.Created is null);

		/// <summary>What a container stores for a value: null and missing nodes become JSON null.</summary>
		internal static JSONNode Normalize(JSONNode n)
		{
			return IsMissing(n) ? new JSONData(null, JSONData.Kind.Null) : n is JSONLazyCreator lazy ? lazy.Created : n;
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ' || c == '\u2028' || c == '\u2029') sb.Append("\\u").Append(((int)c).ToString("x4", Inv));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> mList = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < mList.Count ? mList[aIndex] : new JSONLazyCreator(this, null); }
			set
			{
				if (aIndex >= 0 && aIndex < mList.Count)
				{
					mList[aIndex] = Normalize(value);
				}
				else
				{
					Add(value);
				}
			}
		}

		public override JSONNode this[string aKey] { get => new JSONLazyCreator(this, null); set => Add(value); }

		public override int Count => mList.Count;

		public override void Add(string aKey, JSONNode aItem) => mList.Add(Normalize(aItem));

		public override IEnumerable<JSONNode> Childs => mList;

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < mList.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				mList[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		private readonly List<string> mKeys = new List<string>();
		private readonly Dictionary<string, JSONNode> mDict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode n;
				return aKey != null && mDict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < mKeys.Count ? mDict[mKeys[aIndex]] : new JSONLazyCreator(this, null); }
			set
			{
				if (aIndex >= 0 && aIndex < mKeys.Count)
				{
					mDict[mKeys[aIndex]] = Normalize(value);
				}
				else
				{
					Add(value);
				}
			}
		}

		public override int Count => mKeys.Count;

		/// <summary>Adds or replaces (keeping the position); a null key picks a fresh unique key.</summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			if (aKey == null)
			{
				int i = mKeys.Count;
				while (mDict.ContainsKey(i.ToString(CultureInfo.InvariantCulture)))
				{
					i++;
				}
				aKey = i.ToString(CultureInfo.InvariantCulture);
			}
			if (!mDict.ContainsKey(aKey))
			{
				mKeys.Add(aKey);
			}
			mDict[aKey] = Normalize(aItem);
		}

		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach (string k in mKeys)
				{
					yield return mDict[k];
				}
			}
		}

		/// <summary>Looping over a JSONClass gives key/value pairs in insertion order.</summary>
		public new IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			foreach (string k in mKeys)
			{
				yield return new KeyValuePair<string, JSONNode>(k, mDict[k]);
			}
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < mKeys.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				WriteString(sb, mKeys[i]);
				sb.Append(':');
				mDict[mKeys[i]].Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONData : JSONNode
	{
		internal enum Kind
		{
			String,
			Number,
			Bool,
			Null
		}

		private string mData;
		private Kind mKind;

		public JSONData(string aData) => SetData(aData, aData == null ? Kind.Null : Kind.String);

		public JSONData(double aData) => AsDouble = aData;

		public JSONData(bool aData) => AsBool = aData;

		public JSONData(long aData) => AsLong = aData;

		internal JSONData(string aData, Kind aKind) => SetData(aData, aKind);

		public override string Value { get => mData; set => SetData(value, value == null ? Kind.Null : Kind.String); }

		internal override void SetData(string aText, Kind aKind)
		{
			mKind = aKind;
			mData = aKind == Kind.Null ? "" : aText;
		}

		/// <summary>NaN and infinities are not JSON numbers, so they are kept as strings.</summary>
		internal static string FormatNumber(string aText, out Kind aKind)
		{
			aKind = aText.IndexOfAny(new[] { 'N', 'I', '\u221E' }) >= 0 ? Kind.String : Kind.Number;
			return aText;
		}

		/// <summary>
		/// Numbers and bools are written bare here, while SimpleJSON's JSONData always writes its
		/// value as a quoted string.
		/// </summary>
		internal override void Write(StringBuilder sb)
		{
			switch (mKind)
			{
				case Kind.Null: sb.Append("null"); break;
				case Kind.Number:
				case Kind.Bool: sb.Append(mData); break;
				default: WriteString(sb, mData); break;
			}
		}
	}

	/// <summary>
	/// The "missing" node: stands for an absent key (or, with a null key, an absent array slot) of its parent.
	/// Writing through it creates a real node in the parent (creating missing parents too); after that it forwards to it.
	/// </summary>
	internal class JSONLazyCreator : JSONNode
	{
		private readonly JSONNode mParent;
		private readonly string mKey;

		internal JSONNode Created;

		internal JSONLazyCreator(JSONNode aParent, string aKey)
		{
			mParent = aParent;
			mKey = aKey;
		}

		private JSONNode Make(Func<JSONNode> aFactory)
		{
			if (Created is not null)
			{
				return Created;
			}
			JSONNode parent = mParent is JSONLazyCreator lazyParent
				? lazyParent.Make(() => mKey == null ? (JSONNode)new JSONArray() : new JSONClass())
				: mParent;
			// Another missing node for the same key may have created it already.
			JSONNode existing = parent is JSONClass && mKey != null ? parent[mKey] : null;
			if (!IsMissing(existing))
			{
				Created = existing;
				return existing;
			}
			Created = aFactory();
			if (parent is JSONClass || parent is JSONArray)
			{
				parent.Add(mKey, Created);
			}
			return Created;
		}

		public override JSONNode this[int aIndex] { get => Created is not null ? Created[aIndex] : new JSONLazyCreator(this, null); set => Make(() => new JSONArray())[aIndex] = value; }

		public override JSONNode this[string aKey] { get => Created is not null ? Created[aKey] : new JSONLazyCreator(this, aKey); set => Make(() => new JSONClass())[aKey] = value; }

		public override string Value { get => Created is not null ? Created.Value : ""; set => Make(() => new JSONData("")).Value = value; }

		internal override void SetData(string aText, JSONData.Kind aKind) => Make(() => new JSONData("")).SetData(aText, aKind);

		public override int Count => Created is not null ? Created.Count : 0;

		public override void Add(string aKey, JSONNode aItem) => Make(() => new JSONClass()).Add(aKey, aItem);

		public override void Add(JSONNode aItem) => Make(() => new JSONArray()).Add(aItem);

		public override IEnumerable<JSONNode> Childs => Created is not null ? Created.Childs : new JSONNode[0];

		public override string ToString() => Created is not null ? Created.ToString() : "";

		internal override void Write(StringBuilder sb)
		{
			if (Created is not null)
			{
				Created.Write(sb);
			}
			else
			{
				sb.Append("null");
			}
		}
	}
}
