/*
 * Makes the attached button go back one page. Escape, which the Android back key also sends,
 * presses the button while none of the three blocking popups is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PagesSystem
{
	public class GoBackButton : MonoBehaviour
	{
		private Button _button;

		private void Awake()
		{
			_button = GetComponent<Button>();
			_button.onClick.AddListener(() =>
			{
				PageStack.Instance.GoBack(NavigationParameters.None, true, false);
			});
		}

		private void Update()
		{
			if (!PopUp.PleaseWait.IsActive && !PopUp.PopUp.IsActive && !PopUp.SendingRequest.IsActive && Input.GetKeyDown(KeyCode.Escape))
			{
				_button.onClick.Invoke();
			}
		}
	}
}
