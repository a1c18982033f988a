/*
 * Message popup with an OK button, created lazily and reached through static Show and Hide. The
 * first access instantiates the PopUp prefab from Resources, sets its canvas to the TopPage layer
 * at order 999, and hides it. OK simply hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PopUp
{
	public class PopUp : MonoBehaviour
	{
		[SerializeField] 
		public Text Message;

		[SerializeField] 
		public Button OkButton;

		private GameObject _go;
		
		private static PopUp _instance;
		public static bool IsActive => instance._go.activeInHierarchy;

		private static PopUp instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject goFromResources = (GameObject) Resources.Load("PopUp/PopUp", typeof(GameObject));
					GameObject go = Instantiate(goFromResources);
					_instance = go.GetComponent<PopUp>();
					_instance._go = go;


					var canvas = go.GetComponent<Canvas>();
					canvas.worldCamera = Camera.main;
					canvas.sortingLayerName = "TopPage";
					canvas.sortingOrder = 999;
					go.SetActive(false);
				}

				return _instance;
			}
		}

		private void Awake()
		{
			OkButton.onClick.AddListener(Hide);
		}

		public static void Show(string contentMessage) 
		{
			// Any earlier message is replaced; nothing is queued.
			instance._go.SetActive(true);
			instance.Message.text = contentMessage;
		}

		public static void Hide()
		{
			instance._go.SetActive(false);
		}
	}
}
