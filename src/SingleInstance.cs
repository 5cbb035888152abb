/*
 * Creates one T per closed type on the first read of Instance.
 */
using UnityEngine;

public class SingleInstance<T> {
	static class SingletonCreator 
	{
		/// <summary>
		/// T needs a public parameterless constructor.
		/// </summary>
		internal static readonly T instance = System.Activator.CreateInstance<T>();
	}

	public static T Instance 
	{
		get {
			return SingletonCreator.instance;
		}
	}
}
