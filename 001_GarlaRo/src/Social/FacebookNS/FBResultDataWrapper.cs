/*
 * Wraps the loosely typed dictionaries and lists from Facebook results, so lookups can be chained
 * without null checks. Wrap chooses a wrapper by runtime type. An indexer on a missing key, the
 * wrong shape or a null value returns the shared NullData. For example, data["a"]["b"] on absent
 * data yields an empty wrapper whose value is null and whose count is 0.
 */
using System.Collections.Generic;

namespace Social.FacebookNS
{
	public static class FBResultDataWrapper
	{
		public static BaseData Wrap(object data)
		{
			if(data == null)
				return NullData.instance;

			// Dictionaries are tested before lists, so an object that implements both is wrapped
			// as a dictionary.
			if(data is IDictionary<string, object>)
				return new DictData(data as IDictionary<string, object>);

			if(data is IList<object>)
				return new ListData(data as IList<object>);

			return new ObjectData(data);
		}
		
		public abstract class BaseData
		{
			public virtual BaseData this[int index]
			{
				get { return NullData.instance; }
			}

			public virtual BaseData this[string key]
			{
				get { return NullData.instance; }
			}

			public virtual object value
			{
				get { return null; }
			}

			public virtual int count
			{
				get { return 0; }
			}

			/// <summary>
			/// A wrapper converts to a string through value.ToString(); NullData and dictionary or
			/// list wrappers have a null value, so they convert to null.
			/// </summary>
			public static implicit operator string(BaseData bd)
			{
				return bd == null || bd.value == null ? null : bd.value.ToString();
			}
		}

		private class NullData : BaseData
		{
			public static NullData instance
			{
				get
				{
					if(sInstance == null)
						sInstance = new NullData();

					return sInstance;
				}
			}

			private NullData()
			{}

			private static NullData sInstance;
		}

		private class DictData : BaseData
		{

			public DictData(IDictionary<string, object> dict)
			{
				mDict = dict;
			}

			public override BaseData this[string key]
			{
				get {
					object data;
					if(mDict.TryGetValue(key, out data))
					{
						return Wrap(data);
					}

					return NullData.instance;
				}
			}

			private readonly IDictionary<string, object> mDict;
		}

		private class ListData : BaseData
		{
			public ListData(IList<object> list)
			{
				mList = list;
			}

			public override int count
			{
				get { return mList.Count; }
			}
			
			/// <summary>
			/// Each access wraps the element again; an out-of-range index throws from the
			/// underlying list instead of returning NullData.
			/// </summary>
			public override BaseData this[int index]
			{
				get { return Wrap(mList[index]); }
			}

			private readonly IList<object> mList;
		}

		private class ObjectData : BaseData
		{
			public ObjectData(object obj)
			{
				mObj = obj;
			}

			public override object value
			{
				get { return mObj; }
			}

			private readonly object mObj;
		}
	}
}
