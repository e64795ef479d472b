/*
 * A clicked box frees the cell it sits in, restarts the Clicker timer and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveBoxAndMakeCellEmptyOnClick : MonoBehaviour
{
	void OnEnable()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void OnClick()
	{
		GetComponentInParent<Cell>().IsEmpty = true;
		Clicker.Instance.StartTimer();
		Destroy(gameObject);
	}
}
