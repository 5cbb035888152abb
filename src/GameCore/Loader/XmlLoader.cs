/*
 * Extension methods that read values from XElement attributes for the config loaders. GetAttribute
 * is the base that the other readers call, and passing a default is what turns a missing attribute
 * from an exception into a fallback value.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace GameCore.Loader {
	public static class XmlLoader
	{
		public static string GetAttribute(this XElement em, string att,string def = null)
		{
			XAttribute a = em.Attribute(att);

			if (a != null) 
			{
				return a.Value; 
			}
			else if (def != null)
			{
				return def;
			}
			else 
			{
				// A missing attribute with no default is a config error, and the message names
				// both the element and the attribute.
				string s= string.Format("em:{0}  att:{1} not found", em, att);
				throw new KeyNotFoundException(s);
			}
		}

		public static bool HasAttribute(this XElement em, string att)
		{
			XAttribute a = em.Attribute(att);
			return a!=null;
		}

		public static int[] GetIntArray(this XElement em, string att, char separator = ',')
		{
			// The empty default makes a missing attribute yield an empty array instead of
			// throwing.
			string s = GetAttribute(em , att , string.Empty );
			if (string.IsNullOrEmpty(s)) return new int[0];
			string[] temp = s.Split(separator);
			List<int> result = new List<int>();
			for (int idx = 0; idx < temp.Length; idx++)
			{
				// Empty and non-numeric pieces are dropped without error, so "1,,x,3" gives {1,
				// 3}.
				if (string.IsNullOrEmpty(temp[idx])) continue;
				int tryValue;
				if (int.TryParse(temp[idx], out tryValue))
					result.Add(tryValue);
			}
			return result.ToArray();
		}
	}
}
