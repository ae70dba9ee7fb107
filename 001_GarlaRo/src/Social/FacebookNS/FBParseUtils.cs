/*
 * Helpers that turn a Facebook SDK result into usable data; a result that carries error text is
 * logged and replaced by null.
 */
using System;
using Facebook.Unity;
using Social.FacebookNS;
using System.Collections.Generic;

namespace Social.FacebookNS
{
	public static class FBParseUtils
	{
		public static bool TestForErrors(IResult result)
		{
			// Returns true for a null result or an empty error; only a non-empty Error is logged
			// and rejected.
			if(result != null && !string.IsNullOrEmpty(result.Error))
			{
				UnityEngine.Debug.LogException(new Exception("[FBParseUtils] error response: " + result.Error));
				return false;
			}
			return true;
		}

		public static IDictionary<string, object> GetResultDict(IResult result)
		{
			if(!TestForErrors(result))
				return null;

			return result.ResultDictionary;
		}

		public static FBResultDataWrapper.BaseData GetWrapResultDict(IResult result)
		{
			return FBResultDataWrapper.Wrap(GetResultDict(result));
		}

		public static IList<object> GetDataArray(IResult result)
		{
			var dict = GetResultDict(result);
			if(dict == null)
				return null;

		    object data;
			// The list is read from the "data" key; a value of any other type becomes null through
			// the as-cast.
			if(dict.TryGetValue("data", out data))
			{
				return data as IList<object>;
			}

			return null;
		}
	}
}
