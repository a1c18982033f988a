/*
 * Gives each subclass T a static Instance, set in Awake or found in the scene on first read.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		_instance = (T)this;
	}

}
