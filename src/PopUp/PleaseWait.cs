/*
 * Blocking wait popup, created lazily and shared through static methods. The first access loads
 * the PleaseWait prefab from Resources, instantiates it, puts its canvas on the TopPage layer at
 * order 999, and hides it. Each Show sets the message and hides the cancel button. The
 * three-argument overload can re-enable that button with a callback, which runs after the popup
 * hides when the button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PopUp
{
	public class PleaseWait : MonoBehaviour
	{
		[SerializeField] Text message;
		[SerializeField] private Button CancelButton;

		private GameObject _go;
		private Action _actionOnCancel;

		private static PleaseWait _instance;

		public static bool IsActive => instance._go.activeInHierarchy;

		private static PleaseWait instance
		{
			get
			{
				// Unity's null check also catches a destroyed instance, so a new copy is
				// instantiated in that case.
				if (_instance == null)
				{
					GameObject goFromResources = (GameObject) Resources.Load("PopUp/PleaseWait", typeof(GameObject));
					GameObject go = Instantiate(goFromResources);
					_instance = go.GetComponent<PleaseWait>();
					_instance._go = go;

					var canvas = go.GetComponent<Canvas>();
					canvas.worldCamera = Camera.main;
					canvas.sortingLayerName = "TopPage";
					canvas.sortingOrder = 999;

					// Starts hidden, so only Show makes it visible.
					go.SetActive(false);
				}

				return _instance;
			}
		}
		
		private float _speed = 90f;

		private void Awake()
		{
			CancelButton.onClick.AddListener(OnCancelButtonPressed);
		}

		public static bool CheckIfExists()
		{
			if (instance.gameObject == null)
			{
				Debug.LogError("Please wait is null!");
			}

			return instance.gameObject != null;
		}

		public static void Show(string textUnderSend = "" )
		{
			instance.message.text = textUnderSend;
			
			
			instance._go.SetActive(true);
			
			instance.CancelButton.gameObject.SetActive(false);
			// Clears any earlier callback, so a plain Show never runs a stale cancel action.
			instance._actionOnCancel = null;
		}

		public static void Show(string textUnderSend, bool showCancelButton, Action actionOnCancel )
		{
			Show(textUnderSend);
			
			// With showCancelButton false this acts like the one-argument Show, and actionOnCancel
			// is dropped.
			if (showCancelButton)
			{
				instance.CancelButton.gameObject.SetActive(showCancelButton);
				instance._actionOnCancel = actionOnCancel;
			}
		}



		public static void Hide()
		{
			instance._go.SetActive(false);
		}

		/// <summary>
		/// Hides before calling the action, so the action can show the popup again.
		/// </summary>
		private void OnCancelButtonPressed()
		{
			Debug.Log("Clicked");
			
			Hide();
			
			if (instance._actionOnCancel != null )
			{
				instance._actionOnCancel();
			}
			
			
		}
	}
}
