/*
 * Passes a named button press to the scene's AbstractInputController, reusing one InputReferences
 * object for every press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AbstractButtonHandler : MonoBehaviour
{

	private InputEvents input = null;
	private AbstractInputController control = null;
	private InputReferences inputRef = null;
	

	void Start()
	{
		control = FindObjectOfType<AbstractInputController>();
		inputRef = new InputReferences();
	}
	/// <summary>
	/// Start must run first, because control and inputRef are only set there.
	/// </summary>
	public void SetDown(string name)
	{
		inputRef.inputButtonName = name;
		control.ReadInput (inputRef);
	}
}
