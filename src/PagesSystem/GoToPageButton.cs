/*
 * On Awake, wires the attached button to open the page named in PageName through PageUtilities.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PagesSystem
{
	[RequireComponent(typeof(Button))]
	public class GoToPageButton : MonoBehaviour
	{
		public string PageName = string.Empty;

		private void Awake()
		{
			PageUtilities.AddListenerToPageButton(GetComponent<Button>(), PageName, true);
		}
	}
}
