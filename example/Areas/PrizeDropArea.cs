using System.Reflection;
using Pages;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The prize drop: the missions page's timer inside its prize-drop button, the hub's button
	/// label (its colour following the button) and entered mark, the entry form's fields, error
	/// messages and Enter label, and the entered page's labels.
	/// </summary>
	public static class PrizeDropArea
	{
		public static void Register()
		{
			MissionsPage missions = Scenes.Page<MissionsPage>();
			missions.PrizeDropText.transform.SetParent(missions.PrizeDrop.transform, false);

			Hub();
			EntryForm();

			PrizeDropEnteredPage entered = Scenes.Page<PrizeDropEnteredPage>();
			RedemptionArea.Label(entered.NotifyMe, "NOTIFY ME");
			RedemptionArea.Label(entered.Close, "CLOSE");
		}

		private static void Hub()
		{
			PrizeDropPage page = Scenes.Page<PrizeDropPage>();
			Transform enter = Child(page, "Enter");
			Transform label = Child(page, "ButtonLabel");
			label.SetParent(enter, false);
			var colour = label.gameObject.AddComponent<ChangeColorBasedOnButtonState>();
			colour.OnDisabled = Color.gray;
			Set(page, "ElementsToChangeOnButton", new[] { colour });

			Child(page, "EnteredLabel").gameObject.AddComponent<Text>().text = "ENTERED";
			RedemptionArea.Label(Child(page, "BackButton"), "BACK");
		}

		/// <summary>The fields, the terms toggle and its page button, an error text per check, and the Enter label.</summary>
		private static void EntryForm()
		{
			PrizeDropEntryDetailsPage page = Scenes.Page<PrizeDropEntryDetailsPage>();
			RedemptionArea.Field(Child(page, "Name").GetComponent<InputField>(), "NAME");
			RedemptionArea.Field(Child(page, "Email").GetComponent<InputField>(), "EMAIL");
			RedemptionArea.Field(Child(page, "Age").GetComponent<InputField>(), "AGE");
			RedemptionArea.Label(Child(page, "TermsAndCondition"), "I ACCEPT THE TERMS AND CONDITIONS");
			RedemptionArea.Label(Child(page, "ShowTermsAndCondition"), "TERMS AND CONDITIONS");

			Child(page, "EmailError").gameObject.AddComponent<Text>().text = "INVALID EMAIL ADDRESS";
			Child(page, "AgeError").gameObject.AddComponent<Text>().text = "YOU MUST BE 18 OR OVER";
			Child(page, "ToCError").gameObject.AddComponent<Text>().text = "YOU NEED TO ACCEPT THE T&C'S";

			Transform enterLabel = Child(page, "EnterLabel");
			enterLabel.SetParent(Child(page, "Enter"), false);
			enterLabel.gameObject.AddComponent<Text>().text = "ENTER";
			enterLabel.GetComponent<ChangeColorBasedOnButtonState>().OnDisabled = Color.gray;
		}

		/// <summary>The child made for a serialized field, found by the field's name.</summary>
		private static Transform Child(Component page, string field)
		{
			return page.transform.Find(field);
		}

		/// <summary>Sets a private serialized field, as the inspector would.</summary>
		private static void Set(Component target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}
	}
}
