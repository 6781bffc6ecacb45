using UnityEngine;

/// <summary>
/// The tutorial screen. GameManager shows it on a first game; its close button is wired to
/// GameManager.SaveTutor, ChangeState("Play") and hiding this screen.
/// </summary>
public class TutorialController : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}
}
