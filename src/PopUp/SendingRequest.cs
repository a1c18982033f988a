/*
 * Loading indicator, created lazily and shown or hidden through static methods. The first access
 * instantiates the LoadingIndicator prefab from Resources, puts its canvas on the TopPage layer at
 * order 999 without assigning a camera, and hides it.
 */
using UnityEngine;

namespace PopUp
{
	public class SendingRequest : MonoBehaviour
	{
		private GameObject _go;

		private static SendingRequest _instance;

		private static SendingRequest instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject goFromResources = (GameObject) Resources.Load("PopUp/LoadingIndicator", typeof(GameObject));
					GameObject go = Instantiate(goFromResources);
					_instance = go.GetComponent<SendingRequest>();
					_instance._go = go;

					var  canvas = go.GetComponent<Canvas>();
					canvas.sortingLayerName   = "TopPage";
					canvas.sortingOrder  = 999;

					go.SetActive(false);
				}

				return _instance;
			}
		}
		
		public static bool IsActive => instance._go.activeInHierarchy;
		
		/// <summary>
		/// Going through instance creates the indicator first if it does not exist yet.
		/// </summary>
		public static bool CheckIfExists()
		{
			if (instance.gameObject == null)
			{
				Debug.LogError("Please wait is null!");
			}
			
			return instance.gameObject != null;
		}

		public static void Show()
		{
			instance._go.SetActive(true);
		}

		public static void Hide()
		{
			instance._go.SetActive(false);
		}
	}
}
