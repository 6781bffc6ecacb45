/*
 * Drives the menu scene. It reads the progress GameManager saved, marks level buttons as completed
 * or opened, and starts the game scene in level or survival mode after writing LevelCurrent and
 * GAMEMODE back to PlayerPrefs. A lvls flag left by GameManager.LoadMenu picks which panel opens
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
	[System.Serializable]
	public struct PlayerData //data of the game and player
	{                
		public int LevelCurrent;             
		public int LevelEnded;
		public int LevelMax;
		public int GAMEMODE;

	}
	public GameObject textLoading;
	public GameObject not;

	public PlayerData playerInfo;

	public GameObject modes;
	public GameObject lvls;
	public Sprite completed;
	public Sprite opened;
	public Image[] level_buttons;
	private void SavePlayerData()
	{
		PlayerPrefs.SetInt ("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded", playerInfo.LevelEnded); 
		PlayerPrefs.SetInt ("GAMEMODE", playerInfo.GAMEMODE); 
	}

	public void LoadLevel(int levelID)
	{
		// Only levels up to one past the last finished, and within LevelMax, can be started. With
		// LevelEnded 2, level 3 loads and level 4 is ignored.
		if (levelID <= playerInfo.LevelEnded + 1 && levelID <= playerInfo.LevelMax)
		{
			PlayerPrefs.SetInt ("lvls", 0);
			playerInfo.GAMEMODE = 0;
			playerInfo.LevelCurrent = levelID;
			SavePlayerData ();
			textLoading.SetActive (true);
			Application.LoadLevel ("game");
		}
	}
	public void LoadSurvival()
	{
		playerInfo.GAMEMODE = 1;
		playerInfo.LevelCurrent = 0;
		SavePlayerData ();
		textLoading.SetActive (true);
		Application.LoadLevel ("game");
	}

	void Start()
	{
		Instantiate (not);
		LoadPlayerData ();
		int lvls = PlayerPrefs.GetInt ("lvls", 0);
		if (lvls == 0)
		{
			modes.SetActive (true);
			this.lvls.SetActive (false);
		}
		else
		{
			modes.SetActive (false);
			this.lvls.SetActive (true);
		}
		// The flag is reset so the next plain visit to the menu opens the mode panel.
		PlayerPrefs.SetInt ("lvls", 0);
	}
		

	private void LoadPlayerData()
	{
		playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent", 1);

		playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded", 0);

		if (PlayerPrefs.HasKey ("GAMEMODE"))
		{
			playerInfo.GAMEMODE = PlayerPrefs.GetInt ("GAMEMODE");
		}


		// Buttons 0 to LevelEnded−1 are marked completed and the one at LevelEnded is marked
		// opened. With LevelEnded 3 and ten buttons, indices 0–2 are completed and index 3 is
		// opened. The Min clamps the opened index to the last button.
		for(int i = 0; i < playerInfo.LevelEnded; i++)
		{
			level_buttons [i].sprite = completed;
			level_buttons [i].GetComponent<Button> ().interactable = true;
		}
		level_buttons [Mathf.Min(playerInfo.LevelEnded, level_buttons.Length - 1)].sprite = opened;
		level_buttons [Mathf.Min(playerInfo.LevelEnded, level_buttons.Length - 1)].GetComponent<Button> ().interactable = true;
	}


    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    public void ResetPlayerData()
	{
		PlayerPrefs.DeleteAll ();
	}

	[ContextMenu("CLEAR")]
	public void Clear()
	{
		PlayerPrefs.DeleteAll ();
	}
}
