using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Stands for a call wired in the editor's inspector (a persistent listener): when the object
	/// wakes, a click on its Button, or a change of its Toggle or Slider, calls the named public
	/// method of the target, with the new value when the method takes one.
	/// </summary>
	public class InspectorCall : MonoBehaviour
	{
		public Component Target;
		public string Method;

		/// <summary>The constant a Button passes to a method that takes one value, as the inspector allows.</summary>
		public string Argument;

		private void Awake()
		{
			MethodInfo method = Target.GetType().GetMethods().First(m => m.Name == Method);
			bool takesValue = method.GetParameters().Length == 1;
			var toggle = GetComponent<Toggle>();
			var slider = GetComponent<Slider>();
			if (toggle != null)
			{
				toggle.onValueChanged.AddListener(on => method.Invoke(Target, takesValue ? new object[] { on } : null));
			}
			else if (slider != null)
			{
				slider.onValueChanged.AddListener(value => method.Invoke(Target, takesValue ? new object[] { value } : null));
			}
			else
			{
				GetComponent<Button>().onClick.AddListener(() => method.Invoke(Target, takesValue ? new object[]
					{ System.Convert.ChangeType(Argument, method.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) } : null));
			}
		}
	}
}
