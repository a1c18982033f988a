/*
 * Fills one stat row's two text fields with a name and its float value converted to text.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChallengesPageStatRecord : MonoBehaviour
{
	public Text RecordName;
	public Text RecordValue;
	
	public void SetUpRecord(string name, float value){
		RecordName.text = name;
		RecordValue.text = value.ToString();
	}
}
