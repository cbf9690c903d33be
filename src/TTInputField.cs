/*
 * Wraps an InputField with a Text for validation messages. It can show an error, hide it, or clear
 * both the input and the message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TTInputField : MonoBehaviour 
{
	public InputField inputField;
	public Text errorText;

	public string text
	{
		get{ return inputField.text; }
		set{ inputField.text = value; }
	}

	public void ShowError(string message)
	{
		errorText.enabled = true;
		errorText.text = message;
	}

	public void ShowCorrect()
	{
		errorText.enabled = false;
	}

	public void Clear()
	{
		// Writes through the text property, so the InputField's own value is emptied.
		text = string.Empty;
		errorText.enabled = false;
	}
}
