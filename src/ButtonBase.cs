/*
 * Base for touch buttons; subclasses override press, release and click.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour
{
	virtual public void OnButtonDown()
	{
	}
	virtual public void OnButtonUp()
	{
	}
	virtual public bool OnClick()
	{
		Debug.Log("Button clicked");
		return true;
	}
}
